using DRATEREX.Town.Street;

namespace DRATEREX.Town.Mall
{
    /// <summary>
    /// The cash register of the mall's third floor: it works as the street's cash register.
    /// </summary>
    public class MallFloor3CashRegisterArea : CashRegisterArea
    {
    }
}

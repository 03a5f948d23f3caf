namespace DRATEREX.Town.Mall
{
    /// <summary>
    /// Class destined to being the special spring behavior on the mall floor1.
    /// </summary>
    public class MallFloor1SpringCar : MallFloor1Spring {}
}

namespace DRATEREX
{
    /// <summary>
    /// A module of the framework that DPBase hands on to the services it needs.
    /// </summary>
    public interface IDPBaseProxy
    {
    }
}

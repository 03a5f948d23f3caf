namespace DRATEREX.CrossPromotion
{
    /// <summary>
    /// A part of the cross promotion that is set up when CPManager or its module says so, not in
    /// its own Awake.
    /// </summary>
    public interface IInitializable
    {
        void Initialize();
    }
}

namespace DRATEREX.CrossPromotion
{
    /// <summary>
    /// The animations a module plays; each member name is the animator state that
    /// CPAnimationModule plays.
    /// </summary>
    public enum CPAnimations
    {
        AnimateIn,
        AnimateOut,
        Show,
        Hide
    }
}

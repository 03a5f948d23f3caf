namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Hears the events of the start scene's walk-in animation.
    /// </summary>
    public interface IAnimationEventListener
    {
        void OnPandaMoveInFinish();
        void OnAnimalMoveInFinish();
    }
}

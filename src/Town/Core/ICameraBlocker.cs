namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Marks an object that keeps the camera still: a drag that starts on it does not scroll the scene.
    /// </summary>
    public interface ICameraBlocker
    {
    }
}

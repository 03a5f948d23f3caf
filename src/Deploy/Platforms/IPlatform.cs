namespace DRATEREX.Deploy.Platforms
{
    /// <summary>
    /// The store a build is made for; each store is its own type.
    /// </summary>
    public interface IPlatform
    {
    }

    public class IOS : IPlatform
    {
    }

    public class Google : IPlatform
    {
    }

    public class Amazon : IPlatform
    {
    }
}

/// <summary>
/// Version strings CPManager.Initialize copies into the runtime cross-promotion information.
/// </summary>
public class CPModuleVersion
{
    public const string moduleVersion = "0.9.0";
    public const string apiVersion = "1";
}

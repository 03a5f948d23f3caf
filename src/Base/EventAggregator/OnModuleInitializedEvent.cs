namespace DRATEREX.Base.EventAggregator
{
    /// <summary>
    /// Published with a module's key once the module has initialized.
    /// </summary>
    public class OnModuleInitializedEvent : DPBaseEvent<string>
    {
    }
}

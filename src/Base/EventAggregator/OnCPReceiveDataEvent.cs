namespace DRATEREX.Base.EventAggregator
{
    /// <summary>
    /// Published with the cross-promotion payload text when the backend has answered.
    /// </summary>
    public class OnCPReceiveDataEvent : DPBaseEvent<object>
    {
    }
}

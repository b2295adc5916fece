namespace DordeZo.Services
{
    /// <summary>
    /// State of a service request: None before it starts, Waiting while it runs, then Succeed or
    /// Failed. Finished marks a run that ended either way, and Limit a bind refused because the
    /// product has reached its device limit.
    /// </summary>
    public enum ServiceState
    {
        None,
        Waiting,
        Succeed,
        Failed,
        Finished,
        Limit
    }
}

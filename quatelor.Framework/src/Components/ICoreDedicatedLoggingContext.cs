namespace quatelor.Framework.Components
{

    /// <summary>
    /// A logging context of its own for each resolve, apart from the shared ICoreLoggingContext.
    /// </summary>
    public interface ICoreDedicatedLoggingContext : ICoreLoggingContext
    {
    }

}

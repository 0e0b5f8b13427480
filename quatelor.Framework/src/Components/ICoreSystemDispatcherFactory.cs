namespace quatelor.Framework.Components
{
    /// <summary>
    /// Thread dispatcher factory that uses the system task scheduler and thread pool.
    /// </summary>
    public interface ICoreSystemDispatcherFactory : ICoreThreadDispatcherFactory
    {
    }
}

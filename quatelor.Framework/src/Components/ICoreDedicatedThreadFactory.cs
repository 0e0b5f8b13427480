namespace quatelor.Framework.Components
{
    /// <summary>
    /// Thread factory whose threads carry their own name prefix and identity.
    /// </summary>
    public interface ICoreDedicatedThreadFactory : ICoreThreadFactoryBase
    {
    }
}

namespace quatelor.Framework.Fluent
{
    /// <summary>
    /// The options a result reader resolver is configured with: the result readers of each connection type.
    /// </summary>
    [System.CLSCompliant(true)]
    public interface IDataResultReaderResolverOptions : IDataResultReaderResolverConnectionTypeSelector
    {
    }
}

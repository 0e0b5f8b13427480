using quatelor.Framework.Components;

namespace quatelor.Framework.Models;

/// <summary>
/// The result readers that <see cref="IDataResultReaderResolverConfigurator.Configure"/> set up, resolved by connection and result type.
/// </summary>
[CLSCompliant(true)]
public interface IDataResultReaderResolverConfiguration : IDataResultReaderResolver
{
}

using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
/// Pool of reusable string writers.
/// </summary>
public interface ICoreStringWriterInstancePool : ICoreInstancePoolDisposable<ICoreStringWriter>
{
}

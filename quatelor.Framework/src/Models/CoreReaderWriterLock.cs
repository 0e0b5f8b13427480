using System;
using System.Threading;
using System.Threading.Tasks;

namespace quatelor.Framework.Models;

/// <summary>
/// Many readers or one writer, granted in the order asked for; disposing the returned access
/// releases it.
/// </summary>
public abstract class CoreReaderWriterLock
{
	public abstract IDisposable EnterRead();
	public abstract IDisposable EnterWrite();
	public abstract Task<IDisposable> EnterReadAsync(CancellationToken cancellationToken = default);
	public abstract Task<IDisposable> EnterWriteAsync(CancellationToken cancellationToken = default);
}

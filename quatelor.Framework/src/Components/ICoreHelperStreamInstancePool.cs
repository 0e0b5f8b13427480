using System.IO;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
/// Pool of reusable <see cref="MemoryStream"/> helper buffers.
/// </summary>
public interface ICoreHelperStreamInstancePool : ICoreInstancePoolDisposable<MemoryStream>
{
}

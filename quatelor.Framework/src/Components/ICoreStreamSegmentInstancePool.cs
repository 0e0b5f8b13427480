using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
/// Pool of reusable stream segments; a returned segment is cleared.
/// </summary>
public interface ICoreStreamSegmentInstancePool : ICoreInstancePoolDisposable<ICoreStreamSegment>
{
}

/*
 * Event binding that holds its target by a strong reference, so the target stays reachable while
 * bound; ClearTarget drops it.
 */
using System.Diagnostics;
using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Models;

internal sealed class CoreStrongEventBinding : CoreEventBinding<CoreStrongEventBinding>
{
  private object? _target;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal override object Target => _target ?? throw new CoreInvalidOperationException(this, nameof(Target));

  internal override bool IsAlive => true;

  internal CoreStrongEventBinding(ICoreInstancePool<CoreStrongEventBinding> instancePool) : base(instancePool) {}

  protected override void InitTarget(object target) => _target = target;

  protected override void ClearTarget() => _target = null;

  /// <summary>
  /// Always reports success; after ClearTarget the Target getter throws instead of this returning
  /// false.
  /// </summary>
  protected override bool TryGetTarget(out object target)
  {
    target = Target;
    return true;
  }
}

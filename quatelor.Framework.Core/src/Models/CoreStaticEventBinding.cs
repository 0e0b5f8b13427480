/*
 * Event binding with no target instance: target setup and teardown do nothing, the binding always
 * reports itself alive, and it matches only a null target.
 */
using quatelor.Framework.Enums;
using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.Models;

sealed class CoreStaticEventBinding : CoreEventBinding<CoreStaticEventBinding>
{
    #region Properties

    [ExcludeFromCodeCoverage]
    internal override object? Target
    {
        get
            => null;
    }

    internal override bool IsAlive
    {
        get
            => true;
    }

    #endregion

    #region Constructor / Initialization

    internal CoreStaticEventBinding(ICoreInstancePool<CoreStaticEventBinding> instancePool) : base(instancePool)
    {
    }

    #endregion

    protected override void InitTarget(object? target)
    {
    }

    protected override void ClearTarget()
    {
    }



    protected override eCoreTriState TargetEquals(object? target)
    {
        // Returns True for null and False for anything else; it never yields the third tri-state
        // value.
        return target is null
            ? eCoreTriState.True
            : eCoreTriState.False;
    }

    /// <summary>
    /// Always succeeds and reports a null target.
    /// </summary>
    protected override bool TryGetTarget(out object? target)
    {
        target = null;

        return true;
    }
}

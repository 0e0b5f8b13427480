/*
 * Wraps delegates of zero to thirteen parameters behind the two abstract Invoke shapes, so a
 * holder can call any of them without knowing the arity. Zero- and one-parameter actions are
 * called directly. From two parameters on, the arguments arrive packed in a pooled
 * CoreEditableTuple. Invoke unpacks that tuple into the action's argument list and then hands it
 * back to its pool in a finally block, whether the action returns or throws. Each invocator keeps
 * its delegate and pool for its whole life, and nothing here checks them.
 */
using System;

namespace quatelor.Framework.Models;

/// <summary>
/// Adapts a parameterless Action to the non-generic base; there is no tuple and therefore nothing
/// to return to a pool.
/// </summary>
internal sealed class CoreDispatcherSignalInvocator : CoreDispatcherSignalInvocatorBase
{
    /// <summary>
    /// Called on every Invoke and fixed for the lifetime of the invocator.
    /// </summary>
    private readonly Action _action;

    #region Constructors

    internal CoreDispatcherSignalInvocator(Action action)
    {
        _action = action;
    }

    #endregion

    #region Methods

    internal override void Invoke()
    {
        // Exceptions from the action propagate unchanged; a null action given to the constructor
        // only fails here, as a NullReferenceException.
        _action();
    }

    #endregion
}

/// <summary>
/// One-parameter form: the base's TItem is the parameter type itself, so the value is passed
/// through without any packing.
/// </summary>
internal sealed class CoreDispatcherSignalInvocator<TParameter> : CoreDispatcherSignalInvocatorBase<TParameter>
{
    private readonly Action<TParameter> _action;

    #region Constructors

    internal CoreDispatcherSignalInvocator(Action<TParameter> action)
    {
        _action = action;
    }

    #endregion

    #region Methods

    internal override void Invoke(TParameter item)
    {
        // No recycling happens here, because the item is the caller's own value rather than a
        // pooled tuple.
        _action(item);
    }

    #endregion
}

/// <summary>
/// Two-parameter form: the base's item is a CoreEditableTuple carrying both arguments, and this
/// class is responsible for returning that tuple to the pool once it has been used.
/// </summary>
internal sealed class CoreDispatcherSignalInvocator<TParameter1, TParameter2> : CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2>>
{
    private readonly Action<TParameter1, TParameter2> _action;
    /// <summary>
    /// Pool that every tuple passed to Invoke is handed back to after the call.
    /// </summary>
    private readonly ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2>> _tupleInstancePool;

    #region Constructors

    internal CoreDispatcherSignalInvocator(Action<TParameter1, TParameter2> action, ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2>> tupleInstancePool)
    {
        _action = action;
        _tupleInstancePool = tupleInstancePool;
    }

    #endregion

    #region Methods

    internal override void Invoke(CoreEditableTuple<TParameter1, TParameter2> item)
    {
        // Item1 and Item2 are read into the argument list before the action starts, so the action
        // receives the slot values and never the tuple itself.
        try
        {
            _action(item.Item1, item.Item2);
        }
        finally
        {
            // Runs after the action returns or throws, and an exception from the action still
            // propagates once the tuple is recycled.
            _tupleInstancePool.Recycle(item);
        }
    }

    #endregion
}

/// <summary>
/// Three-parameter form, the same shape as the two-parameter one with Item3 added to the tuple.
/// </summary>
internal sealed class CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3> : CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3>>
{
    private readonly Action<TParameter1, TParameter2, TParameter3> _action;
    private readonly ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3>> _tupleInstancePool;

    #region Constructors

    internal CoreDispatcherSignalInvocator(Action<TParameter1, TParameter2, TParameter3> action, ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3>> tupleInstancePool)
    {
        _action = action;
        _tupleInstancePool = tupleInstancePool;
    }

    #endregion

    #region Methods

    internal override void Invoke(CoreEditableTuple<TParameter1, TParameter2, TParameter3> item)
    {
        try
        {
            // Example: a tuple holding 1, 2 and 3 in Item1 to Item3 calls the action as (1, 2, 3),
            // in that order.
            _action(item.Item1, item.Item2, item.Item3);
        }
        finally
        {
            // Recycling only after the call keeps the tuple out of the pool while its values are
            // still being read.
            _tupleInstancePool.Recycle(item);
        }
    }

    #endregion
}

/// <summary>
/// Four-parameter form; the tuple's generic arguments must follow the action's parameter order,
/// since slot N feeds parameter N.
/// </summary>
internal sealed class CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4> : CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4>>
{
    private readonly Action<TParameter1, TParameter2, TParameter3, TParameter4> _action;
    private readonly ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4>> _tupleInstancePool;

    #region Constructors

    internal CoreDispatcherSignalInvocator(Action<TParameter1, TParameter2, TParameter3, TParameter4> action, ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4>> tupleInstancePool)
    {
        _action = action;
        _tupleInstancePool = tupleInstancePool;
    }

    #endregion

    #region Methods

    internal override void Invoke(CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4> item)
    {
        try
        {
            // Slots map by position: Item4 becomes the fourth argument, with no reordering or
            // conversion.
            _action(item.Item1, item.Item2, item.Item3, item.Item4);
        }
        finally
        {
            // Because this is a finally block, a throwing action does not keep the tuple from
            // reaching the pool.
            _tupleInstancePool.Recycle(item);
        }
    }

    #endregion
}

/// <summary>
/// Five-parameter form; only the action and the pool are stored, so one instance can be invoked
/// again and again, each time with a different tuple.
/// </summary>
internal sealed class CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5> : CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>
{
    private readonly Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5> _action;
    private readonly ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>> _tupleInstancePool;

    #region Constructors

    internal CoreDispatcherSignalInvocator(Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5> action, ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>> tupleInstancePool)
    {
        _action = action;
        _tupleInstancePool = tupleInstancePool;
    }

    #endregion

    #region Methods

    internal override void Invoke(CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5> item)
    {
        try
        {
            // Each call reads Item1 through Item5 exactly once, from left to right.
            _action(item.Item1, item.Item2, item.Item3, item.Item4, item.Item5);
        }
        finally
        {
            // After this line the tuple belongs to the pool, so each tuple is meant for a single
            // Invoke; passing it again would hand it to the pool a second time.
            _tupleInstancePool.Recycle(item);
        }
    }

    #endregion
}

/// <summary>
/// Six-parameter form; the class is sealed and holds no state besides the readonly delegate and
/// pool.
/// </summary>
internal sealed class CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6> : CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>>
{
    private readonly Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6> _action;
    private readonly ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>> _tupleInstancePool;

    #region Constructors

    internal CoreDispatcherSignalInvocator(Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6> action, ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>> tupleInstancePool)
    {
        _action = action;
        _tupleInstancePool = tupleInstancePool;
    }

    #endregion

    #region Methods

    internal override void Invoke(CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6> item)
    {
        try
        {
            // C# evaluates arguments left to right, so Item1 is read first and Item6 last, all
            // before _action runs.
            _action(item.Item1, item.Item2, item.Item3, item.Item4, item.Item5, item.Item6);
        }
        finally
        {
            // If Recycle throws after the action already threw, the exception from Recycle
            // replaces the action's exception.
            _tupleInstancePool.Recycle(item);
        }
    }

    #endregion
}

/// <summary>
/// Seven-parameter form; value-type slots are copied into the arguments and reference-type slots
/// pass their references, so objects the tuple pointed to stay reachable through the action's
/// parameters after recycling.
/// </summary>
internal sealed class CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7> : CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>>
{
    private readonly Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7> _action;
    private readonly ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>> _tupleInstancePool;

    #region Constructors

    internal CoreDispatcherSignalInvocator(Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7> action, ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>> tupleInstancePool)
    {
        _action = action;
        _tupleInstancePool = tupleInstancePool;
    }

    #endregion

    #region Methods

    internal override void Invoke(CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7> item)
    {
        try
        {
            // Example: slots holding "a" through "g" produce the call ("a", "b", "c", "d", "e",
            // "f", "g").
            _action(item.Item1, item.Item2, item.Item3, item.Item4, item.Item5, item.Item6, item.Item7);
        }
        finally
        {
            // The tuple is recycled even when every slot was read successfully and the action then
            // failed partway.
            _tupleInstancePool.Recycle(item);
        }
    }

    #endregion
}

/// <summary>
/// Eight-parameter form, pairing an eight-argument Action with an eight-slot CoreEditableTuple.
/// </summary>
internal sealed class CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8> : CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>
{
    private readonly Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8> _action;
    private readonly ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>> _tupleInstancePool;

    #region Constructors

    internal CoreDispatcherSignalInvocator(Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8> action, ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>> tupleInstancePool)
    {
        _action = action;
        _tupleInstancePool = tupleInstancePool;
    }

    #endregion

    #region Methods

    internal override void Invoke(CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8> item)
    {
        try
        {
            // Eight slots feed eight arguments, with Item8 as the last parameter.
            _action(item.Item1, item.Item2, item.Item3, item.Item4, item.Item5, item.Item6, item.Item7, item.Item8);
        }
        finally
        {
            // The same ownership rule applies as in the smaller forms: the caller must not read
            // the tuple after Invoke.
            _tupleInstancePool.Recycle(item);
        }
    }

    #endregion
}

/// <summary>
/// Nine-parameter form of the tuple-unpacking invocator.
/// </summary>
internal sealed class CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9> : CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>
{
    private readonly Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9> _action;
    private readonly ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>> _tupleInstancePool;

    #region Constructors

    internal CoreDispatcherSignalInvocator(Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9> action, ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>> tupleInstancePool)
    {
        _action = action;
        _tupleInstancePool = tupleInstancePool;
    }

    #endregion

    #region Methods

    internal override void Invoke(CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9> item)
    {
        try
        {
            // Item9 feeds the ninth parameter; the values are taken as they stand when Invoke is
            // called.
            _action(item.Item1, item.Item2, item.Item3, item.Item4, item.Item5, item.Item6, item.Item7, item.Item8, item.Item9);
        }
        finally
        {
            _tupleInstancePool.Recycle(item);
        }
    }

    #endregion
}

/// <summary>
/// Ten-parameter form of the tuple-unpacking invocator.
/// </summary>
internal sealed class CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10> : CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>
{
    private readonly Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10> _action;
    private readonly ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>> _tupleInstancePool;

    #region Constructors

    internal CoreDispatcherSignalInvocator(Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10> action, ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>> tupleInstancePool)
    {
        _action = action;
        _tupleInstancePool = tupleInstancePool;
    }

    #endregion

    #region Methods

    internal override void Invoke(CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10> item)
    {
        try
        {
            _action(item.Item1, item.Item2, item.Item3, item.Item4, item.Item5, item.Item6, item.Item7, item.Item8, item.Item9, item.Item10);
        }
        finally
        {
            // The tuple goes back to the pool whatever the action did, since the action never had
            // a reference to it.
            _tupleInstancePool.Recycle(item);
        }
    }

    #endregion
}

/// <summary>
/// Eleven-parameter form of the tuple-unpacking invocator.
/// </summary>
internal sealed class CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11> : CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>
{
    private readonly Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11> _action;
    private readonly ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>> _tupleInstancePool;

    #region Constructors

    internal CoreDispatcherSignalInvocator(Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11> action, ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>> tupleInstancePool)
    {
        _action = action;
        _tupleInstancePool = tupleInstancePool;
    }

    #endregion

    #region Methods

    internal override void Invoke(CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11> item)
    {
        try
        {
            _action(item.Item1, item.Item2, item.Item3, item.Item4, item.Item5, item.Item6, item.Item7, item.Item8, item.Item9, item.Item10, item.Item11);
        }
        finally
        {
            _tupleInstancePool.Recycle(item);
        }
    }

    #endregion
}

/// <summary>
/// Twelve-parameter form of the tuple-unpacking invocator.
/// </summary>
internal sealed class CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12> : CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>>
{
    private readonly Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12> _action;
    private readonly ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>> _tupleInstancePool;

    #region Constructors

    internal CoreDispatcherSignalInvocator(Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12> action, ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>> tupleInstancePool)
    {
        _action = action;
        _tupleInstancePool = tupleInstancePool;
    }

    #endregion

    #region Methods

    internal override void Invoke(CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12> item)
    {
        try
        {
            _action(item.Item1, item.Item2, item.Item3, item.Item4, item.Item5, item.Item6, item.Item7, item.Item8, item.Item9, item.Item10, item.Item11, item.Item12);
        }
        finally
        {
            _tupleInstancePool.Recycle(item);
        }
    }

    #endregion
}

/// <summary>
/// Thirteen-parameter form, the largest arity among these invocators.
/// </summary>
internal sealed class CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13> : CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>>
{
    private readonly Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13> _action;
    private readonly ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>> _tupleInstancePool;

    #region Constructors

    internal CoreDispatcherSignalInvocator(Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13> action, ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>> tupleInstancePool)
    {
        _action = action;
        _tupleInstancePool = tupleInstancePool;
    }

    #endregion

    #region Methods

    internal override void Invoke(CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13> item)
    {
        try
        {
            // Item13 feeds the last parameter, and every slot from Item1 on is read before the
            // action runs.
            _action(item.Item1, item.Item2, item.Item3, item.Item4, item.Item5, item.Item6, item.Item7, item.Item8, item.Item9, item.Item10, item.Item11, item.Item12, item.Item13);
        }
        finally
        {
            // As in every tuple-taking form, the tuple returns to the pool whether _action
            // completes or throws.
            _tupleInstancePool.Recycle(item);
        }
    }

    #endregion
}

/*
 * Declares callback iteration over items, and over key and item pairs, with each overload
 * returning an int. Overloads add a per-item skip predicate, a parameterless break condition, or
 * both. The break-condition overloads report through the cancelled out flag.
 */
using System;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreForEach<out TItem> {
    int ForEach( Action<TItem> itemCallback );
    int ForEach( Action<TItem> itemCallback, Func<TItem, bool> skipItem );
    int ForEach( Action<TItem> itemCallback, Func<TItem, bool> skipItem, Func<bool> breakCondition, out bool cancelled );
    int ForEach( Action<TItem> itemCallback, Func<bool> breakCondition, out bool cancelled );

    /// <summary>
    /// These overloads take a callback that returns a bool instead of an Action, either with or
    /// without the break condition.
    /// </summary>
    int ForEach( Func<TItem, bool> itemCallback, Func<bool> breakCondition, out bool cancelled );
    int ForEach( Func<TItem, bool> itemCallback );
}

/// <summary>
/// The keyed form mirrors the same six overloads, with callbacks and skip predicates that receive
/// both key and item.
/// </summary>
public interface ICoreForEach<out TKey, out TItem> {
    int ForEach( Action<TKey, TItem> itemCallback );
    int ForEach( Action<TKey, TItem> itemCallback, Func<TKey, TItem, bool> skipItem );
    int ForEach( Action<TKey, TItem> itemCallback, Func<TKey, TItem, bool> skipItem, Func<bool> breakCondition, out bool cancelled );
    int ForEach( Action<TKey, TItem> itemCallback, Func<bool> breakCondition, out bool cancelled );

    int ForEach( Func<TKey, TItem, bool> itemCallback, Func<bool> breakCondition, out bool cancelled );
    int ForEach( Func<TKey, TItem, bool> itemCallback );
}

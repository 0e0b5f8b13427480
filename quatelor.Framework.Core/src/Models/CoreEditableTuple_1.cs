using quatelor.Framework.Attributes;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Provides a core editable tuple containing one item.
    /// </summary>
    /// <typeparam name="TItem">The type of the tuple item.</typeparam>
    public sealed class CoreEditableTuple<TItem> : CoreEditableTuple, ICoreEditableTuple<TItem>
    {
        #region Static Functions

        #region Operators

        /// <summary>
        /// Performs an implicit conversion from <see cref="CoreEditableTuple{TItem}"/> to <see cref="Tuple{TItem}"/>.
        /// </summary>
        /// <param name="tuple">The tuple that should be converted.</param>
        [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(tuple))]
        public static implicit operator Tuple<TItem>(CoreEditableTuple<TItem> tuple)
        {
            // A null input maps to null, as promised by the NotNullIfNotNull attribute.
            if (tuple == null)
                return null;

            // Each conversion builds a new immutable Tuple. Later edits to this instance do not
            // reach it, although a reference-type item is shared by both.
            return new Tuple<TItem>(item1: tuple.Item);
        }

        /// <summary>
        /// Performs an implicit conversion from <see cref="Tuple{TItem}"/> to <see cref="CoreEditableTuple{TItem}"/>.
        /// </summary>
        /// <param name="tuple">The tuple that should be converted.</param>
        [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(tuple))]
        public static implicit operator CoreEditableTuple<TItem>(Tuple<TItem> tuple)
        {
            if (tuple == null)
                return null;

            // Builds a new editable instance, so edits to the result never touch the source tuple.
            return new CoreEditableTuple<TItem>(item: tuple.Item1);
        }

        #endregion

        #endregion

        #region Static Fields

        #region Item Count

        /// <summary>
        /// Provides the number of items inside this tuple.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly int _itemCount = default;

        #endregion

        #region Item Types

        /// <summary>
        /// Provides the types of the items inside this tuple.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly IReadOnlyList<Type> _itemTypes = default!;

        #endregion

        #region Item Type Informations

        /// <summary>
        /// Provides the type informations of the items inside this tuple.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly IReadOnlyList<TypeInfo> _itemTypeInfos = default!;

        #endregion

        #endregion

        #region Constructors

        #region Static

        /// <summary>
        /// Initializes the static properties.
        /// </summary>
        static CoreEditableTuple()
        {
            (_itemCount, _itemTypes, _itemTypeInfos) = CoreTupleHelper.GetTypeInformation(new Type[] { typeof(TItem) });
        }

        #endregion

        #region Singleton

        /// <summary>
        /// Initializes the class with a given item.
        /// </summary>
        public CoreEditableTuple(TItem item) : base()
        {
            this.Item = item;
        }

        #endregion

        #region IOC

        /// <summary>
        /// Initializes the class.
        /// </summary>
        [CoreIOCConstructor]
        public CoreEditableTuple() : base()
        {
            // Starts in the same state that Clear produces.
            this.Item = default!;
        }

        #endregion

        #endregion

        #region Properties

        #region ItemCount

        /// <summary>
        /// Provides the number of items inside this tuple.
        /// </summary>
        public override int ItemCount { get => _itemCount; }

        #endregion

        #region ItemTypes

        /// <summary>
        /// Provides the item types of this tuple.
        /// </summary>
        public override IReadOnlyList<Type> ItemTypes { get => _itemTypes; }

        #endregion

        #region ItemTypeInfos

        /// <summary>
        /// Provides the item type informations of this tuple.
        /// </summary>
        public override IReadOnlyList<TypeInfo> ItemTypeInfos { get => _itemTypeInfos; }

        #endregion

        #region Item

        /// <summary>
        /// Gets or sets the item of this tuple.
        /// </summary>
        public TItem Item { get; set; }

        #endregion

        #endregion

        #region Methods

        #region Clear

        /// <summary>
        /// Removes all items from this tuple.
        /// </summary>
        public override void Clear()
        {
            // Resets the value to default for TItem, which is null or zero. The item count and
            // item types stay the same.
            this.Item = default!;
        }

        #endregion

        #region GetItem

        /// <summary>
        /// Gets the item at a specified index.
        /// </summary>
        /// <param name="index">The index of the item that should be returned.</param>
        protected override object? GetItem(int index)
        {
            if (index == 0)
                return this.Item;

            // Negative indexes are checked before the fallthrough, so every other non-zero index
            // is reported as too high rather than too low.
            if (index < 0)
                throw new CoreArgumentValueTooLowException(paramName: nameof(index), actualValue: index, lowerBoundary: 0);

            // The upper bound comes from the item count computed once per closed type in the
            // static constructor. For a count of 1 the reported maximum is 0.
            throw new CoreArgumentValueTooHighException(paramName: nameof(index), actualValue: index, upperBoundary: _itemCount - 1);
        }

        #endregion

        #region SetItem

        /// <summary>
        /// Sets the item at a specified index.
        /// </summary>
        /// <param name="index">The index of the item that should be set.</param>
        /// <param name="item">The new value of the item.</param>
        protected override void SetItem(int index, object? item)
        {
            if (index == 0)
            {
                // Index 0 is cast straight to TItem. A value of another type throws
                // InvalidCastException, and null throws when TItem is a non-nullable value type,
                // so callers must pass a TItem-compatible value.
                this.Item = (TItem)item!;

                return;
            }

            if (index < 0)
                throw new CoreArgumentValueTooLowException(paramName: nameof(index), actualValue: index, lowerBoundary: 0);

            // Uses the same bound rule as GetItem, so both accessors report identical ranges for
            // an invalid index.
            throw new CoreArgumentValueTooHighException(paramName: nameof(index), actualValue: index, upperBoundary: _itemCount - 1);
        }

        #endregion

        #endregion
    }
}

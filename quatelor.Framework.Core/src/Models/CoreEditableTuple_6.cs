using System;
using System.Collections.Generic;
using quatelor.Framework.Attributes;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using System.Diagnostics;
using System.Reflection;
#pragma warning disable CS8618


namespace quatelor.Framework.Models
{
    /// <summary>
    ///     The <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6}" /> class that inherits from
    ///     <see cref="CoreEditableTuple" /> and implements the <see cref="ICoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6}" />
    ///     interface and is part of this project's default framework. See the links for further
    ///     documentation and examples.
    /// </summary>
    /// <remarks>
    ///     <para>
    ///         For XML documentation, see the links.
    ///     </para>
    ///     <para>
    ///         For additional implementation notes, see the links.
    ///     </para>
    /// </remarks>
    /// <example>
    ///     <para>
    ///         For examples, see the links.
    ///     </para>
    /// </example>
    /// <typeparam name="TItem1">
    ///     The type of the 1st item.
    /// </typeparam>
    /// <typeparam name="TItem2">
    ///     The type of the 2nd item.
    /// </typeparam>
    /// <typeparam name="TItem3">
    ///     The type of the 3rd item.
    /// </typeparam>
    /// <typeparam name="TItem4">
    ///     The type of the 4th item.
    /// </typeparam>
    /// <typeparam name="TItem5">
    ///     The type of the 5th item.
    /// </typeparam>
    /// <typeparam name="TItem6">
    ///     The type of the 6th item.
    /// </typeparam>
    public sealed class CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6> : CoreEditableTuple, ICoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6>

    {
        /// <summary>
        /// Static fields are shared by every instance of one closed generic type, so each distinct
        /// set of type arguments computes this data once and reuses it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly int _itemCount;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly IReadOnlyList<Type> _itemTypes;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly IReadOnlyList<TypeInfo> _itemTypeInfos;
        /// <summary>
        ///      Implicitly converts a <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6}"/> to a <see cref="Tuple{T1,T2,T3,T4,T5,T6}"/>.
        /// </summary>
        /// <param name="tuple">
        ///      The <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6}"/> to be converted.
        /// </param>
        /// <returns>
        ///      The <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6}"/> converted to a <see cref="Tuple{T1,T2,T3,T4,T5,T6}"/>.
        /// </returns>      
        [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull("tuple")]
        public static implicit operator Tuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6>? (CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6>? tuple)
        {
            // A null source yields null rather than throwing, which matches the NotNullIfNotNull
            // contract on the return value. The new Tuple takes a snapshot, so later edits to this
            // instance do not reach it.
            return tuple is null ? null : new Tuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6>(tuple.Item1, tuple.Item2, tuple.Item3, tuple.Item4, tuple.Item5, tuple.Item6);
        }

        /// <summary>
        ///      Implicitly converts a <see cref="Tuple{T1,T2,T3,T4,T5,T6}"/> to a <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6}"/>.
        /// </summary>
        /// <param name="tuple">
        ///      The <see cref="Tuple{T1,T2,T3,T4,T5,T6}"/> to be converted.
        /// </param>
        /// <returns>
        ///      The <see cref="Tuple{T1,T2,T3,T4,T5,T6}"/> converted to a <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6}"/>.
        /// </returns>
        [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull("tuple")]
        public static implicit operator CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6>? (Tuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6>? tuple)
        {
            // The items are copied into a new editable instance. Edits to the result never affect
            // the immutable source tuple, and a null source gives null.
            return tuple is null ? null : new CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6>(tuple.Item1, tuple.Item2, tuple.Item3, tuple.Item4, tuple.Item5, tuple.Item6);
        }
        /// <summary>
        /// Runs once per closed generic type, before first use. The array order must match Item1 to
        /// Item6, because ItemTypes and the index used by GetItem and SetItem are assumed to line
        /// up.
        /// </summary>
        static CoreEditableTuple() => (_itemCount, _itemTypes, _itemTypeInfos) = CoreTupleHelper.GetTypeInformation(new Type[] {typeof(TItem1), typeof(TItem2), typeof(TItem3), typeof(TItem4), typeof(TItem5), typeof(TItem6)});


        /// <inheritdoc />
        public override int ItemCount => _itemCount;


        /// <inheritdoc />
        public override IReadOnlyList<Type> ItemTypes => _itemTypes;


        /// <inheritdoc />
        public override IReadOnlyList<TypeInfo> ItemTypeInfos => _itemTypeInfos;


        /// <summary>
        ///      The 1st item.
        /// </summary>
        public TItem1 Item1{ get; set; }

        /// <summary>
        ///      The 2nd item.
        /// </summary>
        public TItem2 Item2{ get; set; }

        /// <summary>
        ///      The 3rd item.
        /// </summary>
        public TItem3 Item3{ get; set; }

        /// <summary>
        ///      The 4th item.
        /// </summary>
        public TItem4 Item4{ get; set; }

        /// <summary>
        ///      The 5th item.
        /// </summary>
        public TItem5 Item5{ get; set; }

        /// <summary>
        ///      The 6th item.
        /// </summary>
        public TItem6 Item6{ get; set; }

        /// <inheritdoc />
        public CoreEditableTuple(TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, TItem6 item6)
        {
            this.Item1 = item1;
            this.Item2 = item2;
            this.Item3 = item3;
            this.Item4 = item4;
            this.Item5 = item5;
            this.Item6 = item6;
        }

        /// <inheritdoc cref="CoreTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6}.CoreTuple()" />
        [CoreIOCConstructorAttribute]
        public CoreEditableTuple() : base()
        {
            // Assigning defaults explicitly mirrors Clear, so a container made this way starts in
            // the same state as one that has just been cleared.
            this.Item1 = default(TItem1);
            this.Item2 = default(TItem2);
            this.Item3 = default(TItem3);
            this.Item4 = default(TItem4);
            this.Item5 = default(TItem5);
            this.Item6 = default(TItem6);
        }

        /// <inheritdoc />
        public override void Clear()
        {
            // Every item is reset to its type's default, which is null for reference types and
            // zero-like for value types. ItemCount and ItemTypes do not change.
            this.Item1 = default(TItem1);
            this.Item2 = default(TItem2);
            this.Item3 = default(TItem3);
            this.Item4 = default(TItem4);
            this.Item5 = default(TItem5);
            this.Item6 = default(TItem6);

            return;
        }

        /// <inheritdoc />
        protected override object? GetItem(int index)
        {
            // Indexes are zero-based, so index 0 maps to Item1 and index 5 maps to Item6.
            // Value-type items are boxed when they are returned as object.
            switch (index)
            {
                case 0:
                    return this.Item1;
                case 1:
                    return this.Item2;
                case 2:
                    return this.Item3;
                case 3:
                    return this.Item4;
                case 4:
                    return this.Item5;
                case 5:
                    return this.Item6;
                default:
                    // Out-of-range indexes throw different exceptions depending on the side. A
                    // negative index reports a minimum of 0, and an index of 6 or more reports a
                    // maximum of _itemCount - 1, which is 5 here.
                    if (index < 0)
                        throw new CoreArgumentValueTooLowException(nameof(index), index, 0);
                    throw new CoreArgumentValueTooHighException(nameof(index), index, _itemCount - 1);
            }
        }
       
        /// <inheritdoc />
        protected override void SetItem(int index, object? item)
        {
            // The cast is unchecked before the assignment, so an object of the wrong type throws
            // InvalidCastException. A null passed for a non-nullable value type throws
            // NullReferenceException when it is unboxed. In both cases the item is left unchanged.
            switch(index)
            {
                case 0:
                    this.Item1 = (TItem1)item!;
                    break;
                case 1:
                    this.Item2 = (TItem2)item!;
                    break;
                case 2:
                    this.Item3 = (TItem3)item!;
                    break;
                case 3:
                    this.Item4 = (TItem4)item!;
                    break;
                case 4:
                    this.Item5 = (TItem5)item!;
                    break;
                case 5:
                    this.Item6 = (TItem6)item!;
                    break;
                default:
                    // The same bounds rule as GetItem applies here: below 0 is too low, and above
                    // _itemCount - 1 is too high.
                    if (index < 0)
                        throw new CoreArgumentValueTooLowException(nameof(index), index, 0);
                    throw new CoreArgumentValueTooHighException(nameof(index), index, _itemCount - 1);
            }
        }
    }
}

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
    ///     The <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7}" /> class that inherits from
    ///     <see cref="CoreEditableTuple" /> and implements the <see cref="ICoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7}" />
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
    /// <typeparam name="TItem7">
    ///     The type of the 7th item.
    /// </typeparam>
    public sealed class CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7> : CoreEditableTuple, ICoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7>

    {
        /// <summary>
        /// Static fields are shared per closed generic type, so the type metadata is computed once
        /// for each combination of type arguments.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly int _itemCount;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly IReadOnlyList<Type> _itemTypes;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly IReadOnlyList<TypeInfo> _itemTypeInfos;
        /// <summary>
        ///      Implicitly converts a <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7}"/> to a <see cref="Tuple{T1,T2,T3,T4,T5,T6,T7}"/>.
        /// </summary>
        /// <param name="tuple">
        ///      The <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7}"/> to be converted.
        /// </param>
        /// <returns>
        ///      The <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7}"/> converted to a <see cref="Tuple{T1,T2,T3,T4,T5,T6,T7}"/>.
        /// </returns>      
        [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull("tuple")]
        public static implicit operator Tuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7>? (CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7>? tuple)
        {
            // A null source gives null. The result is an independent snapshot, and later changes
            // to Item1 through Item7 here are not reflected in it.
            return tuple is null ? null : new Tuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7>(tuple.Item1, tuple.Item2, tuple.Item3, tuple.Item4, tuple.Item5, tuple.Item6, tuple.Item7);
        }

        /// <summary>
        ///      Implicitly converts a <see cref="Tuple{T1,T2,T3,T4,T5,T6,T7}"/> to a <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7}"/>.
        /// </summary>
        /// <param name="tuple">
        ///      The <see cref="Tuple{T1,T2,T3,T4,T5,T6,T7}"/> to be converted.
        /// </param>
        /// <returns>
        ///      The <see cref="Tuple{T1,T2,T3,T4,T5,T6,T7}"/> converted to a <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7}"/>.
        /// </returns>
        [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull("tuple")]
        public static implicit operator CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7>? (Tuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7>? tuple)
        {
            // The values are copied into a new mutable instance, so editing it leaves the source
            // tuple untouched. A null source gives null.
            return tuple is null ? null : new CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7>(tuple.Item1, tuple.Item2, tuple.Item3, tuple.Item4, tuple.Item5, tuple.Item6, tuple.Item7);
        }
        /// <summary>
        /// The type array order must match Item1 to Item7, because positional access through
        /// GetItem and SetItem relies on ItemTypes having the same order.
        /// </summary>
        static CoreEditableTuple() => (_itemCount, _itemTypes, _itemTypeInfos) = CoreTupleHelper.GetTypeInformation(new Type[] {typeof(TItem1), typeof(TItem2), typeof(TItem3), typeof(TItem4), typeof(TItem5), typeof(TItem6), typeof(TItem7)});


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

        /// <summary>
        ///      The 7th item.
        /// </summary>
        public TItem7 Item7{ get; set; }

        /// <inheritdoc />
        public CoreEditableTuple(TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, TItem6 item6, TItem7 item7)
        {
            this.Item1 = item1;
            this.Item2 = item2;
            this.Item3 = item3;
            this.Item4 = item4;
            this.Item5 = item5;
            this.Item6 = item6;
            this.Item7 = item7;
        }

        /// <inheritdoc cref="CoreTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7}.CoreTuple()" />
        [CoreIOCConstructorAttribute]
        public CoreEditableTuple() : base()
        {
            // Defaults are set explicitly so that a freshly constructed instance equals the state
            // that Clear produces.
            this.Item1 = default(TItem1);
            this.Item2 = default(TItem2);
            this.Item3 = default(TItem3);
            this.Item4 = default(TItem4);
            this.Item5 = default(TItem5);
            this.Item6 = default(TItem6);
            this.Item7 = default(TItem7);
        }

        /// <inheritdoc />
        public override void Clear()
        {
            // Resets each item to default(T). The metadata, including ItemCount and ItemTypes,
            // stays the same.
            this.Item1 = default(TItem1);
            this.Item2 = default(TItem2);
            this.Item3 = default(TItem3);
            this.Item4 = default(TItem4);
            this.Item5 = default(TItem5);
            this.Item6 = default(TItem6);
            this.Item7 = default(TItem7);

            return;
        }

        /// <inheritdoc />
        protected override object? GetItem(int index)
        {
            // Positions are zero-based, so index 6 maps to Item7. Value-type items come back
            // boxed.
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
                case 6:
                    return this.Item7;
                default:
                    // A negative index reports a lower bound of 0. Index 7 or more reports an
                    // upper bound of _itemCount - 1, which is 6.
                    if (index < 0)
                        throw new CoreArgumentValueTooLowException(nameof(index), index, 0);
                    throw new CoreArgumentValueTooHighException(nameof(index), index, _itemCount - 1);
            }
        }
       
        /// <inheritdoc />
        protected override void SetItem(int index, object? item)
        {
            // The cast is unchecked, so a wrong runtime type throws InvalidCastException, and null
            // for a non-nullable value type throws when it is unboxed. Either failure leaves the
            // item unchanged.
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
                case 6:
                    this.Item7 = (TItem7)item!;
                    break;
                default:
                    // These bounds match GetItem, with a valid range of 0 to 6.
                    if (index < 0)
                        throw new CoreArgumentValueTooLowException(nameof(index), index, 0);
                    throw new CoreArgumentValueTooHighException(nameof(index), index, _itemCount - 1);
            }
        }
    }
}

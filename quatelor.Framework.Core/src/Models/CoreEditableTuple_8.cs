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
    ///     The <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8}" /> class that inherits from
    ///     <see cref="CoreEditableTuple" /> and implements the <see cref="ICoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8}" />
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
    /// <typeparam name="TItem8">
    ///     The type of the 8th item.
    /// </typeparam>
    public sealed class CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8> : CoreEditableTuple, ICoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8>

    {
        /// <summary>
        /// Static fields are shared by all instances of one closed generic type, so the metadata is
        /// computed once for each set of type arguments.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly int _itemCount;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly IReadOnlyList<Type> _itemTypes;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly IReadOnlyList<TypeInfo> _itemTypeInfos;
        /// <summary>
        ///      Implicitly converts a <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8}"/> to a <see cref="Tuple{T1,T2,T3,T4,T5,T6,T7,TRest}"/>.
        /// </summary>
        /// <param name="tuple">
        ///      The <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8}"/> to be converted.
        /// </param>
        /// <returns>
        ///      The <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8}"/> converted to a <see cref="Tuple{T1,T2,T3,T4,T5,T6,T7,TRest}"/>.
        /// </returns>      
        [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull("tuple")]
        public static implicit operator Tuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, Tuple<TItem8>>? (CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8>? tuple)
        {
            // System.Tuple holds at most seven direct items, and anything beyond that must be
            // nested in TRest. Item8 therefore goes into a one-item Tuple, and reading it back
            // means going through Rest.Item1.
            return tuple is null ? null : new Tuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, Tuple<TItem8>>(tuple.Item1, tuple.Item2, tuple.Item3, tuple.Item4, tuple.Item5, tuple.Item6, tuple.Item7, new Tuple<TItem8>(tuple.Item8));
        }

        /// <summary>
        ///      Implicitly converts a <see cref="Tuple{T1,T2,T3,T4,T5,T6,T7,TRest}"/> to a <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8}"/>.
        /// </summary>
        /// <param name="tuple">
        ///      The <see cref="Tuple{T1,T2,T3,T4,T5,T6,T7,TRest}"/> to be converted.
        /// </param>
        /// <returns>
        ///      The <see cref="Tuple{T1,T2,T3,T4,T5,T6,T7,TRest}"/> converted to a <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8}"/>.
        /// </returns>
        [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull("tuple")]
        public static implicit operator CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8>? (Tuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, Tuple<TItem8>>? tuple)
        {
            // The eighth value comes from Rest.Item1. A tuple built with a different Rest type
            // does not match this operator's signature. The conversion copies the values, and a
            // null source gives null.
            return tuple is null ? null : new CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8>(tuple.Item1, tuple.Item2, tuple.Item3, tuple.Item4, tuple.Item5, tuple.Item6, tuple.Item7, tuple.Rest.Item1);
        }
        /// <summary>
        /// The array order must match Item1 to Item8, with Item8 kept flat here even though the
        /// System.Tuple form nests it. ItemCount is therefore 8, not 7 plus a nested tuple.
        /// </summary>
        static CoreEditableTuple() => (_itemCount, _itemTypes, _itemTypeInfos) = CoreTupleHelper.GetTypeInformation(new Type[] {typeof(TItem1), typeof(TItem2), typeof(TItem3), typeof(TItem4), typeof(TItem5), typeof(TItem6), typeof(TItem7), typeof(TItem8)});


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

        /// <summary>
        ///      The 8th item.
        /// </summary>
        public TItem8 Item8{ get; set; }

        /// <inheritdoc />
        public CoreEditableTuple(TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, TItem6 item6, TItem7 item7, TItem8 item8)
        {
            this.Item1 = item1;
            this.Item2 = item2;
            this.Item3 = item3;
            this.Item4 = item4;
            this.Item5 = item5;
            this.Item6 = item6;
            this.Item7 = item7;
            this.Item8 = item8;
        }

        /// <inheritdoc cref="CoreTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8}.CoreTuple()" />
        [CoreIOCConstructorAttribute]
        public CoreEditableTuple() : base()
        {
            // Defaults are set explicitly so that a new instance matches the post-Clear state.
            this.Item1 = default(TItem1);
            this.Item2 = default(TItem2);
            this.Item3 = default(TItem3);
            this.Item4 = default(TItem4);
            this.Item5 = default(TItem5);
            this.Item6 = default(TItem6);
            this.Item7 = default(TItem7);
            this.Item8 = default(TItem8);
        }

        /// <inheritdoc />
        public override void Clear()
        {
            // Resets each of the eight items to default(T). The item count and item types are
            // unchanged.
            this.Item1 = default(TItem1);
            this.Item2 = default(TItem2);
            this.Item3 = default(TItem3);
            this.Item4 = default(TItem4);
            this.Item5 = default(TItem5);
            this.Item6 = default(TItem6);
            this.Item7 = default(TItem7);
            this.Item8 = default(TItem8);

            return;
        }

        /// <inheritdoc />
        protected override object? GetItem(int index)
        {
            // Indexing is flat and zero-based, so index 7 maps straight to Item8 with no nesting
            // involved. Value types are boxed when returned.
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
                case 7:
                    return this.Item8;
                default:
                    // A negative index reports a minimum of 0. Index 8 or more reports a maximum
                    // of _itemCount - 1, which is 7.
                    if (index < 0)
                        throw new CoreArgumentValueTooLowException(nameof(index), index, 0);
                    throw new CoreArgumentValueTooHighException(nameof(index), index, _itemCount - 1);
            }
        }
       
        /// <inheritdoc />
        protected override void SetItem(int index, object? item)
        {
            // The cast is unchecked, so a wrong type throws InvalidCastException, and null for a
            // non-nullable value type throws on unboxing. After either failure the item keeps its
            // old value.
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
                case 7:
                    this.Item8 = (TItem8)item!;
                    break;
                default:
                    // These bounds match GetItem, with a valid range of 0 to 7.
                    if (index < 0)
                        throw new CoreArgumentValueTooLowException(nameof(index), index, 0);
                    throw new CoreArgumentValueTooHighException(nameof(index), index, _itemCount - 1);
            }
        }
    }
}

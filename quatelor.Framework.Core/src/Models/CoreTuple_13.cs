using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Represents a tuple with 13 strongly typed elements.
    /// </summary>
    public sealed class CoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13> : CoreTuple, ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13>
    {
        #region Type Information

        /// <summary>
        /// One set of these values exists per closed generic type and is shared by all its
        /// instances. The static constructor sets them before any instance or static member is
        /// used.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly int _itemCount;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly IReadOnlyList<Type> _itemTypes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly IReadOnlyList<TypeInfo> _itemTypeInfos;

        #endregion Type Information

        #region Conversion Operations

        /// <summary>
        /// Converts the specified value to a <see cref="Tuple"/>.
        /// </summary>
        /// <param name="tuple">The tuple to convert.</param>
        [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull("tuple")]
        public static implicit operator Tuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, Tuple<TItem8, TItem9, TItem10, TItem11, TItem12, TItem13>>?(CoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13>? tuple)
        {
            // Converting a null reference gives null, which keeps the implicit conversion from
            // throwing on unset values.
            if (tuple == null)
                return null;

            // Items one to seven fill the standard tuple directly, and items eight to thirteen go
            // into a six-item Rest tuple. For example, values 1 to 13 become (1..7, Rest: (8, 9,
            // 10, 11, 12, 13)).
            return new Tuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, Tuple<TItem8, TItem9, TItem10, TItem11, TItem12, TItem13>>(tuple.Item1, tuple.Item2, tuple.Item3, tuple.Item4, tuple.Item5, tuple.Item6, tuple.Item7, new Tuple<TItem8, TItem9, TItem10, TItem11, TItem12, TItem13>(tuple.Item8, tuple.Item9, tuple.Item10, tuple.Item11, tuple.Item12, tuple.Item13));
        }

        /// <summary>
        /// Converts the specified value to a <see cref="CoreTuple"/>.
        /// </summary>
        /// <param name="tuple">The tuple to convert.</param>
        [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull("tuple")]
        public static implicit operator CoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13>?(Tuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, Tuple<TItem8, TItem9, TItem10, TItem11, TItem12, TItem13>>? tuple)
        {
            // A null source returns null, as the NotNullIfNotNull attribute states.
            if (tuple == null)
                return null;

            // Rest.Item1 to Rest.Item6 become Item8 to Item13. This is the exact inverse of the
            // layout used by the conversion above, so positions survive a round trip.
            return new CoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13>(tuple.Item1, tuple.Item2, tuple.Item3, tuple.Item4, tuple.Item5, tuple.Item6, tuple.Item7, tuple.Rest.Item1, tuple.Rest.Item2, tuple.Rest.Item3, tuple.Rest.Item4, tuple.Rest.Item5, tuple.Rest.Item6);
        }

        #endregion Conversion Operations

        #region Constructors

        /// <summary>
        /// Static constructor of the <see cref="CoreTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13}"/> class.
        /// </summary>
        static CoreTuple()
        {
            // Retrieve the tuple information
            (_itemCount, _itemTypes, _itemTypeInfos) = CoreTupleHelper.GetTypeInformation(typeof(TItem1), typeof(TItem2), typeof(TItem3), typeof(TItem4), typeof(TItem5), typeof(TItem6), typeof(TItem7), typeof(TItem8), typeof(TItem9), typeof(TItem10), typeof(TItem11), typeof(TItem12), typeof(TItem13));
        }

        #endregion Constructors

        #region Type Information Properties

        /// <summary>
        /// Returns the number of items that are stored by this instance.
        /// </summary>
        public override int ItemCount => _itemCount;
        /// <summary>
        /// Returns a list of the item types stored in this instance.
        /// </summary>
        public override IReadOnlyList<Type> ItemTypes => _itemTypes;
        /// <summary>
        /// Returns a list of the item type informations stored in this instance.
        /// </summary>
        public override IReadOnlyList<TypeInfo> ItemTypeInfos => _itemTypeInfos;

        #endregion Type Information Properties

        #region Public Properties

        /// <summary>
        /// Gets the value of the current <see cref="CoreTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13}"/> object's first component.
        /// </summary>
        public TItem1 Item1 { get; }

        /// <summary>
        /// Gets the value of the current <see cref="CoreTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13}"/> object's second component.
        /// </summary>
        public TItem2 Item2 { get; }

        /// <summary>
        /// Gets the value of the current <see cref="CoreTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13}"/> object's third component.
        /// </summary>
        public TItem3 Item3 { get; }

        /// <summary>
        /// Gets the value of the current <see cref="CoreTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13}"/> object's fourth component.
        /// </summary>
        public TItem4 Item4 { get; }

        /// <summary>
        /// Gets the value of the current <see cref="CoreTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13}"/> object's fifth component.
        /// </summary>
        public TItem5 Item5 { get; }

        /// <summary>
        /// Gets the value of the current <see cref="CoreTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13}"/> object's sixth component.
        /// </summary>
        public TItem6 Item6 { get; }

        /// <summary>
        /// Gets the value of the current <see cref="CoreTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13}"/> object's seventh component.
        /// </summary>
        public TItem7 Item7 { get; }

        /// <summary>
        /// Gets the value of the current <see cref="CoreTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13}"/> object's eighth component.
        /// </summary>
        public TItem8 Item8 { get; }

        /// <summary>
        /// Gets the value of the current <see cref="CoreTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13}"/> object's ninth component.
        /// </summary>
        public TItem9 Item9 { get; }

        /// <summary>
        /// Gets the value of the current <see cref="CoreTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13}"/> object's tenth component.
        /// </summary>
        public TItem10 Item10 { get; }
        
        /// <summary>
        /// Gets the value of the current <see cref="CoreTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13}"/> object's eleventh component.
        /// </summary>
        public TItem11 Item11 { get; }
        
        /// <summary>
        /// Gets the value of the current <see cref="CoreTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13}"/> object's twelfth component.
        /// </summary>
        public TItem12 Item12 { get; }
        
        /// <summary>
        /// Gets the value of the current <see cref="CoreTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13}"/> object's thirteenth component.
        /// </summary>
        public TItem13 Item13 { get; }
        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CoreTuple"/> class with 13 strongly typed elements.
        /// </summary>
        /// <param name="item1">The value of the tuple's first component.</param>
        /// <param name="item2">The value of the tuple's second component.</param>
        /// <param name="item3">The value of the tuple's third component.</param>
        /// <param name="item4">The value of the tuple's fourth component.</param>
        /// <param name="item5">The value of the tuple's fifth component.</param>
        /// <param name="item6">The value of the tuple's sixth component.</param>
        /// <param name="item7">The value of the tuple's seventh component.</param>
        /// <param name="item8">The value of the tuple's eighth component.</param>
        /// <param name="item9">The value of the tuple's ninth component.</param>
        /// <param name="item10">The value of the tuple's tenth component.</param>
        /// <param name="item11">The value of the tuple's eleventh component.</param>
        /// <param name="item12">The value of the tuple's twelfth component.</param>
        /// <param name="item13">The value of the tuple's thirteenth component.</param>
        public CoreTuple(TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, TItem6 item6, TItem7 item7, TItem8 item8, TItem9 item9, TItem10 item10, TItem11 item11, TItem12 item12, TItem13 item13)
        {
            // Each value is stored without checks, and the get-only properties keep the tuple
            // immutable after this constructor returns.
            this.Item1 = item1;
            this.Item2 = item2;
            this.Item3 = item3;
            this.Item4 = item4;
            this.Item5 = item5;
            this.Item6 = item6;
            this.Item7 = item7;
            this.Item8 = item8;
            this.Item9 = item9;
            this.Item10 = item10;
            this.Item11 = item11;
            this.Item12 = item12;
            this.Item13 = item13;
        }

        #endregion Constructors

        #region ICoreTuple Methods

        /// <summary>
        /// Gets the element at the specified index inside the tuple object.
        /// </summary>
        /// <param name="index">The zero-based index of the element to get.</param>
        /// <returns>The element at the specified index.</returns>
        protected override object? GetItem(int index)
        {
            // Index 0 returns Item1 and index 12 returns Item13. Valid indexes are 0 to 12.
            switch (index)
            {
                case 0: return this.Item1;
                case 1: return this.Item2;
                case 2: return this.Item3;
                case 3: return this.Item4;
                case 4: return this.Item5;
                case 5: return this.Item6;
                case 6: return this.Item7;
                case 7: return this.Item8;
                case 8: return this.Item9;
                case 9: return this.Item10;
                case 10: return this.Item11;
                case 11: return this.Item12;
                case 12: return this.Item13;
                // Any other index throws. Negative values report minimum 0, and values of 13 or
                // more report maximum _itemCount - 1.
                default:
                    if (index < 0)
                        throw new CoreArgumentValueTooLowException(nameof(index), index, 0);
                    else throw new CoreArgumentValueTooHighException(nameof(index), index, _itemCount - 1);
            }
        }

        #endregion ICoreTuple Methods
    }
}

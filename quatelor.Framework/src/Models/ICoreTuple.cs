/*
 * Declares an untyped view of a tuple: its item count, each item's Type and TypeInfo, and an
 * object indexer. IndexerName makes the indexer compile as a property named Items.
 */
namespace quatelor.Framework.Models
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.CompilerServices;

	public interface ICoreTuple
    {
        int ItemCount
        {
            get;
        }

        IReadOnlyList<Type> ItemTypes
        {
            get;
        }

        IReadOnlyList<TypeInfo> ItemTypeInfos
        {
            get;
        }

        [IndexerName("Items")]
        object this[int index]
        {
            get;
        }
    }
}

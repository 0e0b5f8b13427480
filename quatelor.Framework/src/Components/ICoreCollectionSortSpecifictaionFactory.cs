/*
 * Declares a factory for sort specifications of an item type, built either with no ordering or
 * from an expression such as items => items.OrderBy(x => x.Name).
 */
using quatelor.Framework.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// Core Service
    /// </summary>
    public interface ICoreCollectionSortSpecifictaionFactory
    {
        ICoreCollectionSortSpecifictaion<TItem> CreateSortSpecificationOf<TItem>();
        ICoreCollectionSortSpecifictaion<TItem> CreateSortSpecificationOf<TItem>(Expression<Func<IEnumerable<TItem>, IOrderedEnumerable<TItem>>> sortExpression);
    }
}

/*
 * Declares a factory for collection components: observers, mergers, sorters, and two kinds of
 * splitters, one keyed by a selector expression and one by priority. Each kind comes as a generic
 * method for item types known at compile time and as a Type-based method that returns a
 * non-generic interface. In the Type-based methods, comparers and default values are typed as
 * object because their types are only known at run time. Every method takes an optional NCObject
 * named after its position and useWeakEvents, which defaults to false throughout this factory.
 */
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// Core Service
    /// </summary>
    public interface ICoreCollectionObserverFactory
    {
        /// <summary>
        /// equalityComparer is null by default in both observer overloads; it is
        /// IEqualityComparer&lt;TItem&gt; in the generic one but object in the Type-based one, so
        /// the compiler cannot catch a comparer that does not match typeOfItem.
        /// </summary>
        ICoreCollectionObserver<TItem> CreateCollectionObserver<TItem>(NCObject p0 = null, IEqualityComparer<TItem> equalityComparer = null, bool useWeakEvents = false);
        ICoreCollectionObserver CreateCollectionObserver(Type typeOfItem, NCObject p1 = null, object equalityComparer = null, bool useWeakEvents = false);

        /// <summary>
        /// minMergeLevel defaults to 0 and maxMergeLevel to -1; filter is a predicate over an int
        /// and a Type and may be left null.
        /// </summary>
        ICoreCollectionMerger<TItem> CreateCollectionMerger<TItem>(NCObject p0 = null, IEqualityComparer<TItem> equalityComparer = null, bool useWeakEvents = false, int minMergeLevel = 0, int maxMergeLevel = -1, Func<int, Type, bool> filter = null);
        ICoreCollectionMerger CreateCollectionMerger(Type typeOfItem, NCObject p1 = null, object equalityComparer = null, bool useWeakEvents = false, int minMergeLevel = 0, int maxMergeLevel = -1, Func<int, Type, bool> filter = null);

        /// <summary>
        /// A sorter takes its ordering either as a ready ICoreCollectionSortSpecifictaion or as a
        /// callback that receives an ICoreCollectionSortSpecifictaionFactory and returns one.
        /// </summary>
        ICoreCollectionSorter<TItem> CreateCollectionSorter<TItem>(ICoreCollectionSortSpecifictaion<TItem> sortSpecification, NCObject p1 = null, EqualityComparer<TItem> equalityComparer = null, bool useWeakEvents = false);
        ICoreCollectionSorter<TItem> CreateCollectionSorter<TItem>(Func<ICoreCollectionSortSpecifictaionFactory, ICoreCollectionSortSpecifictaion<TItem>> sortSpecificationConstructor, NCObject p1 = null, EqualityComparer<TItem> equalityComparer = null, bool useWeakEvents = false);

        /// <summary>
        /// The two-type forms require TClass to derive from or implement TInterface; the
        /// specification and comparer still work on TClass.
        /// </summary>
        ICoreCollectionSorter<TClass, TInterface> CreateCollectionSorter<TClass, TInterface>(ICoreCollectionSortSpecifictaion<TClass> sortSpecification, NCObject p1 = null, EqualityComparer<TClass> equalityComparer = null, bool useWeakEvents = false) where TClass : TInterface;
        ICoreCollectionSorter<TClass, TInterface> CreateCollectionSorter<TClass, TInterface>(Func<ICoreCollectionSortSpecifictaionFactory, ICoreCollectionSortSpecifictaion<TClass>> sortSpecificationConstructor, NCObject p1 = null, EqualityComparer<TClass> equalityComparer = null, bool useWeakEvents = false) where TClass : TInterface;

        /// <summary>
        /// The Type-based sorters mirror the generic ones, with typeOfItem, or typeOfClass plus
        /// typeOfInterface, standing in for the type arguments, so the TClass : TInterface rule is
        /// not checked at compile time here.
        /// </summary>
        ICoreCollectionSorter CreateCollectionSorter(Type typeOfItem, ICoreCollectionSortSpecifictaion sortSpecification, NCObject p2 = null, object equalityComparer = null, bool useWeakEvents = false);
        ICoreCollectionSorter CreateCollectionSorter(Type typeOfItem, Func<ICoreCollectionSortSpecifictaionFactory, ICoreCollectionSortSpecifictaion> sortSpecificationConstructor, NCObject p2 = null, object equalityComparer = null, bool useWeakEvents = false);

        ICoreCollectionSorter CreateCollectionSorter(Type typeOfClass, Type typeOfInterface, ICoreCollectionSortSpecifictaion sortSpecification, NCObject p3 = null, object equalityComparer = null, bool useWeakEvents = false);
        ICoreCollectionSorter CreateCollectionSorter(Type typeOfClass, Type typeOfInterface, Func<ICoreCollectionSortSpecifictaionFactory, ICoreCollectionSortSpecifictaion> sortSpecificationConstructor, NCObject p3 = null, object equalityComparer = null, bool useWeakEvents = false);

        /// <summary>
        /// keySelector is an Expression, so a lambda passed here reaches the implementation as an
        /// expression tree, not as a compiled delegate; item and key equality each take their own
        /// comparer.
        /// </summary>
        ICoreCollectionKeySplitter<TItem, TKey> CreateCollectionSplitter<TItem, TKey>(Expression<Func<TItem, TKey>> keySelector, NCObject p1 = null, IEqualityComparer<TItem> itemEqualityComparer = null, IEqualityComparer<TKey> keyEqualityComparer = null, bool useWeakEvents = false);
        ICoreCollectionKeySplitter<TClass, TInterface, TKey> CreateCollectionSplitter<TClass, TInterface, TKey>(Expression<Func<TClass, TKey>> keySelector, NCObject p1 = null, IEqualityComparer<TClass> itemEqualityComparer = null, IEqualityComparer<TKey> keyEqualityComparer = null, bool useWeakEvents = false) where TClass : TInterface;
        ICoreCollectionKeySplitter CreateCollectionSplitter(Type typeOfItem, Type typeOfKey, LambdaExpression keySelector, NCObject p3 = null, object itemEqualityComparer = null, object keyEqualityComparer = null, bool useWeakEvents = false);
        ICoreCollectionKeySplitter CreateCollectionSplitter(Type typeOfClass, Type typeOfInterface, Type typeOfKey, LambdaExpression keySelector, NCObject p4 = null, object itemEqualityComparer = null, object keyEqualityComparer = null, bool useWeakEvents = false);

        /// <summary>
        /// The priority splitter needs no selector; defaultPriority defaults to default(TPriority),
        /// e.g. 0 for int, and priorityComparer may be null.
        /// </summary>
        ICoreCollectionSplitter<TItem, TPriority> CreateCollectionSplitter<TItem, TPriority>(NCObject p0 = null, IEqualityComparer<TItem> itemEqualityComparer = null, TPriority defaultPriority = default, IComparer<TPriority> priorityComparer = null, bool useWeakEvents = false);
        ICoreCollectionSplitter<TClass, TInterface, TPriority> CreateCollectionSplitter<TClass, TInterface, TPriority>(NCObject p0 = null, IEqualityComparer<TClass> itemEqualityComparer = null, TPriority defaultPriority = default, IComparer<TPriority> priorityComparer = null, bool useWeakEvents = false) where TClass : TInterface;
        ICoreCollectionSplitter CreateCollectionSplitter(Type typeOfItem, Type typeOfPriority, NCObject p2 = null, object itemEqualityComparer = null, object defaultPriority = null, object priorityComparer = null, bool useWeakEvents = false);
        ICoreCollectionSplitter CreateCollectionSplitter(Type typeOfClass, Type typeOfInterface, Type typeOfPriority, NCObject p3 = null, object itemEqualityComparer = null, object defaultPriority = null, object priorityComparer = null, bool useWeakEvents = false);
    }
}

/*
 * Declares the contract for building equality comparers over tuple types that implement ICoreTuple
 * or one of its generic forms with one to sixteen item types. One overload takes the tuple type as
 * a runtime System.Type and returns an untyped result. A second works on the non-generic
 * ICoreTuple and takes an untyped list of comparers. The rest take one strongly typed comparer per
 * item. Every overload also accepts an index-based and a type-based lookup function, and every
 * parameter defaults to null. The interface does not say which source is used when several cover
 * the same item.
 */
namespace quatelor.Framework.Components
{
    using System.Collections.Generic;

    using quatelor.Framework.Models;

    /// <summary>
    /// Each generic overload is chosen by how many type arguments the caller writes: TTuple plus N
    /// item types selects the overload constrained to ICoreTuple with N items. No parameter is of
    /// type TTuple, so the compiler cannot infer the type arguments, and every call must spell them
    /// all out.
    /// </summary>
    public interface ICoreTupleComparerFactory
    {
        /// <summary>
        /// Runtime entry point for when the tuple type is known only as a System.Type. The result
        /// is typed object, so the caller must cast it to the comparer interface it expects. Item
        /// comparers can arrive only as object, through the two lookup functions or the
        /// equalityComparers list, so the compiler cannot catch a comparer of the wrong item type.
        /// This overload names its first parameter p1, while the generic ones use p0, which matters
        /// to callers passing named arguments.
        /// </summary>
        object CreateEqualityComparer(System.Type typeOfTuple,
            NCObject p1 = null,
            System.Func<int, object> equalityComparerByIndex = null,
            System.Func<System.Type, object> equalityComparerByType = null,
            IReadOnlyList<object> equalityComparers = null);

        /// <summary>
        /// The result is typed, but the constraint is only the non-generic ICoreTuple. Item types
        /// are therefore unknown at compile time, and item comparers are again passed as object
        /// through the list or the two lookup functions.
        /// </summary>
        IEqualityComparer<TTuple> CreateEqualityComparer<TTuple>(NCObject p0 = null,
            System.Func<int, object> equalityComparerByIndex = null,
            System.Func<System.Type, object> equalityComparerByType = null,
            IReadOnlyList<object> equalityComparers = null)
            where TTuple : ICoreTuple;

        /// <summary>
        /// Single-item form: the constraint ties TTuple to ICoreTuple&lt;TItem&gt;, so
        /// itemEqualityComparer must be an IEqualityComparer&lt;TItem&gt;, and a mismatched
        /// comparer fails to compile. Unlike the wider overloads, its comparer parameter carries no
        /// number in its name.
        /// </summary>
        IEqualityComparer<TTuple> CreateEqualityComparer<TTuple, TItem>(NCObject p0 = null,
            System.Func<int, object> equalityComparerByIndex = null,
            System.Func<System.Type, object> equalityComparerByType = null,
            IEqualityComparer<TItem> itemEqualityComparer = null)
            where TTuple : ICoreTuple<TItem>;

        /// <summary>
        /// Two-item form. A caller can set one position by name, for example
        /// CreateEqualityComparer&lt;TPair, string, int&gt;(item1EqualityComparer:
        /// StringComparer.OrdinalIgnoreCase), which leaves item2EqualityComparer and both lookup
        /// functions null.
        /// </summary>
        IEqualityComparer<TTuple> CreateEqualityComparer<TTuple,
            TItem1, TItem2>(NCObject p0 = null,
            System.Func<int, object> equalityComparerByIndex = null,
            System.Func<System.Type, object> equalityComparerByType = null,
            IEqualityComparer<TItem1> item1EqualityComparer = null,
            IEqualityComparer<TItem2> item2EqualityComparer = null)
            where TTuple : ICoreTuple<TItem1, TItem2>;

        /// <summary>
        /// Three items. Each itemNEqualityComparer is typed to TItemN, so the Nth comparer
        /// parameter matches the Nth type argument of the ICoreTuple constraint.
        /// </summary>
        IEqualityComparer<TTuple> CreateEqualityComparer<TTuple,
            TItem1, TItem2, TItem3>(NCObject p0 = null,
            System.Func<int, object> equalityComparerByIndex = null,
            System.Func<System.Type, object> equalityComparerByType = null,
            IEqualityComparer<TItem1> item1EqualityComparer = null,
            IEqualityComparer<TItem2> item2EqualityComparer = null,
            IEqualityComparer<TItem3> item3EqualityComparer = null)
            where TTuple : ICoreTuple<TItem1, TItem2, TItem3>;

        /// <summary>
        /// Four items. The two lookup functions stay untyped: one takes an int and the other a
        /// Type, and both return object, so the compiler does not check their results against
        /// TItem1 to TItem4.
        /// </summary>
        IEqualityComparer<TTuple> CreateEqualityComparer<TTuple,
            TItem1, TItem2, TItem3, TItem4>(NCObject p0 = null,
            System.Func<int, object> equalityComparerByIndex = null,
            System.Func<System.Type, object> equalityComparerByType = null,
            IEqualityComparer<TItem1> item1EqualityComparer = null,
            IEqualityComparer<TItem2> item2EqualityComparer = null,
            IEqualityComparer<TItem3> item3EqualityComparer = null,
            IEqualityComparer<TItem4> item4EqualityComparer = null)
            where TTuple : ICoreTuple<TItem1, TItem2, TItem3, TItem4>;

        /// <summary>
        /// Five items. With two lookup functions and five item parameters, a call can pass up to
        /// seven comparer sources besides p0, all optional.
        /// </summary>
        IEqualityComparer<TTuple> CreateEqualityComparer<TTuple,
            TItem1, TItem2, TItem3, TItem4, TItem5>(NCObject p0 = null,
            System.Func<int, object> equalityComparerByIndex = null,
            System.Func<System.Type, object> equalityComparerByType = null,
            IEqualityComparer<TItem1> item1EqualityComparer = null,
            IEqualityComparer<TItem2> item2EqualityComparer = null,
            IEqualityComparer<TItem3> item3EqualityComparer = null,
            IEqualityComparer<TItem4> item4EqualityComparer = null,
            IEqualityComparer<TItem5> item5EqualityComparer = null)
            where TTuple : ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5>;

        /// <summary>
        /// Six items. The pattern continues: one typed comparer parameter per item type, placed
        /// after p0 and the two lookup functions, in the same order as the type arguments.
        /// </summary>
        IEqualityComparer<TTuple> CreateEqualityComparer<TTuple,
            TItem1, TItem2, TItem3, TItem4, TItem5, TItem6>(NCObject p0 = null,
            System.Func<int, object> equalityComparerByIndex = null,
            System.Func<System.Type, object> equalityComparerByType = null,
            IEqualityComparer<TItem1> item1EqualityComparer = null,
            IEqualityComparer<TItem2> item2EqualityComparer = null,
            IEqualityComparer<TItem3> item3EqualityComparer = null,
            IEqualityComparer<TItem4> item4EqualityComparer = null,
            IEqualityComparer<TItem5> item5EqualityComparer = null,
            IEqualityComparer<TItem6> item6EqualityComparer = null)
            where TTuple : ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6>;

        /// <summary>
        /// Seven items. TTuple must implement ICoreTuple with exactly these seven item types in
        /// this order. Swapping two type arguments therefore fails the constraint, unless TTuple
        /// also implements the swapped form.
        /// </summary>
        IEqualityComparer<TTuple> CreateEqualityComparer<TTuple,
            TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7>(NCObject p0 = null,
            System.Func<int, object> equalityComparerByIndex = null,
            System.Func<System.Type, object> equalityComparerByType = null,
            IEqualityComparer<TItem1> item1EqualityComparer = null,
            IEqualityComparer<TItem2> item2EqualityComparer = null,
            IEqualityComparer<TItem3> item3EqualityComparer = null,
            IEqualityComparer<TItem4> item4EqualityComparer = null,
            IEqualityComparer<TItem5> item5EqualityComparer = null,
            IEqualityComparer<TItem6> item6EqualityComparer = null,
            IEqualityComparer<TItem7> item7EqualityComparer = null)
            where TTuple : ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7>;

        /// <summary>
        /// Eight items. The parameter count grows with arity: this overload takes eleven
        /// parameters, namely p0, the two lookup functions and eight item comparers.
        /// </summary>
        IEqualityComparer<TTuple> CreateEqualityComparer<TTuple,
            TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8>(NCObject p0 = null,
            System.Func<int, object> equalityComparerByIndex = null,
            System.Func<System.Type, object> equalityComparerByType = null,
            IEqualityComparer<TItem1> item1EqualityComparer = null,
            IEqualityComparer<TItem2> item2EqualityComparer = null,
            IEqualityComparer<TItem3> item3EqualityComparer = null,
            IEqualityComparer<TItem4> item4EqualityComparer = null,
            IEqualityComparer<TItem5> item5EqualityComparer = null,
            IEqualityComparer<TItem6> item6EqualityComparer = null,
            IEqualityComparer<TItem7> item7EqualityComparer = null,
            IEqualityComparer<TItem8> item8EqualityComparer = null)
            where TTuple : ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8>;

        /// <summary>
        /// Nine items, twelve parameters in all. Every item comparer still defaults to null, so a
        /// call that names none of them passes only the lookup functions, or nothing at all.
        /// </summary>
        IEqualityComparer<TTuple> CreateEqualityComparer<TTuple,
            TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9>(NCObject p0 = null,
            System.Func<int, object> equalityComparerByIndex = null,
            System.Func<System.Type, object> equalityComparerByType = null,
            IEqualityComparer<TItem1> item1EqualityComparer = null,
            IEqualityComparer<TItem2> item2EqualityComparer = null,
            IEqualityComparer<TItem3> item3EqualityComparer = null,
            IEqualityComparer<TItem4> item4EqualityComparer = null,
            IEqualityComparer<TItem5> item5EqualityComparer = null,
            IEqualityComparer<TItem6> item6EqualityComparer = null,
            IEqualityComparer<TItem7> item7EqualityComparer = null,
            IEqualityComparer<TItem8> item8EqualityComparer = null,
            IEqualityComparer<TItem9> item9EqualityComparer = null)
            where TTuple : ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9>;

        /// <summary>
        /// Ten items. Because the type arguments cannot be inferred, a call here lists eleven type
        /// arguments: TTuple first, then TItem1 through TItem10.
        /// </summary>
        IEqualityComparer<TTuple> CreateEqualityComparer<TTuple,
            TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8,
            TItem9, TItem10>(NCObject p0 = null,
            System.Func<int, object> equalityComparerByIndex = null,
            System.Func<System.Type, object> equalityComparerByType = null,
            IEqualityComparer<TItem1> item1EqualityComparer = null,
            IEqualityComparer<TItem2> item2EqualityComparer = null,
            IEqualityComparer<TItem3> item3EqualityComparer = null,
            IEqualityComparer<TItem4> item4EqualityComparer = null,
            IEqualityComparer<TItem5> item5EqualityComparer = null,
            IEqualityComparer<TItem6> item6EqualityComparer = null,
            IEqualityComparer<TItem7> item7EqualityComparer = null,
            IEqualityComparer<TItem8> item8EqualityComparer = null,
            IEqualityComparer<TItem9> item9EqualityComparer = null,
            IEqualityComparer<TItem10> item10EqualityComparer = null)
            where TTuple : ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10>;

        /// <summary>
        /// Eleven items. The comparer names keep one-based numbering, from item1EqualityComparer
        /// for TItem1 through item11EqualityComparer for TItem11.
        /// </summary>
        IEqualityComparer<TTuple> CreateEqualityComparer<TTuple,
            TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8,
            TItem9, TItem10, TItem11>(NCObject p0 = null,
            System.Func<int, object> equalityComparerByIndex = null,
            System.Func<System.Type, object> equalityComparerByType = null,
            IEqualityComparer<TItem1> item1EqualityComparer = null,
            IEqualityComparer<TItem2> item2EqualityComparer = null,
            IEqualityComparer<TItem3> item3EqualityComparer = null,
            IEqualityComparer<TItem4> item4EqualityComparer = null,
            IEqualityComparer<TItem5> item5EqualityComparer = null,
            IEqualityComparer<TItem6> item6EqualityComparer = null,
            IEqualityComparer<TItem7> item7EqualityComparer = null,
            IEqualityComparer<TItem8> item8EqualityComparer = null,
            IEqualityComparer<TItem9> item9EqualityComparer = null,
            IEqualityComparer<TItem10> item10EqualityComparer = null,
            IEqualityComparer<TItem11> item11EqualityComparer = null)
            where TTuple : ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11>;

        /// <summary>
        /// Twelve items. The constraint wraps onto a second line but is still a single ICoreTuple
        /// interface with twelve type arguments.
        /// </summary>
        IEqualityComparer<TTuple> CreateEqualityComparer<TTuple,
            TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8,
            TItem9, TItem10, TItem11, TItem12>(NCObject p0 = null,
            System.Func<int, object> equalityComparerByIndex = null,
            System.Func<System.Type, object> equalityComparerByType = null,
            IEqualityComparer<TItem1> item1EqualityComparer = null,
            IEqualityComparer<TItem2> item2EqualityComparer = null,
            IEqualityComparer<TItem3> item3EqualityComparer = null,
            IEqualityComparer<TItem4> item4EqualityComparer = null,
            IEqualityComparer<TItem5> item5EqualityComparer = null,
            IEqualityComparer<TItem6> item6EqualityComparer = null,
            IEqualityComparer<TItem7> item7EqualityComparer = null,
            IEqualityComparer<TItem8> item8EqualityComparer = null,
            IEqualityComparer<TItem9> item9EqualityComparer = null,
            IEqualityComparer<TItem10> item10EqualityComparer = null,
            IEqualityComparer<TItem11> item11EqualityComparer = null,
            IEqualityComparer<TItem12> item12EqualityComparer = null)
            where TTuple : ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11,
                TItem12>;

        /// <summary>
        /// Thirteen items, sixteen parameters in all.
        /// </summary>
        IEqualityComparer<TTuple> CreateEqualityComparer<TTuple,
            TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8,
            TItem9, TItem10, TItem11, TItem12, TItem13>(NCObject p0 = null,
            System.Func<int, object> equalityComparerByIndex = null,
            System.Func<System.Type, object> equalityComparerByType = null,
            IEqualityComparer<TItem1> item1EqualityComparer = null,
            IEqualityComparer<TItem2> item2EqualityComparer = null,
            IEqualityComparer<TItem3> item3EqualityComparer = null,
            IEqualityComparer<TItem4> item4EqualityComparer = null,
            IEqualityComparer<TItem5> item5EqualityComparer = null,
            IEqualityComparer<TItem6> item6EqualityComparer = null,
            IEqualityComparer<TItem7> item7EqualityComparer = null,
            IEqualityComparer<TItem8> item8EqualityComparer = null,
            IEqualityComparer<TItem9> item9EqualityComparer = null,
            IEqualityComparer<TItem10> item10EqualityComparer = null,
            IEqualityComparer<TItem11> item11EqualityComparer = null,
            IEqualityComparer<TItem12> item12EqualityComparer = null,
            IEqualityComparer<TItem13> item13EqualityComparer = null)
            where TTuple : ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11,
                TItem12, TItem13>;

        /// <summary>
        /// Fourteen items. A caller that needs only one custom comparer, say for TItem9, can name
        /// item9EqualityComparer and leave the other thirteen null.
        /// </summary>
        IEqualityComparer<TTuple> CreateEqualityComparer<TTuple,
            TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8,
            TItem9, TItem10, TItem11, TItem12, TItem13, TItem14>(NCObject p0 = null,
            System.Func<int, object> equalityComparerByIndex = null,
            System.Func<System.Type, object> equalityComparerByType = null,
            IEqualityComparer<TItem1> item1EqualityComparer = null,
            IEqualityComparer<TItem2> item2EqualityComparer = null,
            IEqualityComparer<TItem3> item3EqualityComparer = null,
            IEqualityComparer<TItem4> item4EqualityComparer = null,
            IEqualityComparer<TItem5> item5EqualityComparer = null,
            IEqualityComparer<TItem6> item6EqualityComparer = null,
            IEqualityComparer<TItem7> item7EqualityComparer = null,
            IEqualityComparer<TItem8> item8EqualityComparer = null,
            IEqualityComparer<TItem9> item9EqualityComparer = null,
            IEqualityComparer<TItem10> item10EqualityComparer = null,
            IEqualityComparer<TItem11> item11EqualityComparer = null,
            IEqualityComparer<TItem12> item12EqualityComparer = null,
            IEqualityComparer<TItem13> item13EqualityComparer = null,
            IEqualityComparer<TItem14> item14EqualityComparer = null)
            where TTuple : ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11,
                TItem12, TItem13, TItem14>;

        /// <summary>
        /// Fifteen items, eighteen parameters in all.
        /// </summary>
        IEqualityComparer<TTuple> CreateEqualityComparer<TTuple,
            TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8,
            TItem9, TItem10, TItem11, TItem12, TItem13, TItem14,
            TItem15>(NCObject p0 = null,
            System.Func<int, object> equalityComparerByIndex = null,
            System.Func<System.Type, object> equalityComparerByType = null,
            IEqualityComparer<TItem1> item1EqualityComparer = null,
            IEqualityComparer<TItem2> item2EqualityComparer = null,
            IEqualityComparer<TItem3> item3EqualityComparer = null,
            IEqualityComparer<TItem4> item4EqualityComparer = null,
            IEqualityComparer<TItem5> item5EqualityComparer = null,
            IEqualityComparer<TItem6> item6EqualityComparer = null,
            IEqualityComparer<TItem7> item7EqualityComparer = null,
            IEqualityComparer<TItem8> item8EqualityComparer = null,
            IEqualityComparer<TItem9> item9EqualityComparer = null,
            IEqualityComparer<TItem10> item10EqualityComparer = null,
            IEqualityComparer<TItem11> item11EqualityComparer = null,
            IEqualityComparer<TItem12> item12EqualityComparer = null,
            IEqualityComparer<TItem13> item13EqualityComparer = null,
            IEqualityComparer<TItem14> item14EqualityComparer = null,
            IEqualityComparer<TItem15> item15EqualityComparer = null)
            where TTuple : ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11,
                TItem12, TItem13, TItem14, TItem15>;

        /// <summary>
        /// Sixteen items, the widest form, with seventeen type arguments and nineteen parameters. A
        /// tuple type with more items has no typed overload here. It can use only the runtime-type
        /// overload, or the ICoreTuple overload if that type implements ICoreTuple.
        /// </summary>
        IEqualityComparer<TTuple> CreateEqualityComparer<TTuple,
            TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8,
            TItem9, TItem10, TItem11, TItem12, TItem13, TItem14,
            TItem15, TItem16>(NCObject p0 = null,
            System.Func<int, object> equalityComparerByIndex = null,
            System.Func<System.Type, object> equalityComparerByType = null,
            IEqualityComparer<TItem1> item1EqualityComparer = null,
            IEqualityComparer<TItem2> item2EqualityComparer = null,
            IEqualityComparer<TItem3> item3EqualityComparer = null,
            IEqualityComparer<TItem4> item4EqualityComparer = null,
            IEqualityComparer<TItem5> item5EqualityComparer = null,
            IEqualityComparer<TItem6> item6EqualityComparer = null,
            IEqualityComparer<TItem7> item7EqualityComparer = null,
            IEqualityComparer<TItem8> item8EqualityComparer = null,
            IEqualityComparer<TItem9> item9EqualityComparer = null,
            IEqualityComparer<TItem10> item10EqualityComparer = null,
            IEqualityComparer<TItem11> item11EqualityComparer = null,
            IEqualityComparer<TItem12> item12EqualityComparer = null,
            IEqualityComparer<TItem13> item13EqualityComparer = null,
            IEqualityComparer<TItem14> item14EqualityComparer = null,
            IEqualityComparer<TItem15> item15EqualityComparer = null,
            IEqualityComparer<TItem16> item16EqualityComparer = null)
            where TTuple : ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11,
                TItem12, TItem13, TItem14, TItem15, TItem16>;
    }
}

/*
 * Presents a list of TItemClass objects as a list of TItemInterface by forwarding every member to
 * one collection built by CorePolymorphList's factory. Each constructor picks the factory overload
 * that matches what it was given: nothing, a state object, a cast-or-convert function, or both.
 * The state, the typed ClassList and the InterfaceList view all come from that same collection, so
 * a change made through one is seen through the others. The base class gets null at construction
 * and reaches items through the overrides here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using quatelor.Framework.Attributes;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// The constraint lets every stored TItemClass be handed out as TItemInterface without
    /// conversion; turning an incoming TItemInterface into a TItemClass is left to the wrapped
    /// collection.
    /// </summary>
    sealed public class CorePolymorphList<TItemClass, TItemInterface>
        : CoreListBase<TItemInterface>
        , ICorePolymorphList<TItemClass, TItemInterface>, MemberTemplates.ICoreCloneable<ICoreArrayList<TItemInterface>>
        where TItemClass : TItemInterface
    {
        #region Fields


        /// <summary>
        /// This is the only storage; it is set once in a constructor and never replaced, so every
        /// property and method below reads and writes the same items.
        /// </summary>
        private readonly CorePolymorphList.Collection<TItemClass, TItemInterface> _baseCollection;

        #endregion
        #region Properties


        public Type TypeOfItemClass => _baseCollection.TypeOfItemClass;

        public System.Reflection.TypeInfo TypeInfoOfItemClass => _baseCollection.TypeInfoOfItemClass;

        public Type TypeOfItemInterface => _baseCollection.TypeOfItemInterface;

        public System.Reflection.TypeInfo TypeInfoOfItemInterface => _baseCollection.TypeInfoOfItemInterface;


        /// <summary>
        /// Both State properties return the same object, typed generically here and non-generically
        /// for ICorePolymorphList callers.
        /// </summary>
        public ICorePolymorphListState<TItemClass> State => _baseCollection.State;
        ICorePolymorphListState ICorePolymorphList.State => _baseCollection.State;


        /// <summary>
        /// Capacity is read and written on the wrapped collection; this class keeps no capacity of
        /// its own.
        /// </summary>
        public int Capacity { get => _baseCollection.Capacity; set => _baseCollection.Capacity = value; }


        public override int Count => _baseCollection.Count;


        public override bool IsEmpty => _baseCollection.IsEmpty;


        public bool IsFull => _baseCollection.IsFull;


        /// <summary>
        /// The typed setter goes through the collection's ClassList property, while the non-generic
        /// setter below writes through the state's IList setter.
        /// </summary>
        public List<TItemClass> ClassList { get => _baseCollection.ClassList; set => _baseCollection.ClassList = value; }
        /// <summary>
        /// Assigning an IList that is not a List&lt;TItemClass&gt; fails in the state's cast with
        /// an InvalidCastException, and null passes through unchanged.
        /// </summary>
        IList ICorePolymorphList.ClassList { get => _baseCollection.ClassList; set => ((ICorePolymorphListState)_baseCollection.State).ClassList = value; }


        /// <summary>
        /// This returns the wrapped collection itself, not a copy, so items added or removed
        /// through InterfaceList show up in this list.
        /// </summary>
        public ICoreArrayList<TItemInterface> InterfaceList => _baseCollection;
        IList ICorePolymorphList.InterfaceList => _baseCollection;


        public override TItemInterface this[int index] { get => _baseCollection[index]; set => _baseCollection[index] = value; }


        #endregion
        #region Constructors


        /// <summary>
        /// The parameterless constructor, the one marked CoreIOCConstructor, asks the factory for a
        /// collection with no state and no converter.
        /// </summary>
        [CoreIOCConstructor]
        public CorePolymorphList()
            : base(null)
            => _baseCollection = CorePolymorphList.GetCollectionFactory<TItemClass, TItemInterface>().CreateCollection();
        /// <summary>
        /// This overload reuses an existing state, so it sees any ClassList that state already
        /// holds.
        /// </summary>
        public CorePolymorphList(ICorePolymorphListState<TItemClass> state)
            : base(null)
            => _baseCollection = CorePolymorphList.GetCollectionFactory<TItemClass, TItemInterface>().CreateCollection(state);
        /// <summary>
        /// castOrConvert is passed to the collection, which uses it to turn incoming TItemInterface
        /// values into TItemClass.
        /// </summary>
        public CorePolymorphList(Func<TItemInterface, TItemClass> castOrConvert)
            : base(null)
            => _baseCollection = CorePolymorphList.GetCollectionFactory<TItemClass, TItemInterface>().CreateCollection(castOrConvert);
        public CorePolymorphList(ICorePolymorphListState<TItemClass> state, Func<TItemInterface, TItemClass> castOrConvert)
            : base(null)
            => _baseCollection = CorePolymorphList.GetCollectionFactory<TItemClass, TItemInterface>().CreateCollection(state, castOrConvert);


        #endregion
        #region Methods


        /// <summary>
        /// The clone comes from the wrapped collection and is typed as ICoreArrayList, so it is not
        /// a CorePolymorphList wrapper.
        /// </summary>
        ICoreArrayList<TItemInterface> MemberTemplates.ICoreCloneable<ICoreArrayList<TItemInterface>>.Clone() => _baseCollection.Clone();


        public override IEnumerator<TItemInterface> GetEnumerator() => _baseCollection.GetEnumerator();


        /// <summary>
        /// The base class calls this to build its read-only view, and the view is taken from the
        /// wrapped collection.
        /// </summary>
        protected override ICoreReadOnlyList<TItemInterface> CreateReadOnlyList() => _baseCollection.AsReadOnly();


        /// <summary>
        /// Each CopyTo overload forwards its arguments unchanged, so range and array-size checks
        /// are those of the wrapped collection.
        /// </summary>
        public override void CopyTo(int index, TItemInterface[] array, int arrayIndex, int count) => _baseCollection.CopyTo(index, array, arrayIndex, count);
        public override void CopyTo(int index, Array array, int arrayIndex, int count) => _baseCollection.CopyTo(index, array, arrayIndex, count);
        public override void CopyTo(TItemInterface[] array, int arrayIndex) => _baseCollection.CopyTo(array, arrayIndex);
        public override void CopyTo(TItemInterface[] array) => _baseCollection.CopyTo(array);
        public override void CopyTo(Array array, int arrayIndex) => _baseCollection.CopyTo(array, arrayIndex);
        public override void CopyTo(Array array) => _baseCollection.CopyTo(array);


        /// <summary>
        /// GetRange returns the collection's own result, which is not wrapped in a
        /// CorePolymorphList.
        /// </summary>
        public override ICoreArrayList<TItemInterface> GetRange(int index, int count) => _baseCollection.GetRange(index, count);


        public override bool Contains(TItemInterface item) => _baseCollection.Contains(item);
        public override int IndexOf(TItemInterface item) => _baseCollection.IndexOf(item);
        public override int IndexOf(TItemInterface item, int startIndex, int count) => _baseCollection.IndexOf(item, startIndex, count);
        public override int LastIndexOf(TItemInterface item) => _baseCollection.LastIndexOf(item);
        public override int LastIndexOf(TItemInterface item, int startIndex, int count) => _baseCollection.LastIndexOf(item, startIndex, count);


        /// <summary>
        /// Clearing removes items from the shared storage, so ClassList and InterfaceList both
        /// become empty.
        /// </summary>
        public override void Clear() => _baseCollection.Clear();


        /// <summary>
        /// Trim is public here but is not an override of the base class, and it only forwards to
        /// the wrapped collection.
        /// </summary>
        public void Trim() => _baseCollection.Trim();
        public void Trim(int minimumCapacity) => _baseCollection.Trim(minimumCapacity);


        /// <summary>
        /// Add returns whatever int the wrapped collection reports for the added item.
        /// </summary>
        public override int Add(TItemInterface item) => _baseCollection.Add(item);
        public override void AddRange(IEnumerable<TItemInterface> items) => _baseCollection.AddRange(items);
        public override void Insert(int index, TItemInterface item) => _baseCollection.Insert(index, item);
        public override void InsertRange(int index, IEnumerable<TItemInterface> items) => _baseCollection.InsertRange(index, items);
        public override void Move(int oldIndex, int newIndex) => _baseCollection.Move(oldIndex, newIndex);
        public override void MoveRange(int oldIndex, int newIndex, int count) => _baseCollection.MoveRange(oldIndex, newIndex, count);


        /// <summary>
        /// The removal methods return the collection's own counts and flags; predicates are called
        /// on the items as TItemInterface.
        /// </summary>
        public override bool Remove(TItemInterface item) => _baseCollection.Remove(item);
        public override void RemoveAt(int index) => _baseCollection.RemoveAt(index);
        public override void RemoveRange(int index, int count) => _baseCollection.RemoveRange(index, count);
        public override int RemoveAll(Predicate<TItemInterface> predicate) => _baseCollection.RemoveAll(predicate);
        public override bool RemoveFirst(Predicate<TItemInterface> predicate) => _baseCollection.RemoveFirst(predicate);
        public override bool RemoveLast(Predicate<TItemInterface> predicate) => _baseCollection.RemoveLast(predicate);
        public override int RemoveRange(IEnumerable<TItemInterface> items) => _baseCollection.RemoveRange(items);


        /// <summary>
        /// Each ForEach overload returns the collection's int result, and the out flag cancelled is
        /// set by the collection when breakCondition stops the loop.
        /// </summary>
        public override int ForEach(Action<TItemInterface> itemCallback) => _baseCollection.ForEach(itemCallback);
        public override int ForEach(Action<TItemInterface> itemCallback, Func<TItemInterface, bool> skipItem) => _baseCollection.ForEach(itemCallback, skipItem);
        public override int ForEach(Action<TItemInterface> itemCallback, Func<TItemInterface, bool> skipItem, Func<bool> breakCondition, out bool cancelled) => _baseCollection.ForEach(itemCallback, skipItem, breakCondition, out cancelled);
        public override int ForEach(Action<TItemInterface> itemCallback, Func<bool> breakCondition, out bool cancelled) => _baseCollection.ForEach(itemCallback, breakCondition, out cancelled);
        public override int ForEach(Func<TItemInterface, bool> itemCallback, Func<bool> breakCondition, out bool cancelled) => _baseCollection.ForEach(itemCallback, breakCondition, out cancelled);
        public override int ForEach(Func<TItemInterface, bool> itemCallback) => _baseCollection.ForEach(itemCallback);


        /// <summary>
        /// The Sort overloads are not base-class overrides; they sort the shared storage, so
        /// ClassList order changes as well.
        /// </summary>
        public void Sort() => _baseCollection.Sort();
        public void Sort(IComparer<TItemInterface> comparer) => _baseCollection.Sort(comparer);
        public void Sort(Comparison<TItemInterface> comparison) => _baseCollection.Sort(comparison);
        public void Sort(int startIndex, int count) => _baseCollection.Sort(startIndex, count);
        public void Sort(int startIndex, int count, IComparer<TItemInterface> comparer) => _baseCollection.Sort(startIndex, count, comparer);
        public void Sort(int startIndex, int count, Comparison<TItemInterface> comparison) => _baseCollection.Sort(startIndex, count, comparison);


        #endregion
    }
}

/*
 * Each test resolves its services from the shared, already started TestFramework.Factory, builds a
 * collection, observer or converter, changes it step by step and then asserts the resulting order
 * or value. Collections are checked for sorting, first-match lookups and priority or last-in
 * order. Observers are checked for change reports, splitting, merging and weakly held handlers.
 * Converter chains are checked in both directions, along with multi-value converters.
 */
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Models;
using quatelor.Framework.ValueConverters;
using Xunit;

namespace quatelor.Framework.Tests;

/// <summary>
/// Collections, collection observers, value converters, each resolved from the
/// started framework.
/// </summary>
public class CollectionsTests
{
    /// <summary>
    /// As a record it compares by value, so the expected array built from fresh instances can equal
    /// the sorter's items.
    /// </summary>
    public sealed record Person(string Last, int Age);

    [Fact]
    public void CollectionFactoryHelperSortSpecificationAndTupleComparer()
    {
        var factory = TestFramework.Factory;

        var collections = factory.GetInstanceOf<ICoreCollectionFactory>();
        var list = collections.CreateArrayList<int>();
        list.AddRange(new[] { 3, 1, 2 });
        factory.GetInstanceOf<ICoreCollectionHelper>().Sort(list);
        Assert.Equal(new[] { 1, 2, 3 }, list);
        // The list is now 1,2,3,1; IndexOf and Remove both act on the first 1, leaving 2,3,1.
        list.Add(1);
        Assert.Equal(0, list.IndexOf(1));
        Assert.True(list.Remove(1));
        Assert.Equal(new[] { 2, 3, 1 }, list);
        var objects = new CoreArrayList();
        // With "a" stored twice, IndexOf gives the first position, 0.
        objects.AddRange(new object[] { "a", "b", "a" });
        Assert.Equal(0, objects.IndexOf("a"));

        var nullables = collections.CreateObservableCollection<int?>();
        nullables.AddRange(new int?[] { null, 1 });
        Assert.Equal(new int?[] { null, 1 }, nullables);
        var strings = collections.CreateObservableCollection<string>();
        strings.Add("a");
        // The int 1 can never match a string item, so Contains is false and IndexOf is -1.
        Assert.False(strings.AsReadOnly().Cast<object>().Contains(1));
        Assert.Equal(-1, strings.AsReadOnly().Cast<object>().IndexOf(1));

        var queue = collections.CreatePrioritizedQueue<int, string>(new[] { 0, 1, 2 });
        queue.Enqueue(0, "low");
        queue.Enqueue(2, "high");
        queue.Enqueue(2, "second high");
        // Priority 2 is read before 0, and within priority 2 the older item comes first. Array
        // elements are evaluated left to right, so the three Dequeue calls run in order.
        Assert.Equal(new[] { "high", "second high", "low" }, new[] { queue.Dequeue(), queue.Dequeue(), queue.Dequeue() });

        var specification = factory.GetInstanceOf<ICoreCollectionSortSpecifictaionFactory>()
            .CreateSortSpecificationOf<Person>(x => x.OrderBy(p => p.Last).ThenByDescending(p => p.Age));
        var sorter = factory.GetInstanceOf<ICoreCollectionObserverFactory>().CreateCollectionSorter(specification);
        sorter.ItemsSource = new[] { new Person("B", 1), new Person("A", 1), new Person("A", 2) };
        Assert.Equal(new[] { new Person("A", 2), new Person("A", 1), new Person("B", 1) }, sorter);

        var comparer = factory.GetInstanceOf<ICoreTupleComparerFactory>()
            .CreateEqualityComparer<CoreTuple<int, string>, int, string>(item2EqualityComparer: StringComparer.OrdinalIgnoreCase);
        Assert.True(comparer.Equals(new CoreTuple<int, string>(1, "a"), new CoreTuple<int, string>(1, "A")));
        Assert.False(comparer.Equals(new CoreTuple<int, string>(1, "a"), new CoreTuple<int, string>(2, "a")));
    }

    [Fact]
    public void ObserverIsToldOfAddAndRemove_SplitterAndMergerFollow()
    {
        var observers = TestFramework.Factory.GetInstanceOf<ICoreCollectionObserverFactory>();
        var source = new ObservableCollection<int> { 1 };

        var observer = observers.CreateCollectionObserver<int>();
        var changes = new List<string>();
        observer.CollectionChanged += (_, e) => changes.Add($"+{string.Join(",", e.AddedItems)} -{string.Join(",", e.RemovedItems)}");
        // Assigning the source reports its existing item 1 as an add, before the later add of 2
        // and removal of 1.
        observer.ItemsSource = source;
        source.Add(2);
        source.Remove(1);
        Assert.Equal(new[] { "+1 -", "+2 -", "+ -1" }, changes);
        Assert.Equal(new[] { 2 }, observer);
        var nullableObserver = observers.CreateCollectionObserver<int?>();
        nullableObserver.ItemsSource = new int?[] { null, 1 };
        // Sorting makes the check independent of the observer's order; with the default comparer,
        // null sorts before 1.
        Assert.Equal(new int?[] { null, 1 }, nullableObserver.OrderBy(x => x));

        // The key is evenness, so the branch keyed true holds 2 and 4.
        var splitter = observers.CreateCollectionSplitter<int, bool>(x => x % 2 == 0);
        splitter.ItemsSource = new[] { 1, 2, 3, 4 };
        Assert.True(splitter.BranchAccessor.TryGetBranchByKey(true, out var even));
        Assert.Equal(new[] { 2, 4 }, even.Items.OrderBy(x => x));

        var merger = observers.CreateCollectionMerger<int>();
        merger.ItemsSources.Add(new[] { 1, 2 });
        merger.ItemsSources.Add(source);
        source.Add(5);
        // source now holds 2 and 5 after the earlier removal; merged with 1,2 this gives 1,2,2,5,
        // sorted so that source order does not matter.
        Assert.Equal(new[] { 1, 2, 2, 5 }, merger.OrderBy(x => x));

        // A child observer asked for weak events holds its handlers weakly, whatever its parent uses.
        var objects = observers.CreateCollectionObserver<object>();
        using var weakChild = objects.CreateObserver<string>(useWeakEvents: eCoreTriState.True);
        var heard = new List<string>();
        // The listener is referenced only by the handler, so after collection nothing should
        // remain to record the "a" added below.
        ListenWithADroppedListener(weakChild.Instance, heard);
        GC.Collect();
        GC.WaitForPendingFinalizers();
        objects.ItemsSource = new object[] { "a" };
        Assert.Empty(heard);
    }

    /// <summary>
    /// NoInlining keeps the Listener out of the test method's frame, so no local reference keeps it
    /// alive through GC.Collect.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void ListenWithADroppedListener(ICoreCollectionObserverOutput<string> output, List<string> heard)
        => output.CollectionChanged += new Listener(heard).Hear;

    private sealed record Listener(List<string> Heard)
    {
        public void Hear(object? sender, CoreNotifyCollectionChangedEventArgs<string> e) => Heard.AddRange(e.AddedItems);
    }

    [Fact]
    public void ConverterChainsAndMultiValueConverters()
    {
        var factory = TestFramework.Factory;
        var converters = factory.GetInstanceOf<ICoreValueConverterFactory>();

        var chain = converters.CreateChain<int>()
            .Convert<int, ICoreInt32AddConverter>(c => c.Addend = 2)
            .Convert<double, ICoreInt32ToDoubleConverter>()
            .Create();
        Assert.Equal(5.0, chain.Convert(3));
        Assert.Equal(3, chain.ConvertBack(5.0));

        // "4" parses to 4, then runs through chain to 6.0; the way back gives 6.0 to 4 to "4".
        var untyped = converters.CreateChain(converters.TwoWay<string, int>(int.Parse, x => x.ToString()), chain);
        Assert.Equal(6.0, untyped.ConvertObject("4"));
        Assert.Equal("4", untyped.ConvertObjectBack(6.0));

        // Only a forward conversion is given, so ConvertBack throws.
        var oneWay = converters.ConvertOnly<int, int>(x => x * 10);
        Assert.False(oneWay.CanConvertBack);
        Assert.Throws<quatelor.Framework.Exceptions.CoreValueConverterCannotConvertBackException>(() => oneWay.ConvertBack(10));

        Assert.Equal(6, factory.CreateInstanceOf<ICoreInt32SumConverter>().Convert(new[] { 1, 2, 3 }));
        var concat = converters.MultiValueConverter.ConvertOnly<string, string>(x => string.Join("-", x));
        Assert.Equal("a-b", concat.Convert(new[] { "a", "b" }));
    }

    [Fact]
    public void QueuesStacksAndHeapsKeepTheirOrder()
    {
        var collections = TestFramework.Factory.GetInstanceOf<ICoreCollectionFactory>();

        // Three items are enqueued into a capacity of 2. After dequeuing 1, adding 4 and removing
        // 3, the queue holds 2,4. Peek asked for 3 items returns the 2 it copied.
        var queue = collections.CreateQueue<int>(initialCapacity: 2);
        queue.Enqueue(new[] { 1, 2, 3 });
        Assert.Equal(1, queue.Dequeue());
        queue.Enqueue(4);
        Assert.True(queue.Remove(3));
        Assert.Equal(new[] { 2, 4 }, queue);
        var buffer = new int[3];
        Assert.Equal(2, queue.Peek(buffer, 0, 3));

        var stack = collections.CreateStack<int>();
        stack.Push(new[] { 1, 2, 3 });
        // The last pushed item comes out first, and the remaining items enumerate newest first:
        // 2,1.
        Assert.Equal(3, stack.Pop());
        Assert.Equal(new[] { 2, 1 }, stack);
        Assert.Throws<quatelor.Framework.Exceptions.CoreCollectionIsEmptyException>(() => collections.CreateStack<int>().Pop());

        var heap = collections.CreateBinaryHeap<int>();
        heap.AddRange(new[] { 5, 1, 4, 2, 3 });
        // Pops come smallest first; with 4 removed they give 1,2,3,5.
        Assert.True(heap.Remove(4));
        Assert.Equal(new[] { 1, 2, 3, 5 }, new[] { heap.Pop(), heap.Pop(), heap.Pop(), heap.Pop() });

        var stacks = collections.CreatePrioritizedStack<int, string>(new[] { 0, 1 });
        stacks.Push(0, "a");
        stacks.Push(0, "b");
        stacks.Push(1, "c");
        // Priority 1 is read before 0, and within priority 0 the newer "b" precedes "a".
        Assert.Equal(new[] { "c", "b", "a" }, stacks);
        var copied = new string[2];
        // The copy starts at index 1 of that order, skipping "c".
        stacks.CopyTo(1, copied, 0, 2);
        Assert.Equal(new[] { "b", "a" }, copied);

        var multiQueue = collections.CreateMultiPointerQueue<int>();
        // The output is created before any items are added, yet it still sees all of them; CopyTo
        // from index 1 gives 2,3.
        var output = multiQueue.CreateOutput();
        multiQueue.Enqueue(new[] { 1, 2, 3 });
        var outputCopy = new int[2];
        output.CopyTo(1, outputCopy, 0, 2);
        Assert.Equal(new[] { 2, 3 }, outputCopy);
    }
}

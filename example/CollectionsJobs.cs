/*
 * Runs three demonstrations against services from the given container and prints one console line
 * for each. The first is a two-key sorter over an array of records plus a prioritized queue. The
 * second is an observer that reports the added and removed items of an observable collection. The
 * third is a converter chain and a sum converter. Every service is resolved from the factory
 * passed to Run, so the registrations made at startup decide which implementations run.
 */
using System.Collections.ObjectModel;
using quatelor.Framework.Components;
using quatelor.Framework.ValueConverters;

namespace quatelor.Framework.Example;

/// <summary>
/// Collections, collection observers, value converters.
/// </summary>
internal static class CollectionsJobs
{
    private sealed record Person(string Last, int Age);

    public static void Run(ICoreIOCFactory factory)
    {
        // A list sorted by two keys through a sort specification and a sorter.
        var specification = factory.GetInstanceOf<ICoreCollectionSortSpecifictaionFactory>()
            .CreateSortSpecificationOf<Person>(x => x.OrderBy(p => p.Last).ThenByDescending(p => p.Age));
        var observers = factory.GetInstanceOf<ICoreCollectionObserverFactory>();
        var sorter = observers.CreateCollectionSorter(specification);
        // The two Smith records share a Last value and differ only in Age, so the descending
        // second key of the specification is what orders them.
        sorter.ItemsSource = new[] { new Person("Smith", 30), new Person("Jones", 25), new Person("Smith", 41) };
        // The array gives the priorities the queue is created with. The items are enqueued under 0
        // and then 1, so the printed Dequeue result shows which priority the queue hands out
        // first.
        var queue = factory.GetInstanceOf<ICoreCollectionFactory>().CreatePrioritizedQueue<int, string>(new[] { 0, 1 });
        queue.Enqueue(0, "later");
        queue.Enqueue(1, "first");
        Console.WriteLine($"Job 5 collections: {string.Join(", ", sorter.Select(p => $"{p.Last} {p.Age}"))}; queue gives {queue.Dequeue()}");

        // An observer told of an add and a remove.
        var source = new ObservableCollection<string> { "a" };
        var observer = observers.CreateCollectionObserver<string>();
        var changes = new List<string>();
        observer.CollectionChanged += (_, e) => changes.Add($"+[{string.Join(",", e.AddedItems)}] -[{string.Join(",", e.RemovedItems)}]");
        // The handler is attached before ItemsSource is set, and the source is changed only
        // afterwards, so the Add and Remove below can reach the handler and be recorded in
        // changes.
        observer.ItemsSource = source;
        source.Add("b");
        source.Remove("a");
        Console.WriteLine($"Job 6 observers: {string.Join(" ", changes)}; now holds {string.Join(",", observer)}");

        // A converter chain and a multi-value converter.
        var converters = factory.GetInstanceOf<ICoreValueConverterFactory>();
        // Each Convert step names the converter interface to resolve and the value type it
        // produces, and the lambda sets the add converter's Addend. The printed line also calls
        // ConvertBack(5.0) on the whole chain.
        var chain = converters.CreateChain<int>()
            .Convert<int, ICoreInt32AddConverter>(c => c.Addend = 2)
            .Convert<double, ICoreInt32ToDoubleConverter>()
            .Create();
        var sum = factory.CreateInstanceOf<ICoreInt32SumConverter>();
        Console.WriteLine($"Job 7 converters: 3 + 2 as double = {chain.Convert(3)}, back = {chain.ConvertBack(5.0)}; sum of 1,2,3 = {sum.Convert(new[] { 1, 2, 3 })}");
    }
}

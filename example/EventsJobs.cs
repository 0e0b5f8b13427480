/*
 * Runs four demonstrations and prints a line for each. The first is a relay command with an int
 * parameter whose CanExecute rejects values that are not positive. The second is an event whose
 * handler is interrupted while an interrupt registration is live and is then removed. The third is
 * an observer plus a property value observer bound to an INotifyPropertyChanged model. The fourth
 * is logging through one product to file, console and trace targets. The nested Reading, Meter and
 * Person classes are the event arguments, handler target and observed model. The log file lives in
 * the temporary folder and is read back after flushing.
 */
using System;
using System.ComponentModel;
using System.IO;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Models;

/// <summary>
/// Commands, events with interrupts, observers and logging.
/// </summary>
internal static class EventsJobs
{
    public static void Run(ICoreIOCFactory factory)
    {
        // A stateless command with a typed parameter.
        int total = 0;
        // Execute adds each value to the local total, and both 5 and 7 pass the value > 0
        // predicate, so 5 + 7 = 12 is the total when both calls run. NoDispatcher is set in the
        // options.
        ICoreStatelessCommand add = factory.GetInstanceOf<ICoreCommandFactory>().RelayCommand
            .WithParameter<int>()
            .Execute(value => total += value)
            .CanExecute(value => value > 0)
            .WithOptions(CoreCommandOptions.Default.NoDispatcher())
            .Create();
        add.Execute(5);
        add.Execute(7);
        Console.WriteLine($"Job 8 commands: CanExecute(3)={add.CanExecute(3)}, CanExecute(-3)={add.CanExecute(-3)}, total={total}");

        // A weak event, a handler interrupted for negative values, then unsubscribed.
        ICoreEvent<Reading> changed = factory.GetInstanceOf<ICoreEventFactory>().CreateEvent<Reading>();
        Meter meter = new();
        // The handler is a method of meter, and the same method group is later passed to
        // RemoveHandler to match this subscription.
        changed.AddHandler(meter.OnReading);
        // The interrupt predicate is true for negative values. The using block disposes the
        // registration, so it covers only the two Invoke calls inside.
        using (factory.GetInstanceOf<ICoreEventHandlerInterruptRegistry>().EventSpecific
            .RegisterInterrupt<Reading>((invocator, target, sender, e, count) => e.Value < 0))
        {
            changed.Invoke(meter, new Reading(4));
            changed.Invoke(meter, new Reading(-1));
        }
        changed.RemoveHandler(meter.OnReading);
        // Raised after RemoveHandler, so meter.OnReading is no longer subscribed when 9 is sent.
        // HasHandlers is printed to show what the event holds afterwards.
        changed.Invoke(meter, new Reading(9));
        Console.WriteLine($"Job 9 events: received {meter.Sum} from 4, -1 (interrupted), 9 (after unsubscribe); has handlers={changed.HasHandlers}");

        // An observer and a property value observer.
        int observed = 0;
        IObserver<int> observer = factory.GetInstanceOf<ICoreObserverFactory>().CreateObserver<int>(value => observed += value);
        observer.OnNext(2);
        observer.OnNext(3);
        Person person = new();
        ICorePropertyValueObserver<string> name = factory.GetInstanceOf<ICorePropertyObserverFactory>().CreatePropertyValueObserver<string>();
        // SetSource runs before Name is assigned, so the PropertyChanged raised by the assignment
        // comes from a source the observer already watches. nameof keeps the name equal to the one
        // Person raises.
        name.SetSource(person, nameof(Person.Name));
        person.Name = "Ada";
        Console.WriteLine($"Job 10 observers: observed={observed}, name={name.Value}");

        // One product, a level filter, console, trace and text file targets.
        ICoreLoggingContext logging = factory.GetInstanceOf<ICoreLoggingContext>();
        ICoreLockFactory lockFactory = factory.GetInstanceOf<ICoreLockFactory>();
        string path = Path.Combine(Path.GetTempPath(), "quatelor-example.log");
        using CoreLoggingTextFileTarget file = new(path, lockFactory, factory.GetInstanceOf<ICoreLoggingEntryFloatingTextFormatter>(), factory.GetInstanceOf<ICoreSystemTimeProvider>());
        using CoreLoggingConsoleLogTarget console = new(lockFactory, factory.GetInstanceOf<ICoreLoggingEntryFixedTextFormatter>());
        using CoreLoggingTraceLogTarget trace = new(lockFactory, factory.GetInstanceOf<ICoreLoggingEntryFixedTextFormatter>());
        // The minimum is Information, so the Debug event registered below lies beneath it. The
        // output checks whether that event's text reached the file.
        factory.GetInstanceOf<ICoreEditableLoggingLevelFilter>().SetMinLevel(eCoreLoggingLevel.Information);
        ICoreLoggingProduct product = logging.RegisterProduct("Example");
        // Flush runs inside the block, while all three targets are still attached. The attachment
        // tokens are disposed in reverse order when the block ends.
        using (logging.Attach(file))
        using (logging.Attach(console))
        using (logging.Attach(trace))
        {
            product.RegisterEvent("Started", eCoreLoggingLevel.Information).Log("started");
            product.RegisterEvent("Detail", eCoreLoggingLevel.Debug).Log("filtered out");
            logging.Flush();
        }
        // Read after the attachments end but while the file target from the using declaration is
        // still undisposed, since that target lives until Run returns.
        string text = File.ReadAllText(path);
        Console.WriteLine($"Job 20 logging: {path} has 'started'={text.Contains("started")}, debug entry={text.Contains("filtered out")}");
    }

    private sealed class Reading(int value) : EventArgs
    {
        public int Value { get; } = value;
    }

    private sealed class Meter
    {
        public int Sum { get; private set; }

        public void OnReading(object? sender, Reading e) => Sum += e.Value;
    }

    private sealed class Person : INotifyPropertyChanged
    {
        private string? _name;

        public event PropertyChangedEventHandler? PropertyChanged;

        public string? Name
        {
            get => _name;
            set
            {
                _name = value;
                // Raised after the field is written, so a handler reading Name sees the new value.
                // It fires on every set, including one with an unchanged value.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name)));
            }
        }
    }
}

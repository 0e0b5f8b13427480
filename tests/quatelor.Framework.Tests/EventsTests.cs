/*
 * Exercises the framework's commands, events, interrupts, observers and logging targets, resolving
 * each service from TestFramework.Factory. The nested Reading, Meter and Person types are
 * fixtures. Meter records each sender and value it receives. Person raises PropertyChanged either
 * with one property name or with null. The static _staticCalls counter persists between runs, so
 * the test that uses it resets it just before invoking. The logging tests attach a target, write,
 * flush and dispose it before reading what it produced.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using quatelor.Framework.Components;
using quatelor.Framework.Delegates;
using quatelor.Framework.Enums;
using quatelor.Framework.Models;
using Xunit;

namespace quatelor.Framework.Tests;

public class EventsTests
{
	public sealed class Reading(int value) : EventArgs
	{
		public int Value { get; } = value;
	}

	public sealed class Meter
	{
		/// <summary>
		/// Keeps every delivery in arrival order, so duplicate bindings show up as repeated entries
		/// and a custom sender can be counted.
		/// </summary>
		public List<(object Sender, int Value)> Received { get; } = [];

		public void OnReading(object? sender, Reading e) => Received.Add((sender!, e.Value));
	}

	public sealed class Person : INotifyPropertyChanged
	{
		private string? _name;

		public event PropertyChangedEventHandler? PropertyChanged;

		public string? Name
		{
			get => _name;
			set
			{
				_name = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name)));
			}
		}

		/// <summary>
		/// Writes the field directly instead of using the setter, so only the notification with a
		/// null property name is raised and the observer has nothing else to react to.
		/// </summary>
		public void ChangeAll(string? name)
		{
			_name = name;
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
		}
	}

	/// <summary>
	/// Static so that a static handler has something to count; the test that uses it sets it to
	/// zero after binding and before invoking.
	/// </summary>
	private static int _staticCalls;

	private static void OnStaticReading(object? sender, Reading e) => _staticCalls += e.Value;

	[Fact]
	public void CommandsExecuteWhatCanExecuteAllows()
	{
		var commands = TestFramework.Factory.GetInstanceOf<ICoreCommandFactory>();
		var total = 0;
		// The predicate allows 2 and 3, so executing both takes total to 5; -2 is only checked,
		// never executed.
		var add = commands.RelayCommand.WithParameter<int>()
			.Execute(value => total += value)
			.CanExecute(value => value > 0)
			.WithOptions(CoreCommandOptions.Default.NoDispatcher())
			.Create();

		Assert.True(add.CanExecute(2));
		Assert.False(add.CanExecute(-2));
		add.Execute(2);
		add.Execute(3);
		Assert.Equal(5, total);

		// A synchronous Execute of an async command returns only after the callback has finished.
		var slow = commands.RelayCommand.WithParameter<int>()
			.ExecuteAsync(async value => { await Task.Delay(50); total += value; })
			.WithOptions(CoreCommandOptions.Default.NoDispatcher())
			.Create();
		slow.Execute(4);
		// 5 from the first command plus 4 gives 9, which holds only because Execute returned after
		// the delayed callback.
		Assert.Equal(9, total);

		var enabled = false;
		var runs = 0;
		var run = commands.RelayCommand.Execute(() => runs++).CanExecute(() => enabled)
			.WithOptions(CoreCommandOptions.Default.NoDispatcher().UseStrongEvents())
			.Create();
		run.Validate();
		Assert.False(run.CanExecute);
		enabled = true;
		// Validate read the predicate while enabled was false. After the flag changes, Invalidate
		// requests a new check and AwaitValidation waits for it, so CanExecute is read only once
		// the new result is in.
		run.Invalidate();
		run.AwaitValidation();
		Assert.True(run.CanExecute);
		run.Execute();
		Assert.Equal(1, runs);

		var later = commands.RelayCommand.ExecuteAsync(async () => { await Task.Delay(50); runs++; })
			.WithOptions(CoreCommandOptions.Default.NoDispatcher())
			.Create();
		later.Validate();
		later.Execute();
		// runs goes from 1 to 2, so this Execute also waited for its delayed callback.
		Assert.Equal(2, runs);

#pragma warning disable CS0618 // the factory's own overload, kept though marked obsolete
		// The can-execute callback returns false together with the object "closed", so once
		// validation finishes the command stays disabled.
		var closed = commands.CreateRelayCommand(() => Task.CompletedTask, _ => Task.FromResult<(bool, object)>((false, "closed")), useWeakEvents: false);
#pragma warning restore CS0618
		closed.Validate();
		closed.AwaitValidation();
		Assert.False(closed.CanExecute);
	}

	[Fact]
	public void EventsInvokeSubscribersUntilInterruptedOrRemoved()
	{
		var events = TestFramework.Factory.GetInstanceOf<ICoreEventFactory>();
		var interrupts = TestFramework.Factory.GetInstanceOf<ICoreEventHandlerInterruptRegistry>();
		var changed = events.CreateEvent<Reading>(CoreEventOptions.Default.Strong());
		var meter = new Meter();

		changed.AddHandler(meter.OnReading);
		// The interrupt applies to Meter targets and returns true for negative values. Reading 1
		// is delivered and -1 is stopped. -2 arrives after the registration is disposed, and 3
		// finds no handler, which leaves [1, -2].
		using (interrupts.RegisterInterrupt<Meter, Reading>((invocator, target, sender, e, count) => e.Value < 0))
		{
			changed.Invoke(this, new Reading(1));
			changed.Invoke(this, new Reading(-1));
		}
		changed.Invoke(this, new Reading(-2));
		changed.RemoveHandler(meter.OnReading);
		changed.Invoke(this, new Reading(3));

		Assert.Equal([1, -2], meter.Received.Select(x => x.Value));
		Assert.False(changed.HasHandlers);

		// One cached invocator handed out twice runs each interrupt once, and keeps it while any
		// holder is left.
		var registry = new CoreEventHandlerInterruptRegistry(TestFramework.Factory.GetInstanceOf<ICoreOwnerTokenFactory>(), TestFramework.Factory.GetInstanceOf<ICoreLockFactory>());
		var calls = 0;
		// ++calls < 0 is false on every call, so this interrupt never stops delivery and only
		// counts how often it runs.
		using var interrupt = registry.RegisterInterrupt((invocator, target, sender, e, count) => ++calls < 0);
		var first = registry.GetInvocator();
		using var second = registry.GetInvocator();
		second.Instance.InvokeInterrupt(null!, meter, this, new Reading(1), 0);
		Assert.Equal(1, calls);
		// Disposing the first holder leaves second alive, so the next call still runs the
		// interrupt and calls reaches 2.
		first.Dispose();
		second.Instance.InvokeInterrupt(null!, meter, this, new Reading(1), 0);
		Assert.Equal(2, calls);
	}

	[Fact]
	public void BindingsCountDuplicatesKeepCustomSendersAndCallStaticHandlers()
	{
		var events = TestFramework.Factory.GetInstanceOf<ICoreEventFactory>();
		var changed = events.CreateEvent<Reading>(CoreEventOptions.Default.Strong());
		var meter = new Meter();
		var lost = 0;
		changed.LostHandler += (_, _) => lost++;

		// Two identical bindings plus one with sender "custom" give meter three deliveries per
		// Invoke. Only the custom binding reports "custom" in place of this.
		changed.AddHandler(meter.OnReading);
		changed.AddHandler(meter.OnReading);
		changed.AddHandler(meter.OnReading, "custom");
		changed.AddHandler(OnStaticReading);
		_staticCalls = 0;
		changed.Invoke(this, new Reading(1));
		Assert.Equal(3, meter.Received.Count);
		Assert.Equal(1, meter.Received.Count(x => Equals(x.Sender, "custom")));
		Assert.Equal(1, _staticCalls);

		// One plain removal drops one of the two identical bindings, and the custom binding is
		// removed by naming its sender, so a single delivery remains.
		changed.RemoveHandler(meter.OnReading);
		changed.RemoveHandler(meter.OnReading, "custom");
		meter.Received.Clear();
		changed.Invoke(this, new Reading(1));
		Assert.Single(meter.Received);

		changed.RemoveHandler(meter.OnReading);
		changed.RemoveHandler(OnStaticReading);
		Assert.False(changed.HasHandlers);
		// Four removals led to one LostHandler call, so it is not raised once per removed binding.
		Assert.Equal(1, lost);
	}

	[Fact]
	public void WeakBindingsLetTheSubscriberGo()
	{
		// No options are passed here, unlike the Strong() events elsewhere, and the test expects
		// the binding not to keep its target alive.
		var changed = TestFramework.Factory.GetInstanceOf<ICoreEventFactory>().CreateEvent<Reading>();
		// Subscribe is marked NoInlining so its Meter local lives only in that frame; once it
		// returns, nothing in this method refers to the Meter.
		var reference = Subscribe(changed);

		GC.Collect();
		GC.WaitForPendingFinalizers();
		// HasHandlers is read after this Invoke, and by then the collected target's binding no
		// longer counts.
		changed.Invoke(this, new Reading(1));

		Assert.False(reference.IsAlive);
		Assert.False(changed.HasHandlers);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private static WeakReference Subscribe(ICoreEvent<Reading> changed)
	{
		var meter = new Meter();
		changed.AddHandler(meter.OnReading);
		Assert.True(changed.HasHandlers);
		return new WeakReference(meter);
	}

	[Fact]
	public async Task AsyncEventsAwaitEachHandler()
	{
		var changed = TestFramework.Factory.GetInstanceOf<ICoreEventFactory>().CreateAsyncEvent<Reading>(CoreEventOptions.Default.Strong());
		var order = new List<int>();
		procAsyncEventHandler<Reading> handler = async (sender, e, cancellationToken) =>
		{
			// Task.Yield makes each handler complete asynchronously, so [1, 2] holds only if
			// InvokeAsync waits for the handler before completing.
			await Task.Yield();
			order.Add(e.Value);
		};
		changed.AddHandler(handler);

		await changed.InvokeAsync(this, new Reading(1));
		await changed.InvokeAsync(this, new Reading(2));

		Assert.Equal([1, 2], order);
	}

	[Fact]
	public void ObserversRelayValuesAndPropertyChanges()
	{
		var observed = new List<int>();
		var observer = TestFramework.Factory.GetInstanceOf<ICoreObserverFactory>()
			.CreateObserver<int>(observed.Add, onCompleted: () => observed.Add(-1));
		observer.OnNext(1);
		observer.OnCompleted();
		Assert.Equal([1, -1], observed);

		var person = new Person { Name = "Ada" };
		var name = TestFramework.Factory.GetInstanceOf<ICorePropertyObserverFactory>().CreatePropertyValueObserver<string>();
		var changes = new List<string?>();
		// The handler is attached before SetSource, so the starting value "Ada" is reported as
		// well as the later "Grace".
		name.ValueChanged += (_, e) => changes.Add(e.NewValue);
		name.SetSource(person, nameof(Person.Name));
		person.Name = "Grace";

		Assert.Equal("Grace", name.Value);
		Assert.Equal(["Ada", "Grace"], changes);

		// A null property name means all properties changed.
		person.ChangeAll("Alan");
		Assert.Equal("Alan", name.Value);
	}

	[Fact]
	public void LoggingWritesFilteredEntriesToATextFile()
	{
		var factory = TestFramework.Factory;
		var logging = factory.CreateInstanceOf<ICoreDedicatedLoggingContext>();
		// The "N" format writes the GUID as 32 hex digits without hyphens, giving each run its own
		// temp file name.
		var path = Path.Combine(Path.GetTempPath(), $"quatelor-events-{Guid.NewGuid():N}.log");
		var product = logging.RegisterProduct("EventsTests");
		// With this product's minimum set to Warning, the Error entry is written and the
		// Information entry "hidden" is dropped.
		factory.GetInstanceOf<ICoreEditableLoggingLevelFilter>()
			.GetProductSpecificFilter(product.ProductName, product.ProductCode)
			.SetMinLevel(eCoreLoggingLevel.Warning);

		using (var file = new CoreLoggingTextFileTarget(path, factory.GetInstanceOf<ICoreLockFactory>(),
			factory.GetInstanceOf<ICoreLoggingEntryFloatingTextFormatter>(), factory.GetInstanceOf<ICoreSystemTimeProvider>()))
		using (logging.Attach(file))
		{
			product.RegisterEvent("Failed", eCoreLoggingLevel.Error).Log("disk full", new IOException("no space"));
			product.RegisterEvent("Detail", eCoreLoggingLevel.Information).Log("hidden");
			// Flush runs before the target and its attachment are disposed; the file is read only
			// after the using block has closed it.
			logging.Flush();
		}

		var text = File.ReadAllText(path);
		File.Delete(path);
		Assert.Contains("Event=Failed", text);
		Assert.Contains("disk full", text);
		Assert.Contains("no space", text);
		Assert.DoesNotContain("hidden", text);
	}

	[Fact]
	public void TraceTargetWritesFixedFormattedEntries()
	{
		var factory = TestFramework.Factory;
		var logging = factory.CreateInstanceOf<ICoreDedicatedLoggingContext>();
		var product = logging.RegisterProduct("FixedFormat");
		var writer = new StringWriter();
		// Trace.Listeners is process-wide, so the listener is removed in finally even if logging
		// throws.
		var listener = new System.Diagnostics.TextWriterTraceListener(writer);
		System.Diagnostics.Trace.Listeners.Add(listener);
		try
		{
			using (var trace = new CoreLoggingTraceLogTarget(factory.GetInstanceOf<ICoreLockFactory>(), factory.GetInstanceOf<ICoreLoggingEntryFixedTextFormatter>()))
			using (logging.Attach(trace))
			{
				product.RegisterEvent("Saved", eCoreLoggingLevel.Information).WithProperty("file", "a.txt").Log("saved", "io");
				logging.Flush();
			}
		}
		finally
		{
			System.Diagnostics.Trace.Listeners.Remove(listener);
		}

		var text = writer.ToString();
		// The fixed formatter is expected to write the product name and the event name joined by
		// ", ", along with the message and the property value.
		Assert.Contains("FixedFormat, Saved", text);
		Assert.Contains("saved", text);
		Assert.Contains("a.txt", text);
	}
}

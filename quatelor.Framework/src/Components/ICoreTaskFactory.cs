/*
 * Declares how work is wrapped as tasks and placed on queues. Plain delegates, Task-returning and
 * ValueTask-returning delegates, and existing ICoreTask instances are each accepted through
 * parallel overload families. Create methods only build tasks and return them. Enqueue methods
 * hand them to a caller-supplied queue, either unkeyed or under a TKey. Every overload ends with
 * the same optional tail: an NCObject argument, then preProcess and postProcess actions, all
 * defaulting to null. The NCObject argument is named p1, p2 or p3 depending on the family.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using quatelor.Framework.Models;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// Every queue parameter is typed on ICoreTask, whatever the input delegate. Each enqueued item
    /// therefore reaches the queue as an ICoreTask, including those that come from Task, ValueTask
    /// or result-returning delegates.
    /// </summary>
    public interface ICoreTaskFactory
    {
		/// <summary>
		/// The synchronous factory accepts only an existing ICoreTask or a plain Action and returns
		/// ICoreTask. Delegates that return Task, ValueTask or a result are handled only by the
		/// async factories below.
		/// </summary>
		ICoreTask CreateTask(ICoreTask task, NCObject p1 = null, Action preProcess = null, Action postProcess = null);
		ICoreTask CreateTask(Action action, NCObject p1 = null, Action preProcess = null, Action postProcess = null);
		IEnumerable<ICoreTask> CreateTasks(IEnumerable<ICoreTask> tasks, NCObject p1 = null, Action preProcess = null, Action postProcess = null);
		IEnumerable<ICoreTask> CreateTasks(IEnumerable<Action> actions, NCObject p1 = null, Action preProcess = null, Action postProcess = null);
		/// <summary>
		/// Returns the untyped ICoreAsyncTask for delegates without a result. The generic overloads
		/// below return ICoreAsyncTask&lt;TResult&gt;. Under C# overload rules, a lambda whose body
		/// yields a value binds to the Func overloads in preference to Action.
		/// </summary>
		ICoreAsyncTask CreateAsyncTask(ICoreTask task, NCObject p1 = null, Action preProcess = null, Action postProcess = null);
		ICoreAsyncTask CreateAsyncTask(Action action, NCObject p1 = null, Action preProcess = null, Action postProcess = null);
		ICoreAsyncTask CreateAsyncTask(Func<Task> action, NCObject p1 = null, Action preProcess = null, Action postProcess = null);
		ICoreAsyncTask CreateAsyncTask(Func<ValueTask> action, NCObject p1 = null, Action preProcess = null, Action postProcess = null);
		ICoreAsyncTask<TResult> CreateAsyncTask<TResult>(Func<TResult> action, NCObject p1 = null, Action preProcess = null, Action postProcess = null);
		ICoreAsyncTask<TResult> CreateAsyncTask<TResult>(Func<Task<TResult>> action, NCObject p1 = null, Action preProcess = null, Action postProcess = null);
		ICoreAsyncTask<TResult> CreateAsyncTask<TResult>(Func<ValueTask<TResult>> action, NCObject p1 = null, Action preProcess = null, Action postProcess = null);
		/// <summary>
		/// These batch counterparts take a sequence of one input shape and return a sequence of the
		/// matching task type. They offer no per-item options, so one preProcess and one
		/// postProcess apply to the whole call.
		/// </summary>
		IEnumerable<ICoreAsyncTask> CreateAsyncTasks(IEnumerable<ICoreTask> tasks, NCObject p1 = null, Action preProcess = null, Action postProcess = null);
		IEnumerable<ICoreAsyncTask> CreateAsyncTasks(IEnumerable<Action> actions, NCObject p1 = null, Action preProcess = null, Action postProcess = null);
		IEnumerable<ICoreAsyncTask> CreateAsyncTasks(IEnumerable<Func<Task>> actions, NCObject p1 = null, Action preProcess = null, Action postProcess = null);
		IEnumerable<ICoreAsyncTask> CreateAsyncTasks(IEnumerable<Func<ValueTask>> actions, NCObject p1 = null, Action preProcess = null, Action postProcess = null);
		IEnumerable<ICoreAsyncTask<TResult>> CreateAsyncTasks<TResult>(IEnumerable<Func<TResult>> actions, NCObject p1 = null, Action preProcess = null, Action postProcess = null);
		IEnumerable<ICoreAsyncTask<TResult>> CreateAsyncTasks<TResult>(IEnumerable<Func<Task<TResult>>> actions, NCObject p1 = null, Action preProcess = null, Action postProcess = null);
		IEnumerable<ICoreAsyncTask<TResult>> CreateAsyncTasks<TResult>(IEnumerable<Func<ValueTask<TResult>>> actions, NCObject p1 = null, Action preProcess = null, Action postProcess = null);
		
		/// <summary>
		/// Single items go to an ICoreEnqueueOne queue and sequences to an ICoreEnqueue queue, so a
		/// batch needs a queue that implements the multi-item interface. The void Enqueue family
		/// has no Func&lt;TResult&gt; overloads; result-returning delegates can be queued only
		/// through EnqueueAsync.
		/// </summary>
		void Enqueue(ICoreTask task, ICoreEnqueueOne<ICoreTask> queue, NCObject p2 = null, Action preProcess = null, Action postProcess = null);
		void Enqueue(IEnumerable<ICoreTask> tasks, ICoreEnqueue<ICoreTask> queue, NCObject p2 = null, Action preProcess = null, Action postProcess = null);
		void Enqueue(Action action, ICoreEnqueueOne<ICoreTask> queue, NCObject p2 = null, Action preProcess = null, Action postProcess = null);
		void Enqueue(IEnumerable<Action> actions, ICoreEnqueue<ICoreTask> queue, NCObject p2 = null, Action preProcess = null, Action postProcess = null);
		void Enqueue(Func<Task> action, ICoreEnqueueOne<ICoreTask> queue, NCObject p2 = null, Action preProcess = null, Action postProcess = null);
		void Enqueue(IEnumerable<Func<Task>> actions, ICoreEnqueue<ICoreTask> queue, NCObject p2 = null, Action preProcess = null, Action postProcess = null);
		void Enqueue(Func<ValueTask> action, ICoreEnqueueOne<ICoreTask> queue, NCObject p2 = null, Action preProcess = null, Action postProcess = null);
		void Enqueue(IEnumerable<Func<ValueTask>> actions, ICoreEnqueue<ICoreTask> queue, NCObject p2 = null, Action preProcess = null, Action postProcess = null);
		/// <summary>
		/// The awaitable variants return Task, or Task&lt;TResult&gt; for result-producing input.
		/// They exist only for single items: there are no sequence overloads, and each target is an
		/// ICoreEnqueueOne queue.
		/// </summary>
		Task EnqueueAsync(ICoreTask task, ICoreEnqueueOne<ICoreTask> queue, NCObject p2 = null, Action preProcess = null, Action postProcess = null);
		Task EnqueueAsync(Action action, ICoreEnqueueOne<ICoreTask> queue, NCObject p2 = null, Action preProcess = null, Action postProcess = null);
		Task EnqueueAsync(Func<Task> action, ICoreEnqueueOne<ICoreTask> queue, NCObject p2 = null, Action preProcess = null, Action postProcess = null);
		Task EnqueueAsync(Func<ValueTask> action, ICoreEnqueueOne<ICoreTask> queue, NCObject p2 = null, Action preProcess = null, Action postProcess = null);
		/// <summary>
		/// Among the existing-task inputs, only the typed ICoreAsyncTask&lt;TResult&gt; yields
		/// Task&lt;TResult&gt;. A plain ICoreTask goes through the untyped overload above and
		/// yields Task.
		/// </summary>
		Task<TResult> EnqueueAsync<TResult>(ICoreAsyncTask<TResult> task, ICoreEnqueueOne<ICoreTask> queue, NCObject p2 = null, Action preProcess = null, Action postProcess = null);
		Task<TResult> EnqueueAsync<TResult>(Func<TResult> action, ICoreEnqueueOne<ICoreTask> queue, NCObject p2 = null, Action preProcess = null, Action postProcess = null);
		Task<TResult> EnqueueAsync<TResult>(Func<Task<TResult>> action, ICoreEnqueueOne<ICoreTask> queue, NCObject p2 = null, Action preProcess = null, Action postProcess = null);
		Task<TResult> EnqueueAsync<TResult>(Func<ValueTask<TResult>> action, ICoreEnqueueOne<ICoreTask> queue, NCObject p2 = null, Action preProcess = null, Action postProcess = null);

		/// <summary>
		/// This keyed family mirrors the unkeyed one. It adds a leading TKey argument and targets
		/// ICoreEnqueueOne&lt;TKey, ICoreTask&gt; or ICoreEnqueue&lt;TKey, ICoreTask&gt;, so the
		/// same key travels with the item into the queue call.
		/// </summary>
		void Enqueue<TKey>(TKey key, ICoreTask task, ICoreEnqueueOne<TKey, ICoreTask> queue, NCObject p3 = null, Action preProcess = null, Action postProcess = null);
		void Enqueue<TKey>(TKey key, IEnumerable<ICoreTask> tasks, ICoreEnqueue<TKey, ICoreTask> queue, NCObject p3 = null, Action preProcess = null, Action postProcess = null);
		void Enqueue<TKey>(TKey key, Action action, ICoreEnqueueOne<TKey, ICoreTask> queue, NCObject p3 = null, Action preProcess = null, Action postProcess = null);
		void Enqueue<TKey>(TKey key, IEnumerable<Action> actions, ICoreEnqueue<TKey, ICoreTask> queue, NCObject p3 = null, Action preProcess = null, Action postProcess = null);
		void Enqueue<TKey>(TKey key, Func<Task> action, ICoreEnqueueOne<TKey, ICoreTask> queue, NCObject p3 = null, Action preProcess = null, Action postProcess = null);
		void Enqueue<TKey>(TKey key, IEnumerable<Func<Task>> actions, ICoreEnqueue<TKey, ICoreTask> queue, NCObject p3 = null, Action preProcess = null, Action postProcess = null);
		void Enqueue<TKey>(TKey key, Func<ValueTask> action, ICoreEnqueueOne<TKey, ICoreTask> queue, NCObject p3 = null, Action preProcess = null, Action postProcess = null);
		void Enqueue<TKey>(TKey key, IEnumerable<Func<ValueTask>> actions, ICoreEnqueue<TKey, ICoreTask> queue, NCObject p3 = null, Action preProcess = null, Action postProcess = null);
		/// <summary>
		/// The keyed awaitable variants are again single-item only. TKey is inferred from the key
		/// argument, but when TResult is involved both type arguments come from the call together.
		/// </summary>
		Task EnqueueAsync<TKey>(TKey key, ICoreTask task, ICoreEnqueueOne<TKey, ICoreTask> queue, NCObject p3 = null, Action preProcess = null, Action postProcess = null);
		Task EnqueueAsync<TKey>(TKey key, Action action, ICoreEnqueueOne<TKey, ICoreTask> queue, NCObject p3 = null, Action preProcess = null, Action postProcess = null);
		Task EnqueueAsync<TKey>(TKey key, Func<Task> action, ICoreEnqueueOne<TKey, ICoreTask> queue, NCObject p3 = null, Action preProcess = null, Action postProcess = null);
		Task EnqueueAsync<TKey>(TKey key, Func<ValueTask> action, ICoreEnqueueOne<TKey, ICoreTask> queue, NCObject p3 = null, Action preProcess = null, Action postProcess = null);
		/// <summary>
		/// With two type parameters, TResult is inferred from the task or delegate and TKey from
		/// the key. A lambda argument may still need an explicit return type for inference to
		/// succeed.
		/// </summary>
		Task<TResult> EnqueueAsync<TKey, TResult>(TKey key, ICoreAsyncTask<TResult> task, ICoreEnqueueOne<TKey, ICoreTask> queue, NCObject p3 = null, Action preProcess = null, Action postProcess = null);
		Task<TResult> EnqueueAsync<TKey, TResult>(TKey key, Func<TResult> action, ICoreEnqueueOne<TKey, ICoreTask> queue, NCObject p3 = null, Action preProcess = null, Action postProcess = null);
		Task<TResult> EnqueueAsync<TKey, TResult>(TKey key, Func<Task<TResult>> action, ICoreEnqueueOne<TKey, ICoreTask> queue, NCObject p3 = null, Action preProcess = null, Action postProcess = null);
		Task<TResult> EnqueueAsync<TKey, TResult>(TKey key, Func<ValueTask<TResult>> action, ICoreEnqueueOne<TKey, ICoreTask> queue, NCObject p3 = null, Action preProcess = null, Action postProcess = null);
	}
}

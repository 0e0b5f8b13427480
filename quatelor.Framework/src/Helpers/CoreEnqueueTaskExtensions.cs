/*
 * Lets callers enqueue work given as an untyped Delegate or a non-generic IEnumerable. Each method
 * checks the runtime type and forwards to the queue's typed Enqueue overloads for Action,
 * Func<Task> or Func<ValueTask>. The same dispatch is written four times: a single callback or a
 * sequence, each with or without a priority. The queue is checked for null first. After that, a
 * null callback or sequence gives ArgumentNullException, and any other type gives
 * CoreTypeNotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using quatelor.Framework.Exceptions;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Helpers;

public static class CoreEnqueueTaskExtensions
{
    public static void Enqueue(this ICoreEnqueueTaskOne queue, Delegate callback)
    {
        if ( queue == null ) throw new ArgumentNullException(nameof(queue));
        
        // Only these delegate shapes match, so an Action<int> or a Func<int> falls to default and
        // throws CoreTypeNotSupportedException. Type patterns never match null, so the null case
        // is reached only for a null callback.
        switch ( callback )
        {
            case Action a:
                queue.Enqueue(a);
                break;
            case Func<Task> f:
                queue.Enqueue(f);
                break;
            case Func<ValueTask> f:
                queue.Enqueue(f);
                break;
            case null:
                throw new ArgumentNullException(nameof(callback));
            default:
                throw new CoreTypeNotSupportedException(callback.GetType());
        }
    }

    public static void Enqueue(this ICoreEnqueueTask queue, IEnumerable callbacks)
    {
        if ( queue == null ) throw new ArgumentNullException(nameof(queue));
        
        // The match is on the sequence object's own type, not on its elements. A List<Action>
        // matches the first case, but a List<Delegate> or an object[] that holds Actions does not
        // and throws CoreTypeNotSupportedException.
        switch ( callbacks )
        {
            case IEnumerable<Action> a:
                queue.Enqueue(a);
                break;
            case IEnumerable<Func<Task>> f:
                queue.Enqueue(f);
                break;
            case IEnumerable<Func<ValueTask>> f:
                queue.Enqueue(f);
                break;
            case null:
                throw new ArgumentNullException(nameof(callbacks));
            default:
                throw new CoreTypeNotSupportedException(callbacks.GetType());
        }
    }

    /// <summary>
    /// Uses the same dispatch as the overload without a priority; priority is passed on as given.
    /// </summary>
    public static void Enqueue<TPriority>(this ICoreEnqueueTaskOne<TPriority> queue,
                                          TPriority                                  priority,
                                          Delegate                         callback)
    {
        if ( queue == null ) throw new ArgumentNullException(nameof(queue));

        switch ( callback )
        {
            case Action a:
                queue.Enqueue(priority, a);
                break;
            case Func<Task> f:
                queue.Enqueue(priority, f);
                break;
            case Func<ValueTask> f:
                queue.Enqueue(priority, f);
                break;
            case null:
                throw new ArgumentNullException(nameof(callback));
            default:
                throw new CoreTypeNotSupportedException(callback.GetType());
        }
    }

    public static void Enqueue<TPriority>(
        this ICoreEnqueueTask<TPriority> queue,
        TPriority priority,
        IEnumerable                 callbacks)
    {
        if ( queue == null ) throw new ArgumentNullException(nameof(queue));

        switch ( callbacks )
        {
            case IEnumerable<Action> a:
                queue.Enqueue(priority, a);
                break;
            case IEnumerable<Func<Task>> f:
                queue.Enqueue(priority, f);
                break;
            case IEnumerable<Func<ValueTask>> f:
                queue.Enqueue(priority, f);
                break;
            case null:
                throw new ArgumentNullException(nameof(callbacks));
            default:
                throw new CoreTypeNotSupportedException(callbacks.GetType());
        }
    }
}

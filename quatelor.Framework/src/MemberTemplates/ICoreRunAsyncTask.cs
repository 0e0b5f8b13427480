/*
 * Declares RunAsync overloads that accept an ICoreTask, an Action, a Func with a result, or a
 * delegate returning Task or ValueTask. The forms that produce a result return Task<TResult>; the
 * others return Task.
 */
using quatelor.Framework.Models;

using System;

using System.Threading.Tasks;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreRunAsyncTask {
        Task RunAsync(ICoreTask task);
        Task RunAsync(Action action);
        Task RunAsync(Func<Task> action);
        Task RunAsync(Func<ValueTask> action);
        Task<TResult> RunAsync<TResult>(Func<TResult> action);
        Task<TResult> RunAsync<TResult>(Func<Task<TResult>> action);
        Task<TResult> RunAsync<TResult>(Func<ValueTask<TResult>> action);
    }
}

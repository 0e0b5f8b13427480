/*
 * Declares TryRunSync overloads that accept an ICoreTask, an Action, a Func with a result, or a
 * delegate returning Task or ValueTask. Every overload returns a Task, typed as Task<TResult>
 * where the work produces a result.
 */
using quatelor.Framework.Models;

using System;

using System.Threading.Tasks;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreTryRunSyncTask {
        Task TryRunSync(ICoreTask task);
        Task TryRunSync(Action action);
        Task TryRunSync(Func<Task> action);
        Task TryRunSync(Func<ValueTask> action);
        Task<TResult> TryRunSync<TResult>(Func<TResult> action);
        Task<TResult> TryRunSync<TResult>(Func<Task<TResult>> action);
        Task<TResult> TryRunSync<TResult>(Func<ValueTask<TResult>> action);
    }
}

/*
 * Keyed form of TryRunSync: each overload takes a TKey before the work. The work can be an
 * ICoreTask, an Action, a Func, or a delegate returning Task or ValueTask, and every overload
 * returns a Task, typed as Task<TResult> for result-bearing work.
 */
using quatelor.Framework.Models;

using System;

using System.Threading.Tasks;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreTryRunSyncTask<in TKey> {
        Task TryRunSync(TKey key, ICoreTask task);
        Task TryRunSync(TKey key, Action action);
        Task TryRunSync(TKey key, Func<Task> action);
        Task TryRunSync(TKey key, Func<ValueTask> action);
        Task<TResult> TryRunSync<TResult>(TKey key, Func<TResult> action);
        Task<TResult> TryRunSync<TResult>(TKey key, Func<Task<TResult>> action);
        Task<TResult> TryRunSync<TResult>(TKey key, Func<ValueTask<TResult>> action);
    }
}

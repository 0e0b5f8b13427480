/*
 * Keyed form of RunAsync: each overload takes a TKey before the work. The work can be an
 * ICoreTask, an Action, a Func, or a delegate returning Task or ValueTask, and the result-bearing
 * forms return Task<TResult>.
 */
using quatelor.Framework.Models;

using System;

using System.Threading.Tasks;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreRunAsyncTask<in TKey> {
        Task RunAsync(TKey key, ICoreTask task);
        Task RunAsync(TKey key, Action action);
        Task RunAsync(TKey key, Func<Task> action);
        Task RunAsync(TKey key, Func<ValueTask> action);
        Task<TResult> RunAsync<TResult>(TKey key, Func<TResult> action);
        Task<TResult> RunAsync<TResult>(TKey key, Func<Task<TResult>> action);
        Task<TResult> RunAsync<TResult>(TKey key, Func<ValueTask<TResult>> action);
    }
}

/*
 * Dispatcher runner hooks: enter or exit the dispatcher thread, test whether it is current, and
 * take the next task if there is one.
 */
using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.Models;
public interface ICoreThreadDispatcherRunnerAdapter
{
  bool IsDispatcherThread { get; }
  bool TryGetNextTask([MaybeNullWhen(false)] out ICoreTask task);
  void EnterDispatcherThread();
  void ExitDispatcherThread();
}

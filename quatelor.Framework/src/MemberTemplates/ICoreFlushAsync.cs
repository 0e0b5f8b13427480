/*
 * Asynchronous flush returning a Task, with no cancellation token.
 */
using System.Threading.Tasks;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreFlushAsync {
    Task FlushAsync();
}

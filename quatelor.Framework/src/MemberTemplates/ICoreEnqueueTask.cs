using quatelor.Framework.Models;

using System;

using System.Threading.Tasks;

namespace quatelor.Framework.MemberTemplates {

    /// <summary>
    /// Takes single pieces of work and sequences of them.
    /// </summary>
    public interface ICoreEnqueueTask
        : ICoreEnqueueTaskOne,
          ICoreEnqueue<ICoreTask>,
          ICoreEnqueue<Action>,
          ICoreEnqueue<Func<Task>>,
          ICoreEnqueue<Func<ValueTask>> {
    }

    /// <summary>
    /// Keyed variant of ICoreEnqueueTask; the key is the priority.
    /// </summary>
    public interface ICoreEnqueueTask<in TPriority>
        : ICoreEnqueueTaskOne<TPriority>,
          ICoreEnqueue<TPriority, ICoreTask>,
          ICoreEnqueue<TPriority, Action>,
          ICoreEnqueue<TPriority, Func<Task>>,
          ICoreEnqueue<TPriority, Func<ValueTask>> {
    }
}

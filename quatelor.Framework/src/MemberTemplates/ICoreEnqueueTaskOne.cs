using quatelor.Framework.Models;

using System;

using System.Threading.Tasks;

namespace quatelor.Framework.MemberTemplates {

    /// <summary>
    /// Takes one piece of work at a time, as a task or as a synchronous or async delegate.
    /// </summary>
    public interface ICoreEnqueueTaskOne
        : ICoreEnqueueOne<ICoreTask>,
          ICoreEnqueueOne<Action>,
          ICoreEnqueueOne<Func<Task>>,
          ICoreEnqueueOne<Func<ValueTask>> {
    }

    /// <summary>
    /// Keyed variant of ICoreEnqueueTaskOne; the key is the priority.
    /// </summary>
    public interface ICoreEnqueueTaskOne<in TPriority>
        : ICoreEnqueueOne<TPriority, ICoreTask>,
          ICoreEnqueueOne<TPriority, Action>,
          ICoreEnqueueOne<TPriority, Func<Task>>,
          ICoreEnqueueOne<TPriority, Func<ValueTask>> {
    }
}

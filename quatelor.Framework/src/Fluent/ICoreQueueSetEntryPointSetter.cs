/*
 * Two setter forms. In the generic one, the SetBefore callback receives a typed ICoreQueueInput,
 * and in TItem allows contravariant use.
 */
using System;
using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent;

public interface ICoreQueueSetEntryPointSetter
{
    void Reset();
    void Set();
    void SetBefore(Action<ICoreQueueInput> appendData);
}

public interface ICoreQueueSetEntryPointSetter<in TItem>
{
    void Reset();
    void Set();
    void SetBefore(Action<ICoreQueueInput<TItem>> appendData);
}

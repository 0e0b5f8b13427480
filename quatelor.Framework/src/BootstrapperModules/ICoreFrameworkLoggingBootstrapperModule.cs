/*
 * Bootstrapper module contract for logging. Seven Register methods place the logging context, the
 * entry text formatters and a default one, and the event code, level filter, score and session id
 * providers into an ICoreIOCRegistry, and InitLoggingTargets handles the targets.
 */
using System;

using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkLoggingBootstrapperModule
  {
    void RegisterLoggingContext(ICoreIOCRegistry registry);
    void RegisterLoggingEntryTextFormatters(ICoreIOCRegistry registry);
    void RegisterDefaultLoggingEntryTextFormatter(ICoreIOCRegistry registry);
    void RegisterLoggingEventCodeProvider(ICoreIOCRegistry registry);
    void RegisterLoggingLevelFilter(ICoreIOCRegistry registry);
    void RegisterLoggingScoreProvider(ICoreIOCRegistry registry);
    void RegisterLoggingSessionIdProvider(ICoreIOCRegistry registry);
    /// <summary>
    /// Receives a factory rather than a registry, together with an ICorePushOne&lt;IDisposable&gt;
    /// for handing over disposable objects.
    /// </summary>
    void InitLoggingTargets(ICoreIOCFactory factory, ICorePushOne<IDisposable> lifetimeObjects);
  }
}

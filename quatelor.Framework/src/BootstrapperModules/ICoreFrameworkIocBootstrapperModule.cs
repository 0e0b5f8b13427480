/*
 * Bootstrapper module contract with one initialize hook, InitIocHelper, which receives an
 * ICoreIOCFactory and an ICorePushOne<IDisposable> for lifetime objects.
 */
using System;

using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkIocBootstrapperModule
  {
    void InitIocHelper(ICoreIOCFactory factory, ICorePushOne<IDisposable> lifetimeObjects);
  }
}

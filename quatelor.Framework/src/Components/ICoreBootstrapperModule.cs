/*
 * Contract for a bootstrapper module. A module names its dependency modules through the module
 * registry, yields register and initialize steps, and declares how it depends on others through a
 * dependency tracker. Two delegate-returning method lists are marked Obsolete.
 */
using System;
using System.Collections.Generic;

using quatelor.Framework.Delegates;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
  public interface ICoreBootstrapperModule
  {
    void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry);

    IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps();
    IEnumerable<ICoreIOCInitializeStep> GetInitializeSteps();
    void SetupDependencies(ICoreBootstrapperDependencyTracker dependencyTracker);

    /// <summary>
    /// These return procBootstrapperRegister and procBootstrapperInitialize delegates, in parallel
    /// to the step-based methods above.
    /// </summary>
    [Obsolete("Will be removed in a future release.")]
    IEnumerable<procBootstrapperRegister> GetRegisterMethods();
    [Obsolete("Will be removed in a future release.")]
    IEnumerable<procBootstrapperInitialize> GetInitializeMethods();
  }
}

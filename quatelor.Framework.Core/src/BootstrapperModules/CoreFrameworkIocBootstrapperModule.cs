/*
 * Installs the IOC factory as the resolver of the static CoreIOCHelper during the initialize
 * phase, and pushes the object returned by SetResolver onto the lifetime objects so its lifetime
 * is tied to them.
 */
using System;
using System.Collections.Generic;
using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules;

[CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkIocBootstrapperModule))]
public class CoreFrameworkIocBootstrapperModule :
    CoreBootstrapperModule
  , ICoreFrameworkIocBootstrapperModule
{
    protected override IEnumerable<ICoreIOCInitializeStep> GetInitializeSteps()
    {
        yield return this.Step(InitIocHelper);
    }
    
    public virtual void InitIocHelper(ICoreIOCFactory factory, ICorePushOne<IDisposable>? lifetimeObjects)
    {if(factory == null) throw new ArgumentNullException(nameof(factory));
     if(lifetimeObjects == null) throw new ArgumentNullException(nameof(lifetimeObjects));
        
        // When CanSetResolver is false, the step does nothing and nothing is pushed.
        if (CoreIOCHelper.CanSetResolver)
            lifetimeObjects.Push(CoreIOCHelper.SetResolver(factory));
    }
}

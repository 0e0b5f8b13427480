/*
 * Registry of bootstrapper modules with four RegisterModule forms: generic or Type-based, each
 * with or without a separate interface type. Every form returns the registry, so calls can be
 * chained, and takes a force flag that defaults to false.
 */
using System;

using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
  public interface ICoreBootstrapperModuleRegistry
  {
    /// <summary>
    /// TModuleClass must implement both TModuleInterface and ICoreBootstrapperModule and have a
    /// public parameterless constructor, as required by new(). Because p0 comes first and defaults
    /// to null, callers normally pass force by name.
    /// </summary>
    ICoreBootstrapperModuleRegistry RegisterModule<TModuleClass, TModuleInterface>(
      NCObject p0 = null, // default
      bool force = false
    )
      where TModuleClass : class, TModuleInterface, ICoreBootstrapperModule, new()
      where TModuleInterface : class
    ;

    ICoreBootstrapperModuleRegistry RegisterModule<TModule>(
      NCObject p0 = null, // default
      bool force = false
    )
      where TModule : class, ICoreBootstrapperModule, new()
    ;

    ICoreBootstrapperModuleRegistry RegisterModule(Type typeOfModuleClass, Type typeOfModuleInterface,
      NCObject p2 = null, // default
      bool force = false
    );

    ICoreBootstrapperModuleRegistry RegisterModule(Type typeOfModule,
      NCObject p1 = null, // default
      bool force = false
    );
  }
}

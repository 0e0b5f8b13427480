/*
 * Bootstrapper contract that extends the startup initiator and exposes the module registry.
 * Startup runs against an ICoreIOCRegistry and returns an owner token, and CreateScope builds an
 * ICoreIOCFactory scope, optionally with CoreIOCParameter values, wrapped in an owner token.
 */
using quatelor.Framework.Delegates;
using quatelor.Framework.Fluent;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
  public interface ICoreBootstrapper : ICoreBootstrapperStartupInitiator
  {
    ICoreBootstrapperModuleRegistry ModuleRegistry { get; }

    ICoreOwnerToken Startup(ICoreIOCRegistry registry);

    ICoreOwnerToken<ICoreIOCFactory> CreateScope(ICoreIOCCreateScopeMethod scopeFactory);
    ICoreOwnerToken<ICoreIOCFactory> CreateScope(ICoreIOCCreateScopeMethod scopeFactory, params CoreIOCParameter[] parameters);

  }
}

/*
 * Startup hooks that share a state made by CreateState: Register receives it with a registry, and
 * Init receives it with a factory and returns an owner token, optionally for a given instance.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent;

public interface ICoreBootstrapperStartupInitiatorAdapter<TState>
{
	TState CreateState();
  void Register(TState state,ICoreIOCRegistry registry);
  ICoreOwnerToken Init(TState state, ICoreIOCFactory factory);
  ICoreOwnerToken<TInstance> Init<TInstance>(TState state, ICoreIOCFactory factory, TInstance instance, NCObject? p3 = null, bool tryDisposeInstance = true);
}

/*
 * Creates action relays that wrap a parameterless action or an action over parameters, with an
 * optional exception handler and parameter equality comparer.
 */
namespace quatelor.Framework.Components;

using quatelor.Framework.Models;

public interface ICoreSuspendableRelayFactory
{
    ICoreActionRelay CreateActionRelay(Action action, NCObject? p1 = null, Action<Exception>? exceptionHandler = null);
    ICoreActionRelay<TParameter> CreateActionRelay<TParameter>(Action<TParameter> action, NCObject? p1 = null, Action<Exception>? exceptionHandler = null, IEqualityComparer<TParameter>? parameterEqualityComparer = null);
    /// <summary>
    /// In these overloads the action receives its parameters as a collection, typed as
    /// ICoreReadOnlyList, IReadOnlyList or IEnumerable, while the relay is still typed per
    /// TParameter.
    /// </summary>
    ICoreActionRelay<TParameter> CreateActionRelay<TParameter>(Action<ICoreReadOnlyList<TParameter>> action, NCObject? p1 = null, Action<Exception>? exceptionHandler = null, IEqualityComparer<TParameter>? parameterEqualityComparer = null);
    ICoreActionRelay<TParameter> CreateActionRelay<TParameter>(Action<IReadOnlyList<TParameter>> action, NCObject? p1 = null, Action<Exception>? exceptionHandler = null, IEqualityComparer<TParameter>? parameterEqualityComparer = null);
    ICoreActionRelay<TParameter> CreateActionRelay<TParameter>(Action<IEnumerable<TParameter>> action, NCObject? p1 = null, Action<Exception>? exceptionHandler = null, IEqualityComparer<TParameter>? parameterEqualityComparer = null);
}

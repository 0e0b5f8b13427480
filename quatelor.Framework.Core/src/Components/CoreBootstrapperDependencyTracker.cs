/*
 * Turns a module's dependency declarations into entries in the module set's step sequences. Call
 * picks steps and returns a selector whose Before and After add one ordering rule per pair of
 * steps, and Skip marks steps so they stay out of the run. Steps of another module are found
 * through the interface type that module is registered under, and that lookup creates the module
 * and adds it to the set if it was not there yet. The delegate overloads wrap each method in a
 * step object and then follow the step overloads.
 */
using quatelor.Framework.Delegates;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
/// Writes the order and skip rules of the modules into the step sequences of the module set. Steps
/// of another module are named through the interface it is registered under; the non-optional
/// forms throw when no module is registered under it.
/// </summary>
internal sealed class CoreBootstrapperDependencyTracker : ICoreBootstrapperDependencyTracker
{
    private readonly CoreBootstrapperModuleSet _moduleSet;

    internal CoreBootstrapperDependencyTracker(CoreBootstrapperModuleSet moduleSet)
    {
        _moduleSet = moduleSet ?? throw new ArgumentNullException(nameof(moduleSet));
    }

    /// <summary>
    /// The selector only keeps the picked steps, so Call(a) alone adds no rule until Before or
    /// After is called on it. An explicit null array throws in the selector's constructor.
    /// </summary>
    public ICoreBootstrapperDependencyStepSelector<ICoreIOCRegisterStep> Call(params ICoreIOCRegisterStep[] steps)
        => new StepSelector<ICoreIOCRegisterStep>(_moduleSet, _moduleSet.RegisterSteps, steps);

    public ICoreBootstrapperDependencyStepSelector<ICoreIOCInitializeStep> Call(params ICoreIOCInitializeStep[] steps)
        => new StepSelector<ICoreIOCInitializeStep>(_moduleSet, _moduleSet.InitializeSteps, steps);

    /// <summary>
    /// Skip goes through the sequence's Get, so the registration can exist before the owning module
    /// adds the step. That module's later Add then sets the run flag on the same registration, and
    /// the skip stays in place.
    /// </summary>
    public void Skip(params ICoreIOCRegisterStep[] steps)
    {
        foreach (var step in steps)
            _moduleSet.RegisterSteps.Skip(step);
    }

    /// <summary>
    /// When nothing is registered under TOtherModule, this does nothing and never calls the
    /// functions. Unlike Before and After, there is no throwing form.
    /// </summary>
    public void Skip<TOtherModule>(params Func<TOtherModule, ICoreIOCRegisterStep>[] steps) where TOtherModule : class
    {
        if (_moduleSet.TryGetModule<TOtherModule>(out var module))
            foreach (var step in steps)
                _moduleSet.RegisterSteps.Skip(step(module));
    }

    public void Skip(params ICoreIOCInitializeStep[] steps)
    {
        foreach (var step in steps)
            _moduleSet.InitializeSteps.Skip(step);
    }

    public void Skip<TOtherModule>(params Func<TOtherModule, ICoreIOCInitializeStep>[] steps) where TOtherModule : class
    {
        if (_moduleSet.TryGetModule<TOtherModule>(out var module))
            foreach (var step in steps)
                _moduleSet.InitializeSteps.Skip(step(module));
    }

    /// <summary>
    /// ToStep is stored in the method selector so that later Before and After arguments are wrapped
    /// exactly like the picked methods.
    /// </summary>
    [Obsolete("Will be removed in a future release.")]
    public ICoreBootstrapperDependencyMethodSelector<procBootstrapperRegister> Call(params procBootstrapperRegister[] methods)
        => new MethodSelector<procBootstrapperRegister, ICoreIOCRegisterStep>(Call(methods.Select(ToStep).ToArray()), ToStep);

    [Obsolete("Will be removed in a future release.")]
    public ICoreBootstrapperDependencyMethodSelector<procBootstrapperInitialize> Call(params procBootstrapperInitialize[] methods)
        => new MethodSelector<procBootstrapperInitialize, ICoreIOCInitializeStep>(Call(methods.Select(ToStep).ToArray()), ToStep);

    [Obsolete("Will be removed in a future release.")]
    public void Skip(params procBootstrapperRegister[] methods) => Skip(methods.Select(ToStep).ToArray());

    [Obsolete("Will be removed in a future release.")]
    public void Skip<TOtherModule>(params Func<TOtherModule, procBootstrapperRegister>[] methods) where TOtherModule : class
        => Skip(methods.Select(method => (Func<TOtherModule, ICoreIOCRegisterStep>)(module => ToStep(method(module)))).ToArray());

    [Obsolete("Will be removed in a future release.")]
    public void Skip(params procBootstrapperInitialize[] methods) => Skip(methods.Select(ToStep).ToArray());

    [Obsolete("Will be removed in a future release.")]
    public void Skip<TOtherModule>(params Func<TOtherModule, procBootstrapperInitialize>[] methods) where TOtherModule : class
        => Skip(methods.Select(method => (Func<TOtherModule, ICoreIOCInitializeStep>)(module => ToStep(method(module)))).ToArray());

    /// <summary>
    /// Builds a new wrapper on each call, the same way the module set wraps a module's own
    /// delegates. A rule only reaches that step if the two wrappers compare equal as dictionary
    /// keys.
    /// </summary>
    private static ICoreIOCRegisterStep ToStep(procBootstrapperRegister method) => new CoreIOCRegisterStep(method);

    private static ICoreIOCInitializeStep ToStep(procBootstrapperInitialize method) => new CoreIOCInitializeStep(method);

    private sealed class StepSelector<TStep> : ICoreBootstrapperDependencyStepSelector<TStep>
        where TStep : class, ICoreIOCConfigureStep
    {
        private readonly CoreBootstrapperModuleSet _moduleSet;
        private readonly CoreBootstrapperStepSequence<TStep> _sequence;
        private readonly TStep[] _steps;

        internal StepSelector(CoreBootstrapperModuleSet moduleSet, CoreBootstrapperStepSequence<TStep> sequence, TStep[] steps)
        {
            _moduleSet = moduleSet;
            _sequence = sequence;
            _steps = steps ?? throw new ArgumentNullException(nameof(steps));
        }

        public ICoreBootstrapperDependencyStepSelector<TStep> Before(params TStep[] steps)
        {
            // Picked steps come first: Call(a, b).Before(c, d) puts a before c, a before d, b
            // before c and b before d, which is four rules. An empty array on either side adds
            // none, and a step only named here is ordered but not run.
            foreach (var step in _steps)
                foreach (var then in steps)
                    _sequence.AddOrder(step, then);

            return this;
        }

        public ICoreBootstrapperDependencyStepSelector<TStep> Before<TOtherModule>(params Func<TOtherModule, TStep>[] steps) where TOtherModule : class
            => Before(GetSteps(steps, optional: false));

        public ICoreBootstrapperDependencyStepSelector<TStep> BeforeOptional<TOtherModule>(params Func<TOtherModule, TStep>[] steps) where TOtherModule : class
            => Before(GetSteps(steps, optional: true));

        public ICoreBootstrapperDependencyStepSelector<TStep> After(params TStep[] steps)
        {
            // Sides swapped: Call(a).After(x, y) puts both x and y before a.
            foreach (var first in steps)
                foreach (var step in _steps)
                    _sequence.AddOrder(first, step);

            return this;
        }

        public ICoreBootstrapperDependencyStepSelector<TStep> After<TOtherModule>(params Func<TOtherModule, TStep>[] steps) where TOtherModule : class
            => After(GetSteps(steps, optional: false));

        public ICoreBootstrapperDependencyStepSelector<TStep> AfterOptional<TOtherModule>(params Func<TOtherModule, TStep>[] steps) where TOtherModule : class
            => After(GetSteps(steps, optional: true));

        private TStep[] GetSteps<TOtherModule>(Func<TOtherModule, TStep>[] steps, bool optional) where TOtherModule : class
        {
            // Naming a step of another module creates that module through GetModule and adds it to
            // the set's modules.
            if (_moduleSet.TryGetModule<TOtherModule>(out var module))
                return steps.Select(step => step(module)).ToArray();

            // Optional forms return an empty array, so no rule is added. Required forms throw
            // CoreKeyNotFoundException for the interface type.
            return optional ? [] : throw new CoreKeyNotFoundException(typeof(TOtherModule));
        }
    }

    /// <summary>
    /// Each method converts its delegates with the stored ToStep and forwards them to the
    /// step-selector method of the same name.
    /// </summary>
    [Obsolete("Will be removed in a future release.")]
    private sealed class MethodSelector<TMethod, TStep> : ICoreBootstrapperDependencyMethodSelector<TMethod>
        where TMethod : Delegate
        where TStep : class, ICoreIOCConfigureStep
    {
        private readonly ICoreBootstrapperDependencyStepSelector<TStep> _stepSelector;
        private readonly Func<TMethod, TStep> _toStep;

        internal MethodSelector(ICoreBootstrapperDependencyStepSelector<TStep> stepSelector, Func<TMethod, TStep> toStep)
        {
            _stepSelector = stepSelector;
            _toStep = toStep;
        }

        private TStep[] ToSteps(TMethod[] methods) => methods.Select(_toStep).ToArray();

        private Func<TOtherModule, TStep>[] ToSteps<TOtherModule>(Func<TOtherModule, TMethod>[] methods)
            => methods.Select(method => (Func<TOtherModule, TStep>)(module => _toStep(method(module)))).ToArray();

        public ICoreBootstrapperDependencyMethodSelector<TMethod> Before(params TMethod[] methods) { _stepSelector.Before(ToSteps(methods)); return this; }
        /// <summary>
        /// ToSteps returns module-relative step functions, so this call resolves to the generic
        /// Before. It therefore throws when TOtherModule is missing, just like the step form.
        /// </summary>
        public ICoreBootstrapperDependencyMethodSelector<TMethod> Before<TOtherModule>(params Func<TOtherModule, TMethod>[] methods) where TOtherModule : class { _stepSelector.Before(ToSteps(methods)); return this; }
        public ICoreBootstrapperDependencyMethodSelector<TMethod> BeforeOptional<TOtherModule>(params Func<TOtherModule, TMethod>[] methods) where TOtherModule : class { _stepSelector.BeforeOptional(ToSteps(methods)); return this; }
        public ICoreBootstrapperDependencyMethodSelector<TMethod> After(params TMethod[] methods) { _stepSelector.After(ToSteps(methods)); return this; }
        public ICoreBootstrapperDependencyMethodSelector<TMethod> After<TOtherModule>(params Func<TOtherModule, TMethod>[] methods) where TOtherModule : class { _stepSelector.After(ToSteps(methods)); return this; }
        public ICoreBootstrapperDependencyMethodSelector<TMethod> AfterOptional<TOtherModule>(params Func<TOtherModule, TMethod>[] methods) where TOtherModule : class { _stepSelector.AfterOptional(ToSteps(methods)); return this; }
    }
}

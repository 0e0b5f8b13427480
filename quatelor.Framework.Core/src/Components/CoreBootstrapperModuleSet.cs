using System.Diagnostics.CodeAnalysis;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
/// The modules of one startup with their dependencies, and their register and initialize steps in
/// the order in which they run. Modules registered while it is in use go to a copy of the
/// bootstrapper's module registry.
/// </summary>
internal sealed class CoreBootstrapperModuleSet
{
    private readonly Dictionary<CoreBootstrapperModuleRegistration, ICoreBootstrapperModule> _moduleByRegistration;

    private readonly List<ICoreBootstrapperModule> _modules;

    private readonly Dictionary<ICoreBootstrapperModule, List<ICoreBootstrapperModule>> _dependenciesByModule;

    internal CoreBootstrapperModuleRegistry ModuleRegistry { get; }

    internal CoreBootstrapperStepSequence<ICoreIOCRegisterStep> RegisterSteps { get; }

    internal CoreBootstrapperStepSequence<ICoreIOCInitializeStep> InitializeSteps { get; }

    internal CoreBootstrapperModuleSet(ICoreIOCRegistry registry, CoreBootstrapperModuleRegistry templateModuleRegistry)
    {
        _ = registry ?? throw new ArgumentNullException(nameof(registry));

        ModuleRegistry = templateModuleRegistry.Clone();
        _moduleByRegistration = new Dictionary<CoreBootstrapperModuleRegistration, ICoreBootstrapperModule>();
        _modules = new List<ICoreBootstrapperModule>();
        _dependenciesByModule = new Dictionary<ICoreBootstrapperModule, List<ICoreBootstrapperModule>>();
        RegisterSteps = new CoreBootstrapperStepSequence<ICoreIOCRegisterStep>();
        InitializeSteps = new CoreBootstrapperStepSequence<ICoreIOCInitializeStep>();
    }

    /// <summary>
    /// Also yields the modules that join while it is enumerated, so the dependency modules of
    /// dependency modules are reached too.
    /// </summary>
    internal IEnumerable<ICoreBootstrapperModule> GetRegisteredModules()
    {
        foreach (var registration in ModuleRegistry.GetModuleRegistrations().ToList())
            GetModule(registration);

        for (int i = 0; i < _modules.Count; ++i)
            yield return _modules[i];
    }

    /// <summary>
    /// One module instance per module class.
    /// </summary>
    internal ICoreBootstrapperModule GetModule(CoreBootstrapperModuleRegistration registration)
    {
        if (!_moduleByRegistration.TryGetValue(registration, out var module))
        {
            module = CoreBootstrapperModuleRegistration.CreateModule(registration);
            _moduleByRegistration.Add(registration, module);
            AddModule(module);
        }

        return module;
    }

    internal bool TryGetModule<TModuleInterface>([MaybeNullWhen(false)] out TModuleInterface module)
        where TModuleInterface : class
    {
        if (ModuleRegistry.TryGetMapping(typeof(TModuleInterface), out var mapping))
        {
            module = (TModuleInterface)GetModule(mapping.Registration);
            return true;
        }

        module = null;
        return false;
    }

    internal void AddModule(ICoreBootstrapperModule module)
    {
        if (!_modules.Contains(module))
            _modules.Add(module);
    }

    /// <summary>
    /// The module runs its steps before those of the caller.
    /// </summary>
    internal void AddModuleDependency(ICoreBootstrapperModule caller, ICoreBootstrapperModule module)
    {
        if (!_dependenciesByModule.TryGetValue(caller, out var dependencies))
            _dependenciesByModule.Add(caller, dependencies = new List<ICoreBootstrapperModule>());

        if (!dependencies.Contains(module))
            dependencies.Add(module);
    }

    /// <summary>
    /// Every module after the modules it depends on, otherwise in the order they joined; a cycle is
    /// broken where it is met.
    /// </summary>
    internal IReadOnlyList<ICoreBootstrapperModule> GetModuleSequence()
    {
        var sequence = new List<ICoreBootstrapperModule>(_modules.Count);
        var visited = new HashSet<ICoreBootstrapperModule>();

        void Visit(ICoreBootstrapperModule module)
        {
            if (!visited.Add(module))
                return;

            if (_dependenciesByModule.TryGetValue(module, out var dependencies))
                foreach (var dependency in dependencies)
                    Visit(dependency);

            sequence.Add(module);
        }

        foreach (var module in _modules)
            Visit(module);

        return sequence;
    }

#pragma warning disable CS0618 // The delegate forms of the steps are still collected.
    internal void AddRegisterSteps(ICoreBootstrapperModule module)
    {
        foreach (var step in module.GetRegisterSteps())
            RegisterSteps.Add(step);

        foreach (var method in module.GetRegisterMethods())
            RegisterSteps.Add(new CoreIOCRegisterStep(method));
    }

    internal void AddInitializeSteps(ICoreBootstrapperModule module)
    {
        foreach (var step in module.GetInitializeSteps())
            InitializeSteps.Add(step);

        foreach (var method in module.GetInitializeMethods())
            InitializeSteps.Add(new CoreIOCInitializeStep(method));
    }
#pragma warning restore CS0618

    internal IReadOnlyList<ICoreIOCRegisterStep> GetRegisterSteps() => RegisterSteps.GetSequence();

    internal IReadOnlyList<ICoreIOCInitializeStep> GetInitializeSteps() => InitializeSteps.GetSequence();
}

/// <summary>
/// Steps of one kind in the order the modules give them, plus the order rules of the dependency
/// tracker. Steps are equal when they wrap the same method of the same module.
/// </summary>
internal sealed class CoreBootstrapperStepSequence<TStep>
    where TStep : class, ICoreIOCConfigureStep
{
    private readonly List<CoreBootstrapperStepRegistration<TStep>> _registrations = new();

    private readonly Dictionary<TStep, CoreBootstrapperStepRegistration<TStep>> _registrationByStep = new();

    private readonly Dictionary<CoreBootstrapperStepRegistration<TStep>, List<CoreBootstrapperStepRegistration<TStep>>> _predecessorsByRegistration = new();

    /// <summary>
    /// A step given by a module runs unless it is skipped.
    /// </summary>
    internal void Add(TStep step) => Get(step).ShouldInvoke = true;

    /// <summary>
    /// A step only named by a rule is ordered but not run.
    /// </summary>
    internal CoreBootstrapperStepRegistration<TStep> Get(TStep step)
    {
        _ = step ?? throw new ArgumentNullException(nameof(step));

        if (!_registrationByStep.TryGetValue(step, out var registration))
        {
            registration = new CoreBootstrapperStepRegistration<TStep>(step);
            _registrationByStep.Add(step, registration);
            _registrations.Add(registration);
        }

        return registration;
    }

    internal void Skip(TStep step) => Get(step).Skip = true;

    internal void AddOrder(TStep first, TStep then)
    {
        var thenRegistration = Get(then);

        if (!_predecessorsByRegistration.TryGetValue(thenRegistration, out var predecessors))
            _predecessorsByRegistration.Add(thenRegistration, predecessors = new List<CoreBootstrapperStepRegistration<TStep>>());

        predecessors.Add(Get(first));
    }

    /// <summary>
    /// Every step after the steps it must follow, otherwise in the order the steps were given; a
    /// cycle is broken where it is met.
    /// </summary>
    internal IReadOnlyList<TStep> GetSequence()
    {
        var sequence = new List<TStep>(_registrations.Count);
        var visited = new HashSet<CoreBootstrapperStepRegistration<TStep>>();

        void Visit(CoreBootstrapperStepRegistration<TStep> registration)
        {
            if (!visited.Add(registration))
                return;

            if (_predecessorsByRegistration.TryGetValue(registration, out var predecessors))
                foreach (var predecessor in predecessors)
                    Visit(predecessor);

            if (registration.Invoke)
                sequence.Add(registration.Step);
        }

        foreach (var registration in _registrations)
            Visit(registration);

        return sequence;
    }
}

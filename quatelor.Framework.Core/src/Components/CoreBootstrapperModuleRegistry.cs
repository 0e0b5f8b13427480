/*
 * Records which module class answers each module interface and keeps one registration per module
 * class. Each registration can be reached by class type and also in the order classes were first
 * registered. Modules can be added through generic methods or through Type objects, and the Type
 * path closes the generic registration and mapping types by reflection. The explicit interface
 * methods ignore their NCObject argument and return the registry for chaining. A type carrying a
 * valid implicit-interface attribute is registered under that interface, and any other type is
 * registered under itself.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using quatelor.Framework.Attributes;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

internal sealed class CoreBootstrapperModuleRegistry : ICoreCloneable<CoreBootstrapperModuleRegistry>, ICoreBootstrapperModuleRegistry
{
    /// <summary>
    /// Reused whenever another interface maps to an already registered class, so a class never gets
    /// a second registration.
    /// </summary>
    private readonly Dictionary<Type, CoreBootstrapperModuleRegistration> _moduleRegistrationByTypeOfClass;

    /// <summary>
    /// Holds the same registrations as the dictionary above, each once, in first-registration order
    /// for enumeration.
    /// </summary>
    private readonly List<CoreBootstrapperModuleRegistration> _moduleRegistrations;

    private readonly Dictionary<Type, CoreBootstrapperModuleMapping> _moduleMappingByTypeOfInterface;

    /// <summary>
    /// Reads the attribute, including from base classes, and accepts its interface only when the
    /// class is assignable to it. For example, a class marked with an interface it does not
    /// implement yields false with a null out value, the same as an unmarked class or a null type.
    /// </summary>
    internal static bool TryGetImplicitTypeOfBootstrapperModuleInterface(Type? typeOfModuleClass, [MaybeNullWhen(false)] out Type typeOfModuleInterface)
    {
        if (typeOfModuleClass is null)
        {
            typeOfModuleInterface = null;
            return false;
        }

        typeOfModuleInterface = typeOfModuleClass.GetCustomAttribute<CoreImplicitBootstrapperModuleInterfaceAttribute>(true)?.TypeOfBootstrapperModuleInterface;

        if (typeOfModuleInterface is null)
        {
            return false;
        }

        if (!typeOfModuleInterface.IsAssignableFrom(typeOfModuleClass))
        {
            typeOfModuleInterface = null;
            return false;
        }

        return true;
    }

    internal CoreBootstrapperModuleRegistry()
    {
        _moduleRegistrationByTypeOfClass = new Dictionary<Type, CoreBootstrapperModuleRegistration>();

        _moduleRegistrations = new List<CoreBootstrapperModuleRegistration>();

        _moduleMappingByTypeOfInterface = new Dictionary<Type, CoreBootstrapperModuleMapping>();
    }

    private CoreBootstrapperModuleRegistry(CoreBootstrapperModuleRegistry template)
    {
        // Only the collections are copied; their entries still point to the same registration and
        // mapping objects as the template.
        _moduleRegistrationByTypeOfClass = new Dictionary<Type, CoreBootstrapperModuleRegistration>(template._moduleRegistrationByTypeOfClass);

        _moduleRegistrations = new List<CoreBootstrapperModuleRegistration>(template._moduleRegistrations);

        _moduleMappingByTypeOfInterface = new Dictionary<Type, CoreBootstrapperModuleMapping>(template._moduleMappingByTypeOfInterface);
    }

    public CoreBootstrapperModuleRegistry Clone()
    {
        return new CoreBootstrapperModuleRegistry(this);
    }

    internal CoreBootstrapperModuleRegistration RegisterModule
        <
            [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] TModuleClass,
            TModuleInterface
        >
        (bool force)
            where TModuleClass : class, TModuleInterface, ICoreBootstrapperModule, new()
            where TModuleInterface : class
    {
        Type typeOfModuleClass = typeof(TModuleClass);

        Type typeOfModuleInterface = typeof(TModuleInterface);

        CoreBootstrapperModuleMapping? mapping;

        if (_moduleMappingByTypeOfInterface.TryGetValue(typeOfModuleInterface, out mapping))
        {
            // An interface that is already mapped keeps its first class. Without force, the
            // existing registration is returned even when another class was asked for; with force,
            // only the same class is accepted. For example, after IA is mapped to A, registering B
            // for IA returns A's registration when force is false and throws when force is true.
            if (!force || (mapping.TypeOfModuleClass == typeOfModuleClass))
            {
                return mapping.Registration;
            }
            else
            {
                throw new CoreUniqueKeyConstraintException(typeOfModuleInterface);
            }
        }

        CoreBootstrapperModuleRegistration<TModuleClass> registration;

        CoreBootstrapperModuleRegistration? rawRegistration;

        if (!_moduleRegistrationByTypeOfClass.TryGetValue(typeOfModuleClass, out rawRegistration))
        {
            registration = new CoreBootstrapperModuleRegistration<TModuleClass>();

            _moduleRegistrationByTypeOfClass.Add(typeOfModuleClass, registration);

            _moduleRegistrations.Add(registration);
        }
        else
        {
            // Entries under this key are always created as the registration closed over this same
            // class, whether by the generic path or the reflection path, so the cast matches.
            registration = (CoreBootstrapperModuleRegistration<TModuleClass>)rawRegistration;
        }

        // A new mapping is made for each interface even when the registration is shared; for
        // example, IA and IB both mapped to A point at one registration.
        mapping = new CoreBootstrapperModuleMapping<TModuleClass, TModuleInterface>(registration);

        _moduleMappingByTypeOfInterface.Add(typeOfModuleInterface, mapping);

        return registration;
    }

    ICoreBootstrapperModuleRegistry ICoreBootstrapperModuleRegistry.RegisterModule
        <
            [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] TModuleClass,
            TModuleInterface
        >
        (NCObject? _, bool force)
    {
        RegisterModule<TModuleClass, TModuleInterface>(force);

        return this;
    }

    ICoreBootstrapperModuleRegistry ICoreBootstrapperModuleRegistry.RegisterModule
        <
            [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] TModule
        >
        (NCObject? _, bool force)
    {
        Type typeOfModule = typeof(TModule);

        if (TryGetImplicitTypeOfBootstrapperModuleInterface(typeOfModule, out Type? typeOfBootstrapperModuleInterface))
        {
            // With an implicit interface the Type overload is used, because that interface is
            // known only at run time and cannot be a generic argument.
            RegisterModule(typeOfModule, typeOfBootstrapperModuleInterface, force);
        }
        else
        {
            RegisterModule<TModule, TModule>(force);
        }

        return this;
    }

    internal CoreBootstrapperModuleRegistration RegisterModule
        (
            [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] Type typeOfModuleClass,
            Type typeOfModuleInterface,
            bool force
        )
    {
        _ = typeOfModuleClass ?? throw new ArgumentNullException(nameof(typeOfModuleClass));

        _ = typeOfModuleInterface ?? throw new ArgumentNullException(nameof(typeOfModuleInterface));

        // Checked up front because Type arguments carry no compile-time constraint linking class
        // and interface.
        if (!typeOfModuleInterface.IsAssignableFrom(typeOfModuleClass))
        {
            throw new CoreInvalidCastException(typeOfModuleClass, typeOfModuleInterface);
        }

        CoreBootstrapperModuleMapping? mapping;

        // Same first-wins and force rules as the generic overload.
        if (_moduleMappingByTypeOfInterface.TryGetValue(typeOfModuleInterface, out mapping))
        {
            if (!force || (mapping.TypeOfModuleClass == typeOfModuleClass))
            {
                return mapping.Registration;
            }
            else
            {
                throw new CoreUniqueKeyConstraintException(typeOfModuleInterface);
            }
        }

        CoreBootstrapperModuleRegistration registration;

        if (!_moduleRegistrationByTypeOfClass.TryGetValue(typeOfModuleClass, out registration!))
        {
            // MakeGenericType throws ArgumentException when the class breaks the registration's
            // constraints, such as having no public parameterless constructor, before anything is
            // stored.
            registration = (CoreBootstrapperModuleRegistration)typeof(CoreBootstrapperModuleRegistration<>).MakeGenericType(typeOfModuleClass).CreateInstance()!;

            _moduleRegistrationByTypeOfClass.Add(typeOfModuleClass, registration);

            _moduleRegistrations.Add(registration);
        }

        mapping = (CoreBootstrapperModuleMapping)typeof(CoreBootstrapperModuleMapping<,>).MakeGenericType(typeOfModuleClass, typeOfModuleInterface).CreateInstance(registration)!;

        _moduleMappingByTypeOfInterface.Add(typeOfModuleInterface, mapping);

        return registration;
    }

    ICoreBootstrapperModuleRegistry ICoreBootstrapperModuleRegistry.RegisterModule
        (
            [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] Type typeOfModuleClass,
            Type typeOfModuleInterface,
            NCObject? _,
            bool force
        )
    {
        RegisterModule(typeOfModuleClass, typeOfModuleInterface, force);

        return this;
    }

    ICoreBootstrapperModuleRegistry ICoreBootstrapperModuleRegistry.RegisterModule
        (
            [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] Type typeOfModule,
            NCObject? _,
            bool force
        )
    {
        if (!TryGetImplicitTypeOfBootstrapperModuleInterface(typeOfModule, out Type? typeOfModuleInterface))
        {
            // Without a valid implicit interface, the class is mapped as its own interface.
            typeOfModuleInterface = typeOfModule;
        }

        RegisterModule(typeOfModule, typeOfModuleInterface, force);

        return this;
    }

    internal bool TryGetMapping(Type typeOfModuleInterface, [MaybeNullWhen(false)] out CoreBootstrapperModuleMapping mapping)
    {
        return _moduleMappingByTypeOfInterface.TryGetValue(typeOfModuleInterface, out mapping);
    }

    internal IEnumerable<CoreBootstrapperModuleRegistration> GetModuleRegistrations()
    {
        // Each enumeration starts a new iterator over the list object itself rather than over a
        // snapshot taken here.
        return new CoreEnumeratorRelay<CoreBootstrapperModuleRegistration>(
            () => new CoreListIterator<CoreBootstrapperModuleRegistration>(_moduleRegistrations));
    }
}

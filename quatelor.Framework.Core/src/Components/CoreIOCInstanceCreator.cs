using quatelor.Framework.Attributes;
using quatelor.Framework.Delegates;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable IDE0079
#pragma warning disable MA0051

namespace quatelor.Framework.Components;

/// <summary>
/// Base class for specific IOC instance creation.
/// </summary>
internal abstract class CoreIOCInstanceCreator
{
    private const int CONST_IS_NON_PUBLIC    = 1;
    private const int CONST_IS_PUBLIC        = 2;
    private const int CONST_HAS_DI_ATTRIBUTE = 4;

    private readonly Type                                                                                                                                                _typeOfInstance;
    private readonly (ConstructorInfo, CoreIOCInstanceCreatorParameterOrMember<ParameterInfo>[])[]                                                                       _constructorInfo;
    private readonly IReadOnlyList<CoreIOCInstanceCreatorParameterOrMember<FieldInfo>>                                                                                   _fields;
    private readonly bool                                                                                                                                                _setFields;
    private readonly IReadOnlyList<(CoreIOCInstanceCreatorParameterOrMember<PropertyInfo> definition, Action<object, object> value)>                                     _properties;
    private readonly bool                                                                                                                                                _setProperties;

    /// <summary>
    /// The <see cref="CoreIOCContainer"/> instance of which this <see cref="CoreIOCInstanceCreator{TInstance}"/> is a part.
    /// </summary>
    protected CoreIOCContainer Container { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="CoreIOCInstanceCreator"/> class.
    /// </summary>
    /// <param name="typeOfInstance">The <c>type</c> of instance to create.</param>
    /// <param name="container">The <see cref="CoreIOCContainer"/> instance of which this <see cref="CoreIOCInstanceCreator{TInstance}"/> is a part.</param>
    /// <exception cref="CoreAbstractClassTypesNotSupportedException">Thrown if the to be created type <paramref name="typeOfInstance"/> is an <c>abstract</c> type.</exception>
    /// <exception cref="CoreInterfaceTypesNotSupportedException">Thrown if the to be created type <paramref name="typeOfInstance"/> is an <c>interface</c> type.</exception>
    /// <exception cref="CoreIOCTypeHasNoDependencyInjectionConstructorException">Thrown if the to be created type <paramref name="typeOfInstance"/> does not provide a default constructor (i.e. a parameterless constructor) and has no constructor marked with the <see cref="CoreIOCConstructorAttribute"/> attribute.</exception>
    protected CoreIOCInstanceCreator([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] Type typeOfInstance, CoreIOCContainer container)
    {
        // Interfaces also report IsAbstract, so this check must stay first or interfaces would get
        // the abstract-class exception.
        if (typeOfInstance.IsInterface) throw new CoreInterfaceTypesNotSupportedException(typeOfInstance);
        if (typeOfInstance.IsAbstract)  throw new CoreAbstractClassTypesNotSupportedException(typeOfInstance);

        _typeOfInstance = typeOfInstance;
        Container       = container;

        // GetConstructors is a lazy iterator. Materializing it runs the reflection and ordering
        // once, and every CreateInstance call reuses the result.
        _constructorInfo = GetConstructors(typeOfInstance).ToArray();
        // The array is empty when every constructor is private and unmarked, because those get
        // rating 0 and are dropped.
        if (_constructorInfo.Length == 0) throw new CoreIOCTypeHasNoDependencyInjectionConstructorException(typeOfInstance);

        // Only non-readonly instance fields carrying CoreIOCDependencyAttribute are kept. A marked
        // readonly field is never injected.
        _fields = GetFields(typeOfInstance).ToList();
        // Precomputed so CreateInstance skips SetFields entirely when nothing is marked.
        _setFields = _fields.Count != 0;

        // Property setter callbacks are built here, once per creator, not once per created
        // instance.
        _properties = GetProperties(typeOfInstance, container).ToList();
        _setProperties = _properties.Count != 0;
    }

    /// <summary>
    /// Gets the <see cref="ICoreIOCInstanceFactory"/> of this <see cref="CoreIOCInstanceCreator{TInstance}"/>.
    /// </summary>
    /// <returns>The <see cref="ICoreIOCInstanceFactory"/> of this <see cref="CoreIOCInstanceCreator{TInstance}"/>.</returns>
    internal abstract ICoreIOCInstanceFactory GetInstanceFactory();

    /// <summary>
    /// Creates a new <see cref="ICoreIOCInstanceFactory"/> for instance creation using the the specified dependency injection interface <paramref name="typeOfInterface"/>.
    /// </summary>
    /// <param name="typeOfInterface">The dependency injection interface to use for instance creation.</param>
    /// <returns>The new <see cref="ICoreIOCInstanceFactory{TInstance}"/> for instance creation using the the specified dependency injection interface <paramref name="typeOfInterface"/>.</returns>
    internal abstract ICoreIOCInstanceFactory CreateInstanceFactory(Type typeOfInterface);

    // Gets all usable instance constructors of the specified type, ordered the following way:
    // 1. Constructors marked with the [CoreIOCConstructor] attribute
    // 2. Public constructors
    // 3. Non public constructors that are not private
    // 4. In descending order of number of parameters of the constructor
    // Private constructors without the attribute are skipped; if any constructor has the attribute, only those are returned.
    private static IEnumerable<(ConstructorInfo, CoreIOCInstanceCreatorParameterOrMember<ParameterInfo>[])> GetConstructors([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors)] Type typeOfClass)
    {
        var constructorInfo = typeOfClass.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.CreateInstance)
                                         .Select((x, i) => (Constructor: x, Index: i, Rating: GetConstructorRating(x)))
                                         .Where(x => x.Rating != 0)
                                         .Select(x => (x.Constructor, x.Index, x.Rating, Params: GetParameters(x.Constructor).ToArray()))
                                         .OrderByDescending(x => x.Rating)
                                         .ThenByDescending(x => x.Params.Length)
                                         .ThenBy(x => x.Index);

        // Marked constructors always sort first. The first unmarked one after them ends the
        // sequence, so unmarked constructors are only returned when none is marked.
        var hadDiConstructor = false;

        foreach (var constructor in constructorInfo)
        {
            var (x, _, r, c) = constructor;

            if ((r & CONST_HAS_DI_ATTRIBUTE) == CONST_HAS_DI_ATTRIBUTE) hadDiConstructor = true;
            else if (hadDiConstructor) break;

            yield return (x, c);
        }
    }

    // Gets all parameter details for the specified <see cref="ConstructorInfo"/>.
    private static IEnumerable<CoreIOCInstanceCreatorParameterOrMember<ParameterInfo>> GetParameters(ConstructorInfo constructor)
    {
        return constructor.GetParameters()
                          .Select(CreateDependencyInfo);

        [return: NotNull]
        static CoreIOCInstanceCreatorParameterOrMember<ParameterInfo> CreateDependencyInfo(ParameterInfo parameter)
        {
            var attribute = parameter.GetCustomAttribute<CoreIOCDependencyAttribute>();
            // A nameless parameter cannot supply a dependency name, so it is treated as an invalid
            // operation.
            var dependencyName = parameter.Name ?? throw new CoreInvalidOperationException(typeof(CoreIOCInstanceCreator), nameof(GetParameters));

            // With the attribute, its DependencyName overrides the parameter name, and the
            // parameter is optional if it has a default value or the attribute says IsOptional.
            // Without the attribute, only a default value makes it optional.
            return (attribute != null)
                ? new CoreIOCInstanceCreatorParameterOrMember<ParameterInfo>(parameter, attribute.DependencyName ?? dependencyName, parameter.ParameterType, parameter.HasDefaultValue || attribute.IsOptional, attribute.InstanceName, attribute.NameResolving)
                : new CoreIOCInstanceCreatorParameterOrMember<ParameterInfo>(parameter, dependencyName, parameter.ParameterType, parameter.HasDefaultValue, null, default);
        }
    }

    // Gets all relevant fields 
    private static IEnumerable<CoreIOCInstanceCreatorParameterOrMember<FieldInfo>> GetFields([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields)] Type typeOfClass)
    {
        return typeOfClass.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                          .Where(@field => @field is not null && @field.IsStatic is not true && @field.IsInitOnly is not true)
                          .Select(GetCoreIOCFieldInfo)
                          .Where(static x => x is not null)!;
    }

    // Gets all relevant properties
    private static IEnumerable<(CoreIOCInstanceCreatorParameterOrMember<PropertyInfo> Definition, Action<object, object> Value)> GetProperties([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] Type typeOfClass, CoreIOCContainer container)
    {
        return typeOfClass.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                          .Where(static x => x.CanWrite)
                          .Select<PropertyInfo, (CoreIOCInstanceCreatorParameterOrMember<PropertyInfo> Definition, Action<object, object> Value)?>(property =>
                          {
                              var attribute = property.GetCustomAttribute<CoreIOCDependencyAttribute>();
                              if (attribute == null) return null;

                              var callback = container.ReflectionHelper.CreateSetterCallback<object, object>(property);

                              return
                              (
                                  new CoreIOCInstanceCreatorParameterOrMember<PropertyInfo>(property, attribute.DependencyName ?? property.Name, property.PropertyType, attribute.IsOptional, attribute.InstanceName, attribute.NameResolving),
                                  callback
                              );
                          })
                          .Where(static x => x.HasValue)
                          .Select(static x => x!.Value);
    }

    // Gets the rating of the specified constructor; a rating of 0 marks a constructor that is not used for instance creation.
    internal static int GetConstructorRating(MethodBase constructor)
    {
        var rating = 0;

        if (constructor.GetCustomAttribute<CoreIOCConstructorAttribute>() != null) rating |= CONST_HAS_DI_ATTRIBUTE;

        if (constructor.IsPublic)        rating |= CONST_IS_PUBLIC;
        else if (!constructor.IsPrivate) rating |= CONST_IS_NON_PUBLIC;

        return rating;
    }

    // Gets the corresponding CoreIOCDefinition for the specified field
    private static CoreIOCInstanceCreatorParameterOrMember<FieldInfo>? GetCoreIOCFieldInfo(FieldInfo field)
    {
        var attribute = field.GetCustomAttribute<CoreIOCDependencyAttribute>();
        if (attribute == null) return null;

        return new CoreIOCInstanceCreatorParameterOrMember<FieldInfo>(field, attribute.DependencyName ?? field.Name, field.FieldType, attribute.IsOptional, attribute.InstanceName, attribute.NameResolving);
    }

    /// <summary>
    /// Creates a new instance of the <c>type</c> to be created by this <see cref="CoreIOCInstanceCreator{TInstance}"/>.
    /// </summary>
    /// <returns>The new instance.</returns>
    /// <exception cref="CoreIOCTypeHasNoDependencyInjectionConstructorException">Thrown if the type of instance created by this instance <see cref="CoreIOCInstanceCreator{TInstance}"/> does not provide a default constructor (i.e. a parameterless constructor) and has no constructor marked with the <see cref="CoreIOCConstructorAttribute"/> attribute.</exception>
    internal object CreateInstance()
    {
        // Passes false so resolution is told not to consult the empty dictionary.
        return CreateInstance(CoreIOCEmptyParameterDictionary.DefaultInstance, false);
    }

    /// <summary>
    /// Creates a new instance of the <c>type</c> to be created by this <see cref="CoreIOCInstanceCreator{TInstance}"/>, uing the specified parameters.
    /// </summary>
    /// <param name="parameterDictionary">The parameter dictionary to use for instance creation.</param>
    /// <returns>The new instance.</returns>
    /// <exception cref="CoreIOCTypeHasNoDependencyInjectionConstructorException">Thrown if the type of instance created by this instance <see cref="CoreIOCInstanceCreator{TInstance}"/> does not provide a default constructor (i.e. a parameterless constructor) and has no constructor marked with the <see cref="CoreIOCConstructorAttribute"/> attribute.</exception>
    internal object CreateInstance(ICoreIOCParameterDictionary parameterDictionary)
    {
        return CreateInstance(parameterDictionary, true);
    }

#pragma warning disable MA0045
    /// <summary>
    /// Tries constructors in their sorted order, and the first one that succeeds wins. Each failed
    /// attempt adds exactly one exception, so exceptions is non-null whenever no instance was made.
    /// </summary>
    private object CreateInstance(ICoreIOCParameterDictionary parameterDictionary, bool useParameterDictionary)
    {
        object? instance = null;
        List<Exception>? exceptions = null;

        var constructors = _constructorInfo;
        var l            = constructors.Length;

        for (int k = 0; k < l; k++)
        {
            Exception? exception = null;

            var (constructor, constructorParameters) = constructors[k];

            // A parameterless constructor is invoked directly. If it throws, the non-null
            // exception skips parameter preparation below and is recorded.
            if (constructorParameters.Length == 0)
            {
                try
                {
                    instance = constructor.Invoke(null);
                }
                catch (Exception e)
                {
                    exception = e;
                    instance = null;
                }

                if (exception == null) break;
            }

            object?[]? parameters;

            // A parameter that cannot be resolved yields an exception without invoking the
            // constructor, and the loop moves on to the next constructor.
            if (exception == null && TryPrepareConstructorParameters(constructorParameters, parameterDictionary, useParameterDictionary, out parameters, out exception))
            {
                try
                {
                    instance = constructor.Invoke(parameters);
                }
                catch (Exception e)
                {
                    exception = e;
                    instance = null;
                }

                if (exception == null) break;
            }

            (exceptions ??= []).Add(exception!);
        }

        if (instance == null)
        {
            var name = _typeOfInstance.FullName!;
            Exception inner;

            // One failure is passed on as is. Several are wrapped in an AggregateException in the
            // order they were tried. exceptions is null here only if the loop never ran, which the
            // length check in the constructor prevents.
            if (exceptions != null) inner = exceptions.Count == 1 ? exceptions[0] : new AggregateException(exceptions);
            else throw new CoreInvalidOperationException(this, nameof(CreateInstance));

            throw new TypeInitializationException(name, inner);
        }

        // Fields are set before properties, so property setters already see injected fields. If
        // injection fails, a disposable instance is disposed before the exception propagates.
        try
        {
            if (_setFields)     SetFields(parameterDictionary, useParameterDictionary, instance);
            if (_setProperties) SetProperties(parameterDictionary, useParameterDictionary, instance);

            return instance;
        }
        catch
        {
            (instance as IDisposable)?.Dispose();
            throw;
        }
    }
#pragma warning restore MA0045

    /// <summary>
    /// Reports failure through ex instead of throwing, so CreateInstance can fall back to the next
    /// constructor.
    /// </summary>
    private bool TryPrepareConstructorParameters(CoreIOCInstanceCreatorParameterOrMember<ParameterInfo>[] constructorParameters, ICoreIOCParameterDictionary parameterDictionary, bool useParameterDictionary, [NotNullWhen(true)] out object?[]? parameters, [NotNullWhen(false)] out Exception? ex)
    {
        int l = constructorParameters.Length;
        parameters = new object[l];

        for (int k = 0; k < l; k++)
        {
            var constructorParameter = constructorParameters[k];
            if (!Container.TryResolveDependency(constructorParameter, parameterDictionary, useParameterDictionary, out var parameter))
            {
                if (!constructorParameter.IsOptional)
                {
                    ex = new CoreUnknownTypeException(constructorParameter.DependencyType, constructorParameter.InstanceName);
                    return false;
                }

                // For an optional unresolved parameter, a declared default value is used (for
                // example `int retries = 3` gives 3). Otherwise the dependency type's
                // GetDefaultValue result is used, which covers attribute-optional parameters that
                // have no declared default.
                parameter = constructorParameter.Definition!.HasDefaultValue ? constructorParameter.Definition.DefaultValue : constructorParameter.DependencyType.GetDefaultValue();
            }

            parameters[k] = parameter;
        }

        ex = null;
        return true;
    }

    private void SetFields(ICoreIOCParameterDictionary parameterDictionary, bool useParameterDictionary, object instance)
    {
        var fields = _fields;
        var l      = fields.Count;

        for (int j = 0; j < l; j++)
        {
            var field = fields[j];
            if (!Container.TryResolveDependency(field, parameterDictionary, useParameterDictionary, out var fieldValue))
            {
                // An unresolved required field throws, which ends creation and disposes the
                // instance in CreateInstance.
                if (!field.IsOptional) throw new CoreUnknownTypeException(field.DependencyType, field.InstanceName);
                // An optional unresolved field is still written, so any value set by the
                // constructor or an initializer is overwritten.
                fieldValue = field.DependencyType.GetDefaultValue();
            }

            field.Definition!.SetValue(instance, fieldValue);
        }
    }

    private void SetProperties(ICoreIOCParameterDictionary parameterDictionary, bool useParameterDictionary, object instance)
    {
        var properties = _properties;
        var l          = properties.Count;

        for (int j = 0; j < l; j++)
        {
            var (property, setter) = properties[j];
            if (!Container.TryResolveDependency(property, parameterDictionary, useParameterDictionary, out var propertyValue))
            {
                // As with fields, a required property throws, and an optional unresolved one is
                // overwritten with the default value.
                if (!property.IsOptional) throw new CoreUnknownTypeException(property.DependencyType, property.InstanceName);
                propertyValue = property.DependencyType.GetDefaultValue();
            }

            setter(instance, propertyValue);
        }
    }
}

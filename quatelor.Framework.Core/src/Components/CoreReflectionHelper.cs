using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using quatelor.Framework.Attributes;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
/// Provides a group of helper methods that simplify reflective operations.
/// </summary>
public sealed class CoreReflectionHelper : ICoreReflectionHelper
{
    /// <summary>
    /// The core collection helper.
    /// </summary>
    private readonly ICoreCollectionHelper _collectionHelper;

    /// <summary>
    /// Determines if an attribute indicates an obsolete member.
    /// </summary>
    /// <param name="attribute">Specifies the obsolete attribute.</param>
    /// <param name="isObsoleteOnWarning">Indicates that the operation should be performed if the attribute is obsolete only on warning.</param>
    /// <param name="isObsoleteOnError">Indicates that the operation should be performed if the attribute is obsolete only on error.</param>
    /// <returns><b>true</b> if the attribute indicates an obsolete member; otherwise, <b>false</b>.</returns>
    private static bool IsObsolete(ObsoleteAttribute? attribute,
        bool isObsoleteOnWarning,
        bool isObsoleteOnError)
    {
        return attribute is not null &&
               ((isObsoleteOnWarning && !attribute.IsError) ||
                (isObsoleteOnError && attribute.IsError));
    }

    /// <summary>
    /// Gets the custom attributes from the supplied <paramref name="provider"/>.
    /// </summary>
    /// <param name="provider">Specifies the provider.</param>
    /// <param name="inherited">Indicates that the inherited attributes will be included.</param>
    /// <typeparam name="TAttribute">Specifies the type of the custom attribute.</typeparam>
    /// <returns>The custom attributes identified by the <paramref name="provider"/>.</returns>
    private static IEnumerable<TAttribute> GetCustomAttributes<TAttribute>(ICustomAttributeProvider provider,
        bool inherited = true)
        where TAttribute : Attribute
    {
        return provider.GetCustomAttributes(typeof(TAttribute), inherited).Cast<TAttribute>();
    }

    /// <summary>
    /// Gets the property items of the <paramref name="type"/>.
    /// </summary>
    /// <param name="type">Specifies the target type to inspect.</param>
    /// <param name="typeInfo">Specifies the type info.</param>
    /// <param name="insideOut">Indicates that the properties should be inspected from the base type towards the derived type.</param>
    /// <returns>The property items of the <paramref name="type"/>.</returns>
    private static IEnumerable<PropertyInfo> GetProperties([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties | DynamicallyAccessedMemberTypes.Interfaces)] Type type,
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties | DynamicallyAccessedMemberTypes.Interfaces)] TypeInfo typeInfo,
        bool insideOut)
    {
        var visitedTypes = new HashSet<Type> { type };

        var pendingTypes = new CoreQueue<TypeInfo>();

        if (typeInfo.IsInterface)
        {
            if (!insideOut)
            {
                do
                {
                    foreach (var item in typeInfo.DeclaredProperties)
                    {
                        yield return item;
                    }

                    var baseType = typeInfo.BaseType;
                    if (baseType is not null && visitedTypes.Add(baseType))
                    {
                        pendingTypes.Enqueue(baseType.GetTypeInfo());
                    }

                    pendingTypes.Enqueue(typeInfo.ImplementedInterfaces.Where(visitedTypes.Add).Select(x => x.GetTypeInfo()));
                } while (pendingTypes.Dequeue(out typeInfo));
            }
            else
            {
                while (true)
                {
                    pendingTypes.Push(typeInfo);

                    foreach (var implementedInterface in typeInfo.ImplementedInterfaces)
                    {
                        if (visitedTypes.Add(implementedInterface))
                        {
                            pendingTypes.Push(implementedInterface.GetTypeInfo());
                        }
                    }

                    var baseType = type.BaseType;
                    if (baseType is null || !visitedTypes.Add(baseType))
                    {
                        break;
                    }

                    type = baseType;
                    typeInfo = baseType.GetTypeInfo();
                }

                while (pendingTypes.Dequeue(out typeInfo))
                {
                    foreach (var item in typeInfo.DeclaredProperties)
                    {
                        yield return item;
                    }
                }
            }
        }
        else
        {
            if (!insideOut)
            {
                do
                {
                    foreach (var item in typeInfo.DeclaredProperties)
                    {
                        yield return item;
                    }

                    var baseType = typeInfo.BaseType;
                    if (baseType is not null && visitedTypes.Add(baseType))
                    {
                        pendingTypes.Enqueue(baseType.GetTypeInfo());
                    }
                } while (pendingTypes.Dequeue(out typeInfo));
            }
            else
            {
                while (true)
                {
                    pendingTypes.Push(typeInfo);

                    var baseType = type.BaseType;
                    if (baseType is null || !visitedTypes.Add(baseType))
                    {
                        break;
                    }

                    type = baseType;
                    typeInfo = baseType.GetTypeInfo();
                }

                while (pendingTypes.Dequeue(out typeInfo))
                {
                    foreach (var item in typeInfo.DeclaredProperties)
                    {
                        yield return item;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Gets the field items of the <paramref name="type"/>.
    /// </summary>
    /// <param name="type">Specifies the target type to inspect.</param>
    /// <param name="typeInfo">Specifies the type info.</param>
    /// <param name="insideOut">Indicates that the fields should be inspected from the base type towards the derived type.</param>
    /// <param name="includeCompilerGenerated">Indicates that the compiler generated fields should be included.</param>
    /// <returns>The field items of the <paramref name="type"/>.</returns>
    private static IEnumerable<FieldInfo> GetFields([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields)] Type type, [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields)] TypeInfo typeInfo,
        bool insideOut,
        bool includeCompilerGenerated)
    {
        var visitedTypes = new HashSet<Type> { type };

        var pendingTypes = new CoreQueue<TypeInfo>();

        if (!insideOut)
        {
            do
            {
                foreach (var item in typeInfo.DeclaredFields)
                {
                    if (includeCompilerGenerated || item.GetCustomAttribute<CompilerGeneratedAttribute>() is null)
                    {
                        yield return item;
                    }
                }

                var baseType = typeInfo.BaseType;
                if (baseType is not null && visitedTypes.Add(baseType))
                {
                    pendingTypes.Enqueue(baseType.GetTypeInfo());
                }
            } while (pendingTypes.Dequeue(out typeInfo));
        }
        else
        {
            while (true)
            {
                pendingTypes.Push(typeInfo);

                var baseType = type.BaseType;
                if (baseType is null || !visitedTypes.Add(baseType))
                {
                    break;
                }

                type = baseType;
                typeInfo = baseType.GetTypeInfo();
            }

            while (pendingTypes.Dequeue(out typeInfo))
            {
                foreach (var item in typeInfo.DeclaredFields)
                {
                    if (includeCompilerGenerated || item.GetCustomAttribute<CompilerGeneratedAttribute>() is null)
                    {
                        yield return item;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Creates the event field getter callback internally.
    /// </summary>
    /// <param name="typeOfInstance">Specifies the type of the instance.</param>
    /// <param name="typeOfEventHandler">Specifies the type of the event handler.</param>
    /// <param name="eventFieldMember">Specifies the event field member.</param>
    /// <returns>
    /// The event field getter callback delegate internally.
    /// </returns>
    private static Delegate CreateEventFieldGetterCallbackInternal(Type typeOfInstance,
        Type typeOfEventHandler,
        FieldInfo eventFieldMember)
    {
        var instanceParameter = Expression.Parameter(typeOfInstance, "instance");
        var fieldExpression = Expression.Field(instanceParameter, eventFieldMember);
        var delegateType = typeof(Func<,>).MakeGenericType(typeOfInstance, typeOfEventHandler);

        return Expression.Lambda(delegateType, fieldExpression, instanceParameter).Compile();
    }

    /// <summary>
    /// Gets all of the base types including the interfaces that are implemented or inherited by the supplied <paramref name="type"/>.
    /// </summary>
    /// <param name="type">Specifies the type.</param>
    /// <returns>All of the base types including the interfaces that are implemented or inherited by the supplied <paramref name="type"/>.</returns>
    private static IEnumerable<Type> GetBaseTypes(
#if NET6_0_OR_GREATER
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.Interfaces)]
#endif
        Type type)
    {
        var baseType = type.BaseType;

        while (baseType is not null)
        {
            yield return baseType;

            baseType = baseType.BaseType;
        }

        var interfaces = type.GetInterfaces();
        foreach (var item in interfaces)
        {
            yield return item;
        }
    }

    /// <summary>
    /// Parses the semantic version.
    /// </summary>
    /// <param name="text">Specifies the version in text.</param>
    /// <returns>The semantic version instance.</returns>
    private static Version? ParseSemanticVersion(string? text)
    {
        if (text is null)
        {
            return null;
        }

        var length = text.Length;
        if (length is 0)
        {
            return null;
        }

        var partIndex = 0;

        for (var index = 0; index < length; index++)
        {
            var @char = text[index];
            if (@char is not '.' && !char.IsDigit(@char))
            {
                break;
            }

            partIndex = index + 1;
        }

        var versionText = text.Substring(0, partIndex).TrimEnd('.');
        if (versionText.IndexOf('.') < 0)
        {
            versionText += ".0";
        }

        return Version.TryParse(versionText, out var version) ? version : null;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CoreReflectionHelper"/> class.
    /// </summary>
    /// <param name="collectionHelper">Specifies the core collection helper.</param>
    public CoreReflectionHelper(ICoreCollectionHelper collectionHelper)
    {
        if (collectionHelper is null)
        {
            throw new ArgumentNullException(nameof(collectionHelper));
        }
        _collectionHelper = collectionHelper;
    }

    /// <inheritdoc cref="ICoreReflectionHelper.IsObsolete(Type)"/>
    public bool IsObsolete(Type type)
    {
        return IsObsolete(type, NCObject.Null, true, true, true);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.IsObsolete(Type,NCObject,bool,bool,bool)"/>
    public bool IsObsolete(Type type,
        NCObject? instance = null,
        bool isObsoleteOnWarning = true,
        bool isObsoleteOnError = true,
        bool inherit = true)
    {
        if (type is null)
        {
            throw new ArgumentNullException(nameof(type));
        }

        if (!isObsoleteOnWarning && !isObsoleteOnError)
        {
            return false;
        }

        return IsObsolete(type.GetCustomAttribute<ObsoleteAttribute>(inherit), isObsoleteOnWarning, isObsoleteOnError);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.IsObsolete(TypeInfo)"/>
    public bool IsObsolete(TypeInfo typeInfo)
    {
        return IsObsolete(typeInfo, NCObject.Null, true, true, true);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.IsObsolete(TypeInfo,NCObject,bool,bool,bool)"/>
    public bool IsObsolete(TypeInfo typeInfo,
        NCObject? instance = null,
        bool isObsoleteOnWarning = true,
        bool isObsoleteOnError = true,
        bool inherit = true)
    {
        if (typeInfo is null)
        {
            throw new ArgumentNullException(nameof(typeInfo));
        }

        if (!isObsoleteOnError && !isObsoleteOnWarning)
        {
            return false;
        }

        var attribute = typeInfo.GetCustomAttribute<ObsoleteAttribute>(inherit);

        return attribute is not null && IsObsolete(attribute, isObsoleteOnWarning, isObsoleteOnError);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.IsObsolete(MemberInfo)"/>
    public bool IsObsolete(MemberInfo member)
    {
        return IsObsolete(member, NCObject.Null, true, true, true);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.IsObsolete(MemberInfo,NCObject,bool,bool,bool)"/>
    public bool IsObsolete(MemberInfo member,
        NCObject? instance = null,
        bool isObsoleteOnWarning = true,
        bool isObsoleteOnError = true,
        bool inherit = true)
    {
        if (member is null)
        {
            throw new ArgumentNullException(nameof(member));
        }

        if (!isObsoleteOnError && !isObsoleteOnWarning)
        {
            return false;
        }

        var attribute = member.GetCustomAttribute<ObsoleteAttribute>(inherit);

        return attribute is not null && IsObsolete(attribute, isObsoleteOnWarning, isObsoleteOnError);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.IsObsolete{TEnum}(TEnum)"/>
    public bool IsObsolete<
#if NET6_0_OR_GREATER
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields)]
#endif
        TEnum>(TEnum value)
        where TEnum : struct
    {
        return IsObsolete(value, NCObject.Null, true, true, true);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.IsObsolete{TEnum}(TEnum,NCObject,bool,bool,bool)"/>
    public bool IsObsolete<
#if NET6_0_OR_GREATER
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields)]
#endif
        TEnum>(TEnum value,
        NCObject? instance = null,
        bool isObsoleteOnWarning = true,
        bool isObsoleteOnError = true,
        bool inherit = true)
        where TEnum : struct
    {
        if (inherit && IsObsolete(typeof(TEnum), instance, isObsoleteOnWarning, isObsoleteOnError, true))
        {
            return true;
        }

        var field = GetEnumValueField(value);
        if (field is null)
        {
            return false;
        }

        var attribute = field.GetCustomAttribute<ObsoleteAttribute>(true);

        return attribute is not null && IsObsolete(attribute, isObsoleteOnWarning, isObsoleteOnError);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.IsNullable(Type,out Type)"/>
    public bool IsNullable(Type? type,
        [MaybeNullWhen(false)] out Type baseType)
    {
        if (type is not null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
        {
            var genericTypeArguments = type.GenericTypeArguments;

            baseType = genericTypeArguments[0];

            return true;
        }

        baseType = null;

        return false;
    }

    /// <inheritdoc cref="ICoreReflectionHelper.IsNullable(TypeInfo,out Type)"/>
    public bool IsNullable(TypeInfo? type,
        [MaybeNullWhen(false)] out Type baseType)
    {
        if (type is not null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
        {
            var genericTypeArguments = type.GenericTypeArguments;

            baseType = genericTypeArguments[0];

            return true;
        }

        baseType = null;

        return false;
    }

    /// <inheritdoc cref="ICoreReflectionHelper.IsNullable(Type)"/>
    public bool IsNullable(Type? type)
    {
        return type is not null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.IsNullable(TypeInfo)"/>
    public bool IsNullable(TypeInfo? type)
    {
        return type is not null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetCompany(Assembly)"/>
    public string? GetCompany(Assembly provider)
    {
        if (provider is null)
        {
            throw new ArgumentNullException(nameof(provider));
        }

        return GetCustomAttributes<AssemblyCompanyAttribute>(provider)
            .Select(x => x.Company)
            .FirstOrDefault();
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetConfiguration(Assembly)"/>
    public string? GetConfiguration(Assembly provider)
    {
        if (provider is null)
        {
            throw new ArgumentNullException(nameof(provider));
        }

        return GetCustomAttributes<AssemblyConfigurationAttribute>(provider)
            .Select(x => x.Configuration)
            .FirstOrDefault();
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetCopyright(Assembly)"/>
    public string? GetCopyright(Assembly provider)
    {
        if (provider is null)
        {
            throw new ArgumentNullException(nameof(provider));
        }

        return GetCustomAttributes<AssemblyCopyrightAttribute>(provider)
            .Select(x => x.Copyright)
            .FirstOrDefault();
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetCulture(Assembly)"/>
    public CultureInfo? GetCulture(Assembly provider)
    {
        if (provider is null)
        {
            throw new ArgumentNullException(nameof(provider));
        }

        var culture = GetCustomAttributes<CoreCultureInfoAttribute>(provider)
            .Select(x => x.Culture)
            .FirstOrDefault();

        culture ??= GetCustomAttributes<AssemblyCultureAttribute>(provider)
            .Select(x => new CultureInfo(x.Culture))
            .FirstOrDefault();

        return culture;
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetDescription(Assembly)"/>
    public string? GetDescription(Assembly provider)
    {
        if (provider is null)
        {
            throw new ArgumentNullException(nameof(provider));
        }

        return GetCustomAttributes<AssemblyDescriptionAttribute>(provider)
            .Select(x => x.Description)
            .FirstOrDefault();
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetFileVersion(Assembly)"/>
    public Version? GetFileVersion(Assembly provider)
    {
        if (provider is null)
        {
            throw new ArgumentNullException(nameof(provider));
        }

        var version = GetCustomAttributes<AssemblyFileVersionAttribute>(provider)
            .Select(x => ParseSemanticVersion(x.Version))
            .FirstOrDefault(x => x is not null);

        version ??= GetCustomAttributes<AssemblyVersionAttribute>(provider)
                .Select(x => ParseSemanticVersion(x.Version))
                .FirstOrDefault(x => x is not null) ??
            GetCustomAttributes<AssemblyInformationalVersionAttribute>(provider)
                .Select(x => ParseSemanticVersion(x.InformationalVersion))
                .FirstOrDefault(x => x is not null);

        return version;
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetProduct(Assembly)"/>
    public string? GetProduct(Assembly provider)
    {
        if (provider is null)
        {
            throw new ArgumentNullException(nameof(provider));
        }

        return GetCustomAttributes<AssemblyProductAttribute>(provider)
            .Select(x => x.Product)
            .FirstOrDefault();
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetTitle(Assembly)"/>
    public string? GetTitle(Assembly provider)
    {
        if (provider is null)
        {
            throw new ArgumentNullException(nameof(provider));
        }

        return GetCustomAttributes<AssemblyTitleAttribute>(provider)
            .Select(x => x.Title)
            .FirstOrDefault();
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetTrademark(Assembly)"/>
    public string? GetTrademark(Assembly provider)
    {
        if (provider is null)
        {
            throw new ArgumentNullException(nameof(provider));
        }

        return GetCustomAttributes<AssemblyTrademarkAttribute>(provider)
            .Select(x => x.Trademark)
            .FirstOrDefault();
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetVersion(Assembly)"/>
    public Version? GetVersion(Assembly provider)
    {
        if (provider is null)
        {
            throw new ArgumentNullException(nameof(provider));
        }

        var version = provider.GetName().Version;

        version ??= GetCustomAttributes<AssemblyFileVersionAttribute>(provider)
                .Select(x => ParseSemanticVersion(x.Version))
                .FirstOrDefault(x => x is not null) ??
            GetCustomAttributes<AssemblyInformationalVersionAttribute>(provider)
                .Select(x => ParseSemanticVersion(x.InformationalVersion))
                .FirstOrDefault(x => x is not null);

        return version;
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetAllImplementedInterfaces(Type)"/>
    public IEnumerable<Type> GetAllImplementedInterfaces(
#if NET6_0_OR_GREATER
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.Interfaces)]
#endif
        Type type)
    {
        return GetAllImplementedInterfaces(type, NCObject.Null, true);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetAllImplementedInterfaces(Type,NCObject,bool)"/>
    public IEnumerable<Type> GetAllImplementedInterfaces(
#if NET6_0_OR_GREATER
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.Interfaces)]
#endif
        Type type,
        NCObject? instance = null,
        bool includeTypeIfInterface = true)
    {
        if (type is null)
        {
            throw new ArgumentNullException(nameof(type));
        }

        return _collectionHelper.GetSubItems(type, x => x.GetInterfaces(), includeInitialItem: includeTypeIfInterface && type.IsInterface);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetAllImplementedInterfaces(TypeInfo)"/>
    public IEnumerable<TypeInfo> GetAllImplementedInterfaces(
#if NET6_0_OR_GREATER
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.Interfaces)]
#endif
        TypeInfo typeInfo)
    {
        return GetAllImplementedInterfaces(typeInfo, NCObject.Null, true);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetAllImplementedInterfaces(TypeInfo,NCObject,bool)"/>
    public IEnumerable<TypeInfo> GetAllImplementedInterfaces(
#if NET6_0_OR_GREATER
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.Interfaces)]
#endif
        TypeInfo typeInfo,
        NCObject? instance = null,
        bool includeTypeIfInterface = true)
    {
        if (typeInfo is null)
        {
            throw new ArgumentNullException(nameof(typeInfo));
        }

        return GetAllImplementedInterfaces(typeInfo.AsType(), instance, includeTypeIfInterface).Select(x => x.GetTypeInfo());
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetEventField(Type,string)"/>
    public FieldInfo? GetEventField(
#if NET6_0_OR_GREATER
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields)]
#endif
        Type typeOfInstance,
        string eventName)
    {
        if (typeOfInstance is null)
        {
            throw new ArgumentNullException(nameof(typeOfInstance));
        }

        if (string.IsNullOrWhiteSpace(eventName))
        {
            throw new CoreArgumentIsNullOrWhiteSpaceException(nameof(eventName));
        }

        return typeOfInstance.GetTypeInfo().GetDeclaredField(eventName);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetEventField(Type,EventInfo)"/>
    public FieldInfo? GetEventField(
#if NET6_0_OR_GREATER
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields)]
#endif
        Type typeOfInstance,
        EventInfo eventInfo)
    {
        if (typeOfInstance is null)
        {
            throw new ArgumentNullException(nameof(typeOfInstance));
        }

        if (eventInfo is null)
        {
            throw new ArgumentNullException(nameof(eventInfo));
        }

        return typeOfInstance.GetTypeInfo().GetDeclaredField(eventInfo.Name);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetEventField{TInstance}(string)"/>
    public FieldInfo? GetEventField<
#if NET6_0_OR_GREATER
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields)]
#endif
        TInstance>(string eventName)
        where TInstance : class
    {
        if (string.IsNullOrWhiteSpace(eventName))
        {
            throw new CoreArgumentIsNullOrWhiteSpaceException(nameof(eventName));
        }

        return GetEventField(typeof(TInstance), eventName);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetEventField{TInstance}(EventInfo)"/>
    public FieldInfo? GetEventField<
#if NET6_0_OR_GREATER
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields)]
#endif
        TInstance>(EventInfo eventInfo)
            where TInstance : class
    {
        if (eventInfo is null)
        {
            throw new ArgumentNullException(nameof(eventInfo));
        }

        return GetEventField(typeof(TInstance), eventInfo);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetProperties(Type)"/>
    public IEnumerable<PropertyInfo> GetProperties(
#if NET6_0_OR_GREATER
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties | DynamicallyAccessedMemberTypes.Interfaces)]
#endif
        Type type)
    {
        if (type is null)
        {
            throw new ArgumentNullException(nameof(type));
        }

        return GetProperties(type, type.GetTypeInfo(), false);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetProperties(Type,NCObject,bool)"/>
    public IEnumerable<PropertyInfo> GetProperties(
#if NET6_0_OR_GREATER
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties | DynamicallyAccessedMemberTypes.Interfaces)]
#endif
        Type type,
        NCObject? instance = null,
        bool insideOut = false)
    {
        if (type is null)
        {
            throw new ArgumentNullException(nameof(type));
        }

        return GetProperties(type, type.GetTypeInfo(), insideOut);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetProperties(TypeInfo)"/>
    public IEnumerable<PropertyInfo> GetProperties(
#if NET6_0_OR_GREATER
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties | DynamicallyAccessedMemberTypes.Interfaces)]
#endif
        TypeInfo typeInfo)
    {
        if (typeInfo is null)
        {
            throw new ArgumentNullException(nameof(typeInfo));
        }

        return GetProperties(typeInfo.AsType(), typeInfo, false);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetProperties(TypeInfo,NCObject,bool)"/>
    public IEnumerable<PropertyInfo> GetProperties(
#if NET6_0_OR_GREATER
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties | DynamicallyAccessedMemberTypes.Interfaces)]
#endif
        TypeInfo typeInfo,
        NCObject? instance = null,
        bool insideOut = false)
    {
        if (typeInfo is null)
        {
            throw new ArgumentNullException(nameof(typeInfo));
        }

        return GetProperties(typeInfo.AsType(), typeInfo, insideOut);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetFields(Type)"/>
    public IEnumerable<FieldInfo> GetFields(
#if NET6_0_OR_GREATER
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields)]
#endif
        Type type)
    {
        if (type is null)
        {
            throw new ArgumentNullException(nameof(type));
        }

        return GetFields(type, type.GetTypeInfo(), false, false);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetFields(Type,NCObject,bool,bool)"/>
    public IEnumerable<FieldInfo> GetFields(
#if NET6_0_OR_GREATER
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields)]
#endif
        Type type,
        NCObject? instance = null,
        bool insideOut = false,
        bool includeCompilerGenerated = false)
    {
        if (type is null)
        {
            throw new ArgumentNullException(nameof(type));
        }

        return GetFields(type, type.GetTypeInfo(), insideOut, includeCompilerGenerated);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetFields(TypeInfo)"/>
    public IEnumerable<FieldInfo> GetFields(
#if NET6_0_OR_GREATER
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields)]
#endif
        TypeInfo typeInfo)
    {
        if (typeInfo is null)
        {
            throw new ArgumentNullException(nameof(typeInfo));
        }

        return GetFields(typeInfo.AsType(), typeInfo, false, false);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetFields(TypeInfo,NCObject,bool,bool)"/>
    public IEnumerable<FieldInfo> GetFields(
#if NET6_0_OR_GREATER
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields)]
#endif
        TypeInfo typeInfo,
        NCObject? instance = null,
        bool insideOut = false,
        bool includeCompilerGenerated = false)
    {
        if (typeInfo is null)
        {
            throw new ArgumentNullException(nameof(typeInfo));
        }

        return GetFields(typeInfo.AsType(), typeInfo, insideOut, includeCompilerGenerated);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetEnumValueField{TEnum}(TEnum)"/>
    public FieldInfo? GetEnumValueField<
#if NET6_0_OR_GREATER
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields)]
#endif
        TEnum>(TEnum value) where TEnum : struct
    {
        var enumType = typeof(TEnum);
        if (!enumType.IsEnum)
        {
            return null;
        }

        return enumType.GetField(value.ToString());
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetDetailedTitle1(Assembly,NCObject,string,string)"/>
    public string GetDetailedTitle1(Assembly assembly,
        NCObject? instance = null,
        string titlePrefix = "",
        string titleSuffix = "")
    {
        if (assembly is null)
        {
            throw new ArgumentNullException(nameof(assembly));
        }

        var builder = new StringBuilder();
        var company = GetCompany(assembly);
        var product = GetProduct(assembly);
        string title;

        if (!string.IsNullOrWhiteSpace(company) || !string.IsNullOrWhiteSpace(product))
        {
            title = (company + " " + product).Trim();
        }
        else
        {
            title = GetTitle(assembly);
            if (string.IsNullOrWhiteSpace(title))
            {
                title = assembly.GetName().Name!;
            }
        }

        if (!string.IsNullOrEmpty(titlePrefix))
        {
            builder.Append(titlePrefix);
        }

        builder.Append(title);

        if (!string.IsNullOrEmpty(titleSuffix))
        {
            builder.Append(titleSuffix);
        }

        return builder.ToString();
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetDetailedTitle1(Assembly)"/>
    public string GetDetailedTitle1(Assembly assembly)
    {
        return GetDetailedTitle1(assembly, NCObject.Null);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetDetailedTitle2(Assembly,NCObject,string,string,string,string,string)"/>
    public string GetDetailedTitle2(Assembly assembly,
        NCObject? instance = null,
        string titlePrefix = "",
        string titleSuffix = "",
        string versionSeparator = " ",
        string versionPrefix = "v",
        string versionSuffix = "")
    {
        if (assembly is null)
        {
            throw new ArgumentNullException(nameof(assembly));
        }

        var builder = new StringBuilder();
        builder.Append(GetDetailedTitle1(assembly, instance, titlePrefix, titleSuffix));

        var version = GetVersion(assembly);
        if (version is not null)
        {
            builder.Append(versionSeparator);

            if (!string.IsNullOrEmpty(versionPrefix))
            {
                builder.Append(versionPrefix);
            }

            builder.Append(version.ToShortString());

            if (!string.IsNullOrEmpty(versionSuffix))
            {
                builder.Append(versionSuffix);
            }
        }

        return builder.ToString();
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetDetailedTitle2(Assembly)"/>
    public string GetDetailedTitle2(Assembly assembly)
    {
        return GetDetailedTitle2(assembly, NCObject.Null);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetDetailedTitle3(Assembly,NCObject,string,string,string,string,string,string,string,string)"/>
    public string GetDetailedTitle3(Assembly assembly,
        NCObject? instance = null,
        string titlePrefix = "",
        string titleSuffix = "",
        string versionSeparator = " ",
        string versionPrefix = "v",
        string versionSuffix = "",
        string descriptionSeparator = " ",
        string descriptionPrefix = "(",
        string descriptionSuffix = ")")
    {
        if (assembly is null)
        {
            throw new ArgumentNullException(nameof(assembly));
        }

        var builder = new StringBuilder();
        builder.Append(GetDetailedTitle2(assembly, instance, titlePrefix, titleSuffix, versionSeparator, versionPrefix, versionSuffix));

        var description = GetDescription(assembly);
        if (string.IsNullOrWhiteSpace(description))
        {
            return builder.ToString();
        }

        if (builder.Length > 0 && !string.IsNullOrEmpty(descriptionSeparator))
        {
            builder.Append(descriptionSeparator);
        }

        if (!string.IsNullOrEmpty(descriptionPrefix))
        {
            builder.Append(descriptionPrefix);
        }

        builder.Append(description);

        if (!string.IsNullOrEmpty(descriptionSuffix))
        {
            builder.Append(descriptionSuffix);
        }

        return builder.ToString();
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetDetailedTitle3(Assembly)"/>
    public string GetDetailedTitle3(Assembly assembly)
    {
        return GetDetailedTitle3(assembly, null, "", "", " ", "v", "", " ", "(", ")");
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetKnownTypes(Type)"/>
    public IEnumerable<Type> GetKnownTypes(
#if NET6_0_OR_GREATER
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.Interfaces)]
#endif
        Type declaringType)
    {
        if (declaringType is null)
        {
            throw new ArgumentNullException(nameof(declaringType));
        }

        var tryBaseType = !declaringType.IsInterface;

        do
        {
            var attributes = declaringType.GetCustomAttributes<KnownTypeAttribute>(declaringType.IsInterface);
            // ReSharper disable once LoopCanBeConvertedToQuery
            foreach (var attribute in attributes)
            {
                tryBaseType = false;

                if (attribute.Type is not null)
                {
                    yield return attribute.Type;
                }

                if (attribute.MethodName is { } methodName)
                {
                    var methodInfo = declaringType.GetMethod(methodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);

                    if (methodInfo is not null)
                    {
                        IEnumerable<Type> knownTypes;

                        if (methodInfo.ReturnType == typeof(IEnumerable<Type>))
                        {
                            knownTypes = ((Func<IEnumerable<Type>>)methodInfo.CreateDelegate(typeof(Func<IEnumerable<Type>>))).Invoke().Where(x => x is not null);
                        }
                        else
                        {
                            knownTypes = ((Func<IEnumerable>)methodInfo.CreateDelegate(typeof(Func<IEnumerable>))).Invoke().OfType<Type>();
                        }

                        // ReSharper disable once LoopCanBeConvertedToQuery
                        foreach (var knownType in knownTypes)
                        {
                            yield return knownType;
                        }
                    }
                }
            }

            if (!tryBaseType)
            {
                break;
            }

            declaringType = declaringType.BaseType!;
        } while (declaringType is not null);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.CreateGetterCallback{TInstance,TValue}(PropertyInfo)"/>
    public Func<TInstance, TValue> CreateGetterCallback<TInstance, TValue>(PropertyInfo propertyInfo)
    {
        return (Func<TInstance, TValue>)CreateGetterCallback(typeof(TInstance), typeof(TValue), propertyInfo);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.CreateGetterCallback(Type,Type,PropertyInfo)"/>
    public Delegate CreateGetterCallback(Type typeOfInstance, Type typeOfValue, PropertyInfo propertyInfo)
    {
        if (typeOfInstance is null)
        {
            throw new ArgumentNullException(nameof(typeOfInstance));
        }

        if (typeOfValue is null)
        {
            throw new ArgumentNullException(nameof(typeOfValue));
        }

        if (propertyInfo is null)
        {
            throw new ArgumentNullException(nameof(propertyInfo));
        }

        if (!propertyInfo.CanRead)
        {
            throw new CorePropertyIsWriteOnlyException(propertyInfo);
        }

        var methodInfo = propertyInfo.GetMethod;
        if (methodInfo is null)
        {
            throw new CorePropertyIsWriteOnlyException(propertyInfo);
        }

        var delegateType = typeof(Func<,>).MakeGenericType(typeOfInstance, typeOfValue);

        return methodInfo.CreateDelegate(delegateType);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.CreateSetterCallback{TInstance,TValue}(PropertyInfo)"/>
    public Action<TInstance, TValue> CreateSetterCallback<TInstance, TValue>(PropertyInfo propertyInfo)
    {
        return (Action<TInstance, TValue>)CreateSetterCallback(typeof(TInstance), typeof(TValue), propertyInfo);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.CreateSetterCallback(Type,Type,PropertyInfo)"/>
    public Delegate CreateSetterCallback(Type typeOfInstance, Type typeOfValue, PropertyInfo propertyInfo)
    {
        if (typeOfInstance is null)
        {
            throw new ArgumentNullException(nameof(typeOfInstance));
        }

        if (typeOfValue is null)
        {
            throw new ArgumentNullException(nameof(typeOfValue));
        }

        if (propertyInfo is null)
        {
            throw new ArgumentNullException(nameof(propertyInfo));
        }

        if (!propertyInfo.CanWrite)
        {
            throw new CorePropertyIsReadOnlyException(propertyInfo);
        }

        var methodInfo = propertyInfo.SetMethod;

        if (methodInfo is null)
        {
            throw new CorePropertyIsReadOnlyException(propertyInfo);
        }

        var declaringType = propertyInfo.DeclaringType;

        if (declaringType is null)
        {
            throw new CoreStaticMemberNotSupportedException(propertyInfo);
        }

        var checkB = declaringType.IsAssignableFrom(typeOfInstance);
        var checkV = propertyInfo.PropertyType.IsAssignableFrom(typeOfValue);

        if (checkB && checkV)
        {
            var delegateType = typeof(Action<,>).MakeGenericType(typeOfInstance, typeOfValue);

            return methodInfo.CreateDelegate(delegateType);
        }

        var delegateType1 = typeof(Action<,>).MakeGenericType(declaringType, propertyInfo.PropertyType);
        var callbackDelegate = methodInfo.CreateDelegate(delegateType1);

        var instanceParameter = Expression.Parameter(typeOfInstance, "instance");
        var instanceExpression = !checkB ? Expression.Convert(instanceParameter, declaringType) : (Expression)instanceParameter;

        var valueParameter = Expression.Parameter(typeOfValue, "value");
        var valueExpression = !checkV ? Expression.Convert(valueParameter, propertyInfo.PropertyType) : (Expression)valueParameter;

        return Expression.Lambda(Expression.Invoke(Expression.Constant(callbackDelegate), new[] { instanceExpression, valueExpression }), instanceParameter, valueParameter).Compile();
    }

    /// <inheritdoc cref="ICoreReflectionHelper.CreateEventFieldGetterCallback{TInstance}(EventInfo)"/>
    public Func<TInstance, EventHandler> CreateEventFieldGetterCallback<
#if NET6_0_OR_GREATER
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields)]
#endif
     TInstance>(EventInfo eventInfo)
    {
        if (eventInfo is null)
        {
            throw new ArgumentNullException(nameof(eventInfo));
        }

        var instanceType = typeof(TInstance);
        var eventFieldMember = GetEventField(instanceType, eventInfo) ??
                                     throw new CoreMemberNotFoundException(instanceType, eventInfo.Name);

        return (Func<TInstance, EventHandler>)CreateEventFieldGetterCallbackInternal(instanceType, typeof(EventHandler), eventFieldMember);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.CreateEventFieldGetterCallback{TInstance}(string)"/>
    public Func<TInstance, EventHandler> CreateEventFieldGetterCallback<
#if NET6_0_OR_GREATER
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields)]
#endif
     TInstance>(string eventName)
    {
        if (string.IsNullOrWhiteSpace(eventName))
        {
            throw new CoreArgumentIsNullOrWhiteSpaceException(nameof(eventName));
        }

        var instanceType = typeof(TInstance);
        var eventFieldMember = GetEventField(instanceType, eventName) ??
                                     throw new CoreMemberNotFoundException(instanceType, eventName);

        return (Func<TInstance, EventHandler>)CreateEventFieldGetterCallbackInternal(instanceType, typeof(EventHandler), eventFieldMember);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.CreateEventFieldGetterCallback(Type,EventInfo)"/>
    public Delegate CreateEventFieldGetterCallback(
#if NET6_0_OR_GREATER
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields)]
#endif
        Type typeOfInstance,
        EventInfo eventInfo)
    {
        if (typeOfInstance is null)
        {
            throw new ArgumentNullException(nameof(typeOfInstance));
        }

        if (eventInfo is null)
        {
            throw new ArgumentNullException(nameof(eventInfo));
        }

        var eventFieldMember = GetEventField(typeOfInstance, eventInfo) ??
                                     throw new CoreMemberNotFoundException(typeOfInstance, eventInfo.Name);

        return CreateEventFieldGetterCallbackInternal(typeOfInstance, typeof(EventHandler), eventFieldMember);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.CreateEventFieldGetterCallback(Type,string)"/>
    public Delegate CreateEventFieldGetterCallback(
#if NET6_0_OR_GREATER
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields)]
#endif
        Type typeOfInstance,
        string eventName)
    {
        if (typeOfInstance is null)
        {
            throw new ArgumentNullException(nameof(typeOfInstance));
        }

        if (string.IsNullOrWhiteSpace(eventName))
        {
            throw new CoreArgumentIsNullOrWhiteSpaceException(nameof(eventName));
        }

        var eventFieldMember = GetEventField(typeOfInstance, eventName) ??
                                     throw new CoreMemberNotFoundException(typeOfInstance, eventName);

        return CreateEventFieldGetterCallbackInternal(typeOfInstance, typeof(EventHandler), eventFieldMember);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.CreateEventFieldGetterCallback(EventInfo)"/>
    public Delegate CreateEventFieldGetterCallback(EventInfo eventInfo)
    {
        if (eventInfo is null)
        {
            throw new ArgumentNullException(nameof(eventInfo));
        }

        var typeOfInstance = eventInfo.DeclaringType ?? throw new CoreStaticMemberNotSupportedException(eventInfo);

        return CreateEventFieldGetterCallback(typeOfInstance, eventInfo);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.CreateGenericEventFieldGetterCallback{TInstance,TEventArgs}(string)"/>
    public Func<TInstance, EventHandler<TEventArgs>> CreateGenericEventFieldGetterCallback<
#if NET6_0_OR_GREATER
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields)]
#endif
        TInstance, TEventArgs>(string eventName)
            where TInstance : class
    {
        var instanceType = typeof(TInstance);
        var eventFieldMember = GetEventField<TInstance>(eventName) ??
                                     throw new CoreMemberNotFoundException(instanceType, eventName);

        return (Func<TInstance, EventHandler<TEventArgs>>)CreateEventFieldGetterCallbackInternal(instanceType, typeof(EventHandler<TEventArgs>), eventFieldMember);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.CreateGenericEventFieldGetterCallback{TInstance,TEventArgs}(EventInfo)"/>
    public Func<TInstance, EventHandler<TEventArgs>> CreateGenericEventFieldGetterCallback<
#if NET6_0_OR_GREATER
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields)]
#endif
        TInstance, TEventArgs>(EventInfo eventInfo)
            where TInstance : class
    {
        if (eventInfo is null)
        {
            throw new ArgumentNullException(nameof(eventInfo));
        }

        var instanceType = typeof(TInstance);
        var eventFieldMember = GetEventField<TInstance>(eventInfo) ??
                                     throw new CoreMemberNotFoundException(instanceType, eventInfo.Name);

        return (Func<TInstance, EventHandler<TEventArgs>>)CreateEventFieldGetterCallbackInternal(instanceType, typeof(EventHandler<TEventArgs>), eventFieldMember);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.CreateGenericEventFieldGetterCallback{TInstance}(EventInfo)"/>
    public Delegate CreateGenericEventFieldGetterCallback<
#if NET6_0_OR_GREATER
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields)]
#endif
        TInstance>(EventInfo eventInfo)
    {
        return CreateGenericEventFieldGetterCallback(typeof(TInstance), eventInfo);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.CreateGenericEventFieldGetterCallback{TInstance}(string)"/>
    public Delegate CreateGenericEventFieldGetterCallback<
#if NET6_0_OR_GREATER
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields)]
#endif
        TInstance>(string eventName)
    {
        return CreateGenericEventFieldGetterCallback(typeof(TInstance), eventName);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.CreateGenericEventFieldGetterCallback(Type,Type,string)"/>
    public Delegate CreateGenericEventFieldGetterCallback(
#if NET6_0_OR_GREATER
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields)]
#endif
        Type typeOfInstance,
        Type typeOfEventArgs,
        string eventName)
    {
        if (typeOfInstance is null)
        {
            throw new ArgumentNullException(nameof(typeOfInstance));
        }

        if (string.IsNullOrWhiteSpace(eventName))
        {
            throw new CoreArgumentIsNullOrWhiteSpaceException(nameof(eventName));
        }

        var eventFieldMember = GetEventField(typeOfInstance, eventName) ??
                                     throw new CoreMemberNotFoundException(typeOfInstance, eventName);

        var typeOfEventHandler = typeof(EventHandler<>).MakeGenericType(typeOfEventArgs);

        return CreateEventFieldGetterCallbackInternal(typeOfInstance, typeOfEventHandler, eventFieldMember);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.CreateGenericEventFieldGetterCallback(Type,EventInfo)"/>
    public Delegate CreateGenericEventFieldGetterCallback(
#if NET6_0_OR_GREATER
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields)]
#endif
        Type typeOfInstance,
        EventInfo eventInfo)
    {
        if (typeOfInstance is null)
        {
            throw new ArgumentNullException(nameof(typeOfInstance));
        }

        if (eventInfo is null)
        {
            throw new ArgumentNullException(nameof(eventInfo));
        }

        var eventFieldMember = GetEventField(typeOfInstance, eventInfo) ??
                                     throw new CoreMemberNotFoundException(typeOfInstance, eventInfo.Name);

        var typeOfEventHandler = eventInfo.EventHandlerType ??
                                 throw new CoreMemberNotFoundException(typeof(EventInfo), nameof(EventInfo.EventHandlerType));

        return CreateEventFieldGetterCallbackInternal(typeOfInstance, typeOfEventHandler, eventFieldMember);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.CreateGenericEventFieldGetterCallback(Type,string)"/>
    public Delegate CreateGenericEventFieldGetterCallback(
#if NET6_0_OR_GREATER
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields)]
#endif
        Type typeOfInstance,
        string eventName)
    {
        if (typeOfInstance is null)
        {
            throw new ArgumentNullException(nameof(typeOfInstance));
        }

        if (string.IsNullOrWhiteSpace(eventName))
        {
            throw new CoreArgumentIsNullOrWhiteSpaceException(nameof(eventName));
        }

        var eventFieldMember = GetEventField(typeOfInstance, eventName) ??
                                     throw new CoreMemberNotFoundException(typeOfInstance, eventName);

        return CreateEventFieldGetterCallbackInternal(typeOfInstance, eventFieldMember.FieldType, eventFieldMember);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetGenericTypeArguments(Type)"/>
    public IEnumerable<(Type GenericTypeDefinition, IReadOnlyList<Type> TypeArguments)> GetGenericTypeArguments(Type inspectType)
    {
        if (inspectType is null)
        {
            throw new ArgumentNullException(nameof(inspectType));
        }

        return GetGenericTypeArgumentsInternal(inspectType, null);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetGenericTypeArguments(Type,Func{Type,bool})"/>
    public IEnumerable<(Type GenericTypeDefinition, IReadOnlyList<Type> TypeArguments)> GetGenericTypeArguments(Type inspectType, Func<Type, bool>? genericTypeDefinitionFilter = null)
    {
        if (inspectType is null)
        {
            throw new ArgumentNullException(nameof(inspectType));
        }

        return GetGenericTypeArgumentsInternal(inspectType, genericTypeDefinitionFilter);
    }

    /// <inheritdoc cref="ICoreReflectionHelper.GetGenericTypeArguments(Type,Type)"/>
    public IReadOnlyList<Type> GetGenericTypeArguments(Type inspectType, Type genericTypeDefinition)
    {
        if (inspectType is null)
        {
            throw new ArgumentNullException(nameof(inspectType));
        }

        if (genericTypeDefinition is null)
        {
            throw new ArgumentNullException(nameof(genericTypeDefinition));
        }

        if (!genericTypeDefinition.IsGenericTypeDefinition)
        {
            throw new CoreTypeNotSupportedException(genericTypeDefinition);
        }

        return GetGenericTypeArgumentsInternal(inspectType, x => x == genericTypeDefinition)
            .Select(x => x.genericArguments)
            .FirstOrDefault() ?? [];
    }

    /// <summary>
    /// Gets the generic type arguments.
    /// </summary>
    /// <param name="inspectType">Specifies the type to inspect.</param>
    /// <param name="genericTypeDefinitionFilter">Specifies the filter to find out generic type.</param>
    /// <returns>The generic type arguments.</returns>
    private IEnumerable<(Type genericType, IReadOnlyList<Type> genericArguments)> GetGenericTypeArgumentsInternal(Type inspectType, Func<Type, bool>? genericTypeDefinitionFilter)
    {
        var baseTypes = _collectionHelper.GetSubItems(inspectType, GetBaseTypes, includeInitialItem: true);

        var distinctTypes = new HashSet<Type>();

        foreach (var declaringType in baseTypes)
        {
            if (declaringType is { IsGenericType: true } && distinctTypes.Add(declaringType))
            {
                var genericTypeDefinition = declaringType.GetGenericTypeDefinition();

                if (genericTypeDefinitionFilter is null || genericTypeDefinitionFilter(genericTypeDefinition))
                {
                    var genericTypeArguments = declaringType.GetGenericArguments();

                    yield return (declaringType, genericTypeArguments);
                }
            }
        }
    }
}

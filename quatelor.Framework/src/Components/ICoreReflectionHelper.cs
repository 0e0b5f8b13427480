namespace quatelor.Framework.Components;

using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;

public interface ICoreReflectionHelper
{
    bool IsObsolete(Type type);
    bool IsObsolete(Type type, NCObject? p1 = null, bool isObsoleteOnWarning = true, bool isObsoleteOnError = true, bool inherit = true);
    bool IsObsolete(TypeInfo typeInfo);
    bool IsObsolete(TypeInfo typeInfo, NCObject? p1 = null, bool isObsoleteOnWarning = true, bool isObsoleteOnError = true, bool inherit = true);
    bool IsObsolete(MemberInfo member);
    bool IsObsolete(MemberInfo member, NCObject? p1 = null, bool isObsoleteOnWarning = true, bool isObsoleteOnError = true, bool inherit = true);
    bool IsObsolete<TEnum>(TEnum value) where TEnum : struct;
    bool IsObsolete<TEnum>(TEnum value, NCObject? p1 = null, bool isObsoleteOnWarning = true, bool isObsoleteOnError = true, bool inherit = true) where TEnum : struct;

    bool IsNullable(Type type,
#if !NETSTANDARD2_0
        [MaybeNullWhen(false)]
#endif
        out Type baseType);
    bool IsNullable(TypeInfo type,
#if !NETSTANDARD2_0
        [MaybeNullWhen(false)]
#endif
        out Type baseType);
    bool IsNullable(Type type);
    bool IsNullable(TypeInfo type);
    string? GetCompany(Assembly provider);
    string? GetConfiguration(Assembly provider);
    string? GetCopyright(Assembly provider);
    System.Globalization.CultureInfo? GetCulture(Assembly provider);
    string? GetDescription(Assembly provider);
    Version? GetFileVersion(Assembly provider);
    string? GetProduct(Assembly provider);
    string? GetTitle(Assembly provider);
    string? GetTrademark(Assembly provider);
    Version? GetVersion(Assembly provider);
    IEnumerable<Type> GetAllImplementedInterfaces(Type type);
    IEnumerable<Type> GetAllImplementedInterfaces(Type type, NCObject? p1 = null, bool includeTypeIfInterface = true);
    IEnumerable<TypeInfo> GetAllImplementedInterfaces(TypeInfo typeInfo);
    IEnumerable<TypeInfo> GetAllImplementedInterfaces(TypeInfo typeInfo, NCObject? p1 = null, bool includeTypeIfInterface = true);
    FieldInfo? GetEventField(Type typeOfInstance, string eventName);
    FieldInfo? GetEventField(Type typeOfInstance, EventInfo eventInfo);
    FieldInfo? GetEventField<TInstance>(string eventName) where TInstance : class;
    FieldInfo? GetEventField<TInstance>(EventInfo eventInfo) where TInstance : class;
    IEnumerable<PropertyInfo> GetProperties(Type type);
    IEnumerable<PropertyInfo> GetProperties(Type type, NCObject? p1 = null, bool insideOut = false);
    IEnumerable<PropertyInfo> GetProperties(TypeInfo typeInfo);
    IEnumerable<PropertyInfo> GetProperties(TypeInfo typeInfo, NCObject? p1 = null, bool insideOut = false);
    IEnumerable<FieldInfo> GetFields(Type type);
    IEnumerable<FieldInfo> GetFields(Type type, NCObject? p1 = null, bool insideOut = false, bool includeCompilerGenerated = false);
    IEnumerable<FieldInfo> GetFields(TypeInfo typeInfo);
    IEnumerable<FieldInfo> GetFields(TypeInfo typeInfo, NCObject? p1 = null, bool insideOut = false, bool includeCompilerGenerated = false);
    FieldInfo? GetEnumValueField<TEnum>(TEnum value) where TEnum : struct;
    string? GetDetailedTitle1(Assembly assembly);
    string? GetDetailedTitle1(Assembly assembly, NCObject? p1 = null, string? titlePrefix = "", string? titleSuffix = "");
    string? GetDetailedTitle2(Assembly assembly);
    string? GetDetailedTitle2(Assembly assembly, NCObject? p1 = null, string? titlePrefix = "", string? titleSuffix = "", string? versionSeparator = " ", string? versionPrefix = "v", string? versionSuffix = "");
    string? GetDetailedTitle3(Assembly assembly);
    string? GetDetailedTitle3(Assembly assembly, NCObject? p1 = null, string? titlePrefix = "", string? titleSuffix = "", string? versionSeparator = " ", string? versionPrefix = "v", string? versionSuffix = "", string? descriptionSeparator = " ", string? descriptionPrefix = "(", string? descriptionSuffix = ")");
    IEnumerable<Type> GetKnownTypes(Type declaringType);
    Func<TInstance, TValue> CreateGetterCallback<TInstance, TValue>(PropertyInfo propertyInfo);
    Delegate CreateGetterCallback(Type typeOfInstance, Type typeOfValue, PropertyInfo propertyInfo);
    Action<TInstance, TValue> CreateSetterCallback<TInstance, TValue>(PropertyInfo propertyInfo);
    Delegate CreateSetterCallback(Type typeOfInstance, Type typeOfValue, PropertyInfo propertyInfo);
    Func<TInstance, EventHandler> CreateEventFieldGetterCallback<TInstance>(EventInfo eventInfo);
    Func<TInstance, EventHandler> CreateEventFieldGetterCallback<TInstance>(string eventName);
    Delegate CreateEventFieldGetterCallback(Type typeOfInstance, EventInfo eventInfo);
    Delegate CreateEventFieldGetterCallback(Type typeOfInstance, string eventName);
    Delegate CreateEventFieldGetterCallback(EventInfo eventInfo);
    Func<TInstance, EventHandler<TEventArgs>> CreateGenericEventFieldGetterCallback<TInstance, TEventArgs>(string eventName) where TInstance : class;
    Func<TInstance, EventHandler<TEventArgs>> CreateGenericEventFieldGetterCallback<TInstance, TEventArgs>(EventInfo eventInfo) where TInstance : class;
    Delegate CreateGenericEventFieldGetterCallback<TInstance>(EventInfo eventInfo);
    Delegate CreateGenericEventFieldGetterCallback<TInstance>(string eventName);
    Delegate CreateGenericEventFieldGetterCallback(Type typeOfInstance, Type typeOfEventArgs, string eventName);
    Delegate CreateGenericEventFieldGetterCallback(Type typeOfInstance, EventInfo eventInfo);
    Delegate CreateGenericEventFieldGetterCallback(Type typeOfInstance, string eventName);
    IEnumerable<(Type GenericTypeDefinition, IReadOnlyList<Type> TypeArguments)> GetGenericTypeArguments(Type inspectType);
    IEnumerable<(Type GenericTypeDefinition, IReadOnlyList<Type> TypeArguments)> GetGenericTypeArguments(Type inspectType, Func<Type, bool>? genericTypeDefinitionFilter = null);
    IReadOnlyList<Type> GetGenericTypeArguments(Type inspectType, Type genericTypeDefinition);
}

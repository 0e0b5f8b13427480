/*
 * Abstract base for providers that hand out instances of one reference type: derived classes
 * supply the lookups, and this base adds typed and untyped views over them. Type metadata is read
 * once per closed generic type and shared by every provider of that type. The generic derived-type
 * helpers call the abstract GetInstance and TryGetInstance with a Type and then cast the result,
 * and the non-generic interface members forward to the generic ones.
 */
using System.Collections;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Components;

/// <summary>Base for all core instance provider.</summary>
/// <typeparam name="TInstance">Type of managed instance.</typeparam>
public abstract class CoreInstanceProvider<TInstance> : ICoreInstanceProvider<TInstance>, ICoreInstanceProvider
    where TInstance : class
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Type _typeOfInstance;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly TypeInfo _typeInfoOfInstance;
    
    /// <summary>
    /// Runs once per closed TInstance, so all providers of that type share these two values without
    /// repeated reflection.
    /// </summary>
    static CoreInstanceProvider() { _typeInfoOfInstance = (_typeOfInstance = typeof(TInstance)).GetTypeInfo(); }
    
    /// <inheritdoc />
    public Type TypeOfInstance => _typeOfInstance;
    
    /// <inheritdoc />
    public TypeInfo TypeInfoOfInstance => _typeInfoOfInstance;
    
    /// <inheritdoc />
    public abstract int ContainerVersion { get; }
    
    /// <returns>
    ///   <c>true</c> if a default instance can be retrieved, otherwise <c>false</c> and <paramref name="instance"/> is <c>null</c>.
    /// </returns>
    public abstract bool TryGetDefaultInstance([MaybeNullWhen(false)] out TInstance? instance);
    
    /// <inheritdoc />
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ICoreInstanceProvider NonGeneric => this;
    
    /// <inheritdoc />
    bool ICoreInstanceProvider.TryGetDefaultInstance(
        [MaybeNullWhen(false)] out object? instance)
    {
        // Forwards to the generic overload and, on failure, sets the untyped out value to null
        // explicitly.
        if (!TryGetDefaultInstance(out var instanceT))
        {
            instance = null;
            return false;
        }

        instance = instanceT;
        return true;
    }
    
    /// <inheritdoc />
    public abstract IEnumerable<TInstance>? GetInstances();
    
    /// <summary>
    /// The null-forgiving operator only silences the nullable warning, so a null from the derived
    /// class is passed through unchanged.
    /// </summary>
    IEnumerable ICoreInstanceProvider.GetInstances() => GetInstances()!;
    
    /// <inheritdoc />
    public virtual TDerivedInstance GetInstanceOf<TDerivedInstance>()
        where TDerivedInstance : class, TInstance
        => (TDerivedInstance)GetInstance(typeof(TDerivedInstance))!;
    
    /// <inheritdoc />
    public bool TryGetInstanceOf<TDerivedInstance>([MaybeNullWhen(false)] out TDerivedInstance? instance)
        where TDerivedInstance : class, TInstance
    {
        if (!TryGetInstance(typeof(TDerivedInstance), out var instanceRaw))
        {
            instance = null;
            return false;
        }

        // This cast throws InvalidCastException if the derived TryGetInstance yields an object
        // that is not a TDerivedInstance.
        instance = (TDerivedInstance)instanceRaw!;
        return true;
    }
    
    /// <inheritdoc />
    public abstract object? GetInstance(Type typeOfInstance);
    
    /// <inheritdoc />
    public abstract bool TryGetInstance(Type typeOfInstance, [MaybeNullWhen(false)] out object? instance);
}

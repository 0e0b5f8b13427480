/*
 * Stores container registrations keyed by instance type, where each type holds at most one default
 * registration plus registrations keyed by name. TryAdd and Add insert and refuse a second
 * registration for the same type and name. TryGetRegistration finds one registration, trying the
 * exact type and then, for a closed generic type, its generic type definition. GetRegistrations
 * enumerates every match of a registration kind, filtered by type assignability. A concurrent
 * cache maps closed generic types to their definition's level and is cleared whenever a new type
 * is added.
 */
namespace quatelor.Framework.Models
{
    using System.Collections.Concurrent;
    using System.Diagnostics.CodeAnalysis;
    using quatelor.Framework.Components;
    using quatelor.Framework.Enums;
    using quatelor.Framework.Exceptions;

    internal sealed class CoreIOCRegistrationDictionary
    {
        /// <summary>
        /// Primary map from registered type to its level; it is a plain Dictionary, so this class
        /// adds no locking around writes.
        /// </summary>
        private readonly Dictionary<Type, InstanceLevel> _instanceLevelByTypeOfInstance;
        /// <summary>
        /// Caches the result of looking up a closed generic type's definition, including null
        /// results when no definition is registered.
        /// </summary>
        private readonly ConcurrentDictionary<Type, InstanceLevel> _genericTypeDefinitionMapping;

        /// <summary>
        /// Empties both maps, leaving the instance with no registrations.
        /// </summary>
        internal static void Cleanup(CoreIOCRegistrationDictionary instance)
        {
            instance._instanceLevelByTypeOfInstance.Clear();
            instance._genericTypeDefinitionMapping.Clear();
        }

        public CoreIOCRegistrationDictionary()
        {
            this._instanceLevelByTypeOfInstance = [];
            this._genericTypeDefinitionMapping = [];
        }

        internal bool TryAdd(CoreIOCRegistrationBase registration, [MaybeNullWhen(true)] out CoreIOCRegistrationBase existingRegistration)
        {
            var typeOfInstance = registration.TypeOfInstance;
            var removeInstanceLevel = false;
            try
            {
                // Get or add instance level
                if (!this._instanceLevelByTypeOfInstance.TryGetValue(typeOfInstance, out var instanceLevel))
                {
                    instanceLevel = new InstanceLevel(typeOfInstance);
                    // A new type may be a generic definition such as List<>, so cached null
                    // results for closed types such as List<int> must be dropped or they would
                    // keep hiding it.
                    this._genericTypeDefinitionMapping.Clear();
                    this._instanceLevelByTypeOfInstance.Add(typeOfInstance, instanceLevel);
                    // Set while the new level is not yet holding a registration, so an exception
                    // before the registration is stored removes the empty level again in the
                    // finally block.
                    removeInstanceLevel = true;
                }

                // Try get or add registration
                var instanceName = registration.InstanceName;
                if (instanceName == null)
                {
                    // It's the default instance
                    if (instanceLevel.HasDefaultInstance)
                    {
                        // A duplicate default leaves the dictionary unchanged and hands back the
                        // registration already stored.
                        existingRegistration = instanceLevel.DefaultInstance;
                        return false;
                    }
                    instanceLevel.DefaultInstance = registration;
                }
                else
                {
                    // It's a named instance
                    if (instanceLevel.TryGetValue(instanceName, out existingRegistration))
                    {
                        return false;
                    }
                    instanceLevel.Add(instanceName, registration);
                }
                // The registration is now stored, so a newly created level must stay.
                removeInstanceLevel = false;
            }
            finally
            {
                if (removeInstanceLevel)
                {
                    this._instanceLevelByTypeOfInstance.Remove(typeOfInstance);
                }
            }
            existingRegistration = null;
            return true;
        }

        internal void Add(CoreIOCRegistrationBase registration)
        {
            if (this.TryAdd(registration, out var existingRegistration))
            {
                return;
            }
            // The exception is chosen by the lifetime of the registration already present, not the
            // new one: adding a transient where a singleton exists throws the singleton exception,
            // carrying the new registration's type and name.
            switch (existingRegistration)
            {
                case CoreIOCSingletonRegistration:
                case CoreIOCGenericSingletonRegistration:
                    throw new CoreIOCTypeIsRegisteredAsSingletonException(registration.TypeOfInstance, registration.InstanceName);

                case CoreIOCInstancePerCallRegistration:
                case CoreIOCGenericInstancePerCallRegistration:
                    throw new CoreIOCTypeIsRegisteredAsTransientException(registration.TypeOfInstance, registration.InstanceName);

                case CoreIOCInstancePerScopeRegistration:
                case CoreIOCGenericInstancePerScopeRegistration:
                    throw new CoreIOCTypeIsRegisteredAsScopedException(registration.TypeOfInstance, registration.InstanceName);

                default:
                    throw new CoreTypeNotSupportedException(existingRegistration.GetType());
            }
        }

        /// <summary>
        /// With a name, the named registration wins; if it is absent and the mode is NameOnly the
        /// result is false, otherwise the default is returned. Without a name only the default is
        /// considered, so a type with only named registrations yields false.
        /// </summary>
        internal bool TryGetRegistration(Type typeOfInstance, string? instanceName, eCoreIOCNameResolving nameResolving, [MaybeNullWhen(false)] out CoreIOCRegistrationBase registration)
        {
            // Get instance level
            if (!this.TryGetInstanceLevel(typeOfInstance, out var instanceLevel, resolveGenericTypeDefinitions: true))
            {
                registration = null;
                return false;
            }

            // Try get named registration
            if (instanceName != null)
            {
                if (instanceLevel.TryGetValue(instanceName, out registration))
                {
                    return true;
                }
                if (nameResolving == eCoreIOCNameResolving.NameOnly)
                {
                    return false;
                }
            }

            // Try get default registration
            if (!instanceLevel.HasDefaultInstance)
            {
                registration = null;
                return false;
            }
            registration = instanceLevel.DefaultInstance;
            return true;
        }

        internal IEnumerable<TRegistration> GetRegistrations<TRegistration>(CoreIOCContainer container, Type? typeOfInstance, string? instanceName, eCoreIOCNameResolving nameResolving)
            where TRegistration : class, ICoreIOCRegistrationBase
        {
            // Open generic definitions need the generic checker; a null type means no
            // assignability filter at all.
            var typeAssignabilityChecker = typeOfInstance == null ? (CoreIOCTypeAssignabilityCheckerBase?)null : (typeOfInstance.IsGenericTypeDefinition
                                                                            ? container.GenericTypeAssignabilityChecker
                                                                            : container.TypeAssignabilityChecker);

            // Try to find named registration
            if (instanceName != null)
            {
                var registrationFound = false;
                // First pass yields every registration stored under this name that is of
                // TRegistration and whose level type is assignable to the requested type.
                foreach (var instanceLevel in this._instanceLevelByTypeOfInstance.Values)
                {
                    if (instanceLevel.TryGetValue(instanceName, out var instance)
                        && instance is TRegistration registration)
                    {
                        if (typeAssignabilityChecker == null
                            || typeAssignabilityChecker.IsAssignable(typeOfInstance!, instanceLevel.TypeOfInstance))
                        {
                            yield return registration;
                            registrationFound = true;
                        }
                    }
                }

                // Just return named registrations if at least one has been found
                if (registrationFound)
                {
                    yield break;
                }
                else if (nameResolving == eCoreIOCNameResolving.NameOnly)
                {
                    yield break;
                }
            }

            // Look for default and (if nesseccary) for all named registrations
            foreach (var instanceLevel in this._instanceLevelByTypeOfInstance.Values)
            {
                // Is there a registration for the default category?
                if (instanceLevel != null && instanceLevel.HasDefaultInstance
                    && instanceLevel.DefaultInstance is TRegistration registration)
                {
                    if (typeAssignabilityChecker == null
                        || typeAssignabilityChecker.IsAssignable(typeOfInstance!, instanceLevel.TypeOfInstance))
                    {
                        yield return registration;
                    }
                }

                // Go through all named registrations?
                if (instanceName == null && nameResolving != eCoreIOCNameResolving.NameOnly)
                {
                    foreach (var instance in instanceLevel!.Values)
                    {
                        if (instance is TRegistration reg)
                        {
                            if (typeAssignabilityChecker == null
                                || typeAssignabilityChecker.IsAssignable(typeOfInstance!, instance.TypeOfInstance))
                            {
                                yield return reg;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An exact key wins. Otherwise only closed generic types use the cache, e.g.
        /// List&lt;int&gt; resolves to the level of List&lt;&gt;; open definitions, non-generic
        /// types and resolveGenericTypeDefinitions false return false.
        /// </summary>
        private bool TryGetInstanceLevel(Type typeOfInstance, [MaybeNullWhen(false)] out InstanceLevel instanceLevel, bool resolveGenericTypeDefinitions)
        {
            if (this._instanceLevelByTypeOfInstance.TryGetValue(typeOfInstance, out instanceLevel))
            {
                return true;
            }

            if (!resolveGenericTypeDefinitions || typeOfInstance.IsGenericTypeDefinition || !typeOfInstance.IsGenericType)
            {
                return false;
            }

            // A null result is cached too, so a missing definition stays remembered until the next
            // new type clears the cache.
            instanceLevel = this._genericTypeDefinitionMapping.GetOrAdd(typeOfInstance, this.GetGenericInstanceLevel!);
            return instanceLevel != null;
        }

        private InstanceLevel? GetGenericInstanceLevel(Type typeOfInstance)
        {
            var genericTypeDefinition = typeOfInstance.GetGenericTypeDefinition();
            return this._instanceLevelByTypeOfInstance.GetValueOrDefault(genericTypeDefinition);
        }

        /// <summary>
        /// Named registrations for one type, keyed by name, plus a separate default slot that can
        /// be set only once.
        /// </summary>
        private sealed class InstanceLevel : Dictionary<String, CoreIOCRegistrationBase>
        {
            private CoreIOCRegistrationBase? _defaultInstance;

            internal Type TypeOfInstance { get; }

            internal bool HasDefaultInstance
            {
                get => this._defaultInstance != null;
            }

            /// <summary>
            /// The getter assumes HasDefaultInstance was checked first; the setter rejects null and
            /// throws CoreMemberAccessNotSupportedException rather than overwrite an existing
            /// default.
            /// </summary>
            internal CoreIOCRegistrationBase DefaultInstance
            {
                get => this._defaultInstance!;
                set
                {
                    if (value == null)
                    {
                        throw new ArgumentNullException(nameof(value));
                    }
                    if (this._defaultInstance != null)
                    {
                        throw new CoreMemberAccessNotSupportedException(this, nameof(this.DefaultInstance));
                    }
                    this._defaultInstance = value;
                }
            }

            public InstanceLevel(Type typeOfInstance)
                : base(CoreIOCContainer.InstanceNameComparer)
            {
                this.TypeOfInstance = typeOfInstance;
                this._defaultInstance = null;
            }
        }
    }
}

using quatelor.Framework.Enums;
using System;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Options for a scope resolver, which can be used to resolve instances through the caller factory.
    /// </summary>
    internal readonly struct CoreIOCCallerFactoryScopeResolverOptions
    {
        #region Properties

        /// <summary>
        /// When a new instance is created under a scope, determines, whether the resulting instance shall be cached under that specific
        /// scope or has to be resolved under its parent scope. Caching it under the parent scope allows the
        /// resulting instance to be shared across multiple scopes.<br/>
        /// If this option is not set, the filters <see cref="eCoreIOCMappingFilter"/> setting will determine whether the instance belongs to
        /// the current or the parent scope instead.
        /// </summary>
        private eCoreTriState OwnedByScope { get; }

        #endregion Properties



        #region Constructors / Destructor

        /// <summary>
        /// Copies the values from a <see cref="CoreIOCScopeOptions"/> template struct.
        /// </summary>
        /// <param name="template">An instance of a <see cref="CoreIOCScopeOptions"/> struct, which contains the desired
        /// values.</param>
        internal CoreIOCCallerFactoryScopeResolverOptions(CoreIOCScopeOptions template)
        {
            OwnedByScope = template.OwnedByScope;
        }

        /// <summary>
        /// Creates a new <see cref="CoreIOCCallerFactoryScopeResolverOptions"/> instance with default values.
        /// </summary>
        public CoreIOCCallerFactoryScopeResolverOptions()
        {
            OwnedByScope = eCoreTriState.False;
        }

        #endregion Constructors / Destructor



        #region Methods

        /// <summary>
        /// Determines how to treat owned by scope definitions.
        /// </summary>
        /// <param name="filter">The filter to be applied when resolving the instance for execution.</param>
        /// <param name="typeOfInstance">The expected type of instance.</param>
        /// <returns>
        /// true, when the instance shall be assigned to the scope.<br/>
        /// false, when the instance shall be assigned to the parent scope.<br/>
        /// null, when parent scopes shall not be used for resolving the instance.
        /// </returns>
        internal eCoreTriState GetOwnedByScope(eCoreIOCMappingFilter filter, Type typeOfInstance)
        {
            // Only the Scoped filter considers ownership. A UseDefault option also opts out, and both cases
            // return UseDefault, so parent scopes are not used.
            if (filter != eCoreIOCMappingFilter.Scoped || OwnedByScope == eCoreTriState.UseDefault)
            {
                return eCoreTriState.UseDefault;
            }

            // A disposable or async-disposable type is always owned by the scope, even when
            // OwnedByScope is False. The scope that disposes it must hold it, so it is never
            // shared through the parent.
            return OwnedByScope == eCoreTriState.True
                || typeof(IDisposable).IsAssignableFrom(typeOfInstance)
                || typeof(IAsyncDisposable).IsAssignableFrom(typeOfInstance)
                    ? eCoreTriState.True
                    : eCoreTriState.False;
        }

        #endregion Methods
    }
}

using quatelor.Framework.Components;
using System;
using System.Diagnostics;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Set of parameters to be used internally.
    /// </summary>
    public sealed class CoreIOCEmptyParameterDictionary : ICoreIOCParameterDictionary
    {
        #region Properties

        /// <summary>
        /// Gets the singleton default instance of <see cref="CoreIOCEmptyParameterDictionary"/>.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static CoreIOCEmptyParameterDictionary DefaultInstance { get; } = new CoreIOCEmptyParameterDictionary();

        #endregion Properties



        #region Constructors / Destructor

        /// <summary>
        /// Creates a new <see cref="CoreIOCEmptyParameterDictionary"/> instance.
        /// </summary>
        private CoreIOCEmptyParameterDictionary()
        {
        }

        #endregion Constructors / Destructor



        #region Methods

        /// <summary>
        /// When a dispatcher injects this set of parameters into a <see cref="CoreIOCContainer"/>, the dispatcher will request the values
        /// of all requested parameters from this method.
        /// </summary>
        /// <param name="name">The param name of a parameter, as requested by the dispatcher, which gets the instance.
        /// <b>Null</b>, if the parameter is instanciated as an item, e.g. within an array or list.</param>
        /// <param name="type">The type of instance to be looked up.<br/>
        /// Dispatchers provide scalar types which can be used to lookup values of the exact same type. This makes the parameter
        /// provider lookup-able via wildcard parameter definitions.</param>
        /// <param name="value">Returns the instance of the request, or <b>null</b>, if no instance matched the request.<br/>
        /// The caller is responsible for instanciation, injection and casting the instance to the requested type as applicable.<br/>
        /// Caching of the results by the dispatcher is permissible.</param>
        /// <returns>True, if the parameter instance was found.<br/>
        /// False, if the parameter instance is not available.</returns>
        public bool TryGetValue(string name, Type type, out object value)
        {
            // A null type is rejected even though the lookup can never succeed. Callers
            // therefore get the same argument checks as with a filled dictionary.
            if (name == null)
            {
                value = null;
                return false;
            }

            if (type is null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            // Every request misses, so the dispatcher always falls back to its own resolution.
            value = null;
            return false;
        }

        #endregion Methods
    }
}

/*
 * Base for typed factories that each create one kind of instance. The non-generic CreateInstance
 * forwards to the typed one. The Type and TypeInfo of TInstance are computed once for each closed
 * generic type and stored in static fields.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
    public abstract class CoreInstanceFactory<TInstance> : ICoreInstanceFactory<TInstance>
    {
        /// <summary>
        /// Static fields in a generic class are separate for each TInstance, so every closed
        /// factory type holds its own type value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly Type _typeOfInstance;

        public abstract TInstance CreateInstance();

        /// <summary>
        /// Forwards to the typed method. Value-type results are boxed to object.
        /// </summary>
        object ICoreInstanceFactory.CreateInstance() => CreateInstance();

        #region Implementation of ICoreInstanceFactory

        /// <inheritdoc/>
        public Type TypeOfInstance => _typeOfInstance;

        /// <inheritdoc/>
        public TypeInfo TypeInfoOfInstance => _typeInfoOfInstance;

        #endregion
        #region Properties

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly TypeInfo _typeInfoOfInstance;

        #endregion

        #region Static Initialization-Constructors

        static CoreInstanceFactory()
        {
            // Computes both values once for each closed type. The nested assignment sets
            // `_typeOfInstance` first and then reads its TypeInfo.
            _typeInfoOfInstance = (_typeOfInstance = typeof(TInstance)).GetTypeInfo();
        }

        #endregion
    }
}

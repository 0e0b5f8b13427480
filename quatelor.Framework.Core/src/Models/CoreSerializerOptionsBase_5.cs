/*
 * Adds the model interface and model class to the serializer options hierarchy. The Type and
 * TypeInfo of each are computed once per closed generic type and returned from sealed overrides,
 * so subclasses cannot replace them. The static constructor fills the four statics from the type
 * arguments; the instance constructor does no work.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Implements a serializer options model.
    /// </summary>
    public abstract class CoreSerializerOptionsBase<TOptionsClass, TOptionsInterface, TConvertModelCallback, TModelInterface, TModelClass>
        : CoreSerializerOptionsBase<TOptionsClass, TOptionsInterface, TConvertModelCallback>
        where TOptionsClass : CoreSerializerOptionsBase<TOptionsClass, TOptionsInterface, TConvertModelCallback, TModelInterface, TModelClass>, TOptionsInterface
        where TOptionsInterface : class, ICoreSerializerOptionsBase<TOptionsInterface, TConvertModelCallback>
        where TConvertModelCallback : Delegate
        where TModelInterface : class
        where TModelClass : class, TModelInterface
    {
        //####################################################################
        //--------------------------------------------------------------------
        #region Constants and Statics

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly Type _typeOfModelInterface;
        /// <summary>
        /// Hidden from debugger views, like the other cached statics here.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly TypeInfo _typeInfoOfModelInterface;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly Type _typeOfModelClass;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly TypeInfo _typeInfoOfModelClass;

        /// <summary>
        /// Runs once for each distinct combination of type arguments, since every closed generic
        /// type has its own static fields; options classes with different model types therefore
        /// report different values.
        /// </summary>
        static CoreSerializerOptionsBase()
        {
            // The inner assignment stores the Type first, and GetTypeInfo is called on that stored
            // value, so both statics describe the same type. For TModelInterface bound to an
            // interface I, _typeOfModelInterface is typeof(I) and _typeInfoOfModelInterface is its
            // TypeInfo.
            _typeInfoOfModelInterface = (_typeOfModelInterface = typeof(TModelInterface)).GetTypeInfo();
            // The same pairing for the model class, which the TModelClass constraint requires to
            // implement TModelInterface.
            _typeInfoOfModelClass = (_typeOfModelClass = typeof(TModelClass)).GetTypeInfo();
        }

        #endregion
        //####################################################################
        //--------------------------------------------------------------------
        #region Properties
        //--------------------------------------------------------------------

        /// <summary>
        /// Gets the <see cref="Type"/> of the model interface.
        /// </summary>
        public sealed override Type TypeOfModelInterface => _typeOfModelInterface;

        /// <summary>
        /// Gets the <see cref="TypeInfo"/> of the model interface.
        /// </summary>
        public sealed override TypeInfo TypeInfoOfModelInterface => _typeInfoOfModelInterface;

        /// <summary>
        /// Gets the <see cref="Type"/> of the model class.
        /// </summary>
        public sealed override Type TypeOfModelClass => _typeOfModelClass;

        /// <summary>
        /// Gets the <see cref="TypeInfo"/> of the model class.
        /// </summary>
        public sealed override TypeInfo TypeInfoOfModelClass => _typeInfoOfModelClass;

        #endregion
        //--------------------------------------------------------------------
        #region Constructor
        //--------------------------------------------------------------------

        /// <summary>
        /// Initializes a new instance of the <see cref="CoreSerializerOptionsBase{TOptionsClass,TOptionsInterface,TConvertModelCallback,TModelInterface,TModelClass}"/> class.
        /// </summary>
        protected CoreSerializerOptionsBase()
        { }

        #endregion
        //####################################################################
    }
}

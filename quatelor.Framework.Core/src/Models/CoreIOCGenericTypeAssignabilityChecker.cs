using quatelor.Framework.Components;
using System;
using System.Collections.Concurrent;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Checks whether one type is assignable to another.
    /// </summary>
    internal sealed class CoreIOCGenericTypeAssignabilityChecker : CoreIOCTypeAssignabilityCheckerBase
    {
        #region Fields

        /// <summary>
        /// The reflection helper, used by the assignability checker.
        /// </summary>
        private readonly ICoreReflectionHelper _reflectionHelper;

        /// <summary>
        /// A cache of gathered results of IsAssignable lookups.
        /// </summary>
        private readonly ConcurrentDictionary<(Type, Type), bool> _isAssignableByType;

        #endregion Fields



        #region Constructors / Destructor

        /// <summary>
        /// Creates a new <see cref="CoreIOCGenericTypeAssignabilityChecker"/> instance.
        /// </summary>
        /// <param name="reflectionHelper">The reflection helper, used by the assignability checker. Must not be null.</param>
        internal CoreIOCGenericTypeAssignabilityChecker(ICoreReflectionHelper reflectionHelper)
        {
            _reflectionHelper = reflectionHelper;
            _isAssignableByType = new ConcurrentDictionary<(Type, Type), bool>();
        }

        #endregion Constructors / Destructor



        #region Methods

        /// <summary>
        /// Determines, whether the type <paramref name="checkedType"/> is assignable to a variable of the
        /// type as the reference type.
        /// </summary>
        /// <param name="referenceType">The reference type.</param>
        /// <param name="checkedType">The type to be checked, whether it can be assigned to variable of the reference type.</param>
        /// <returns>True, when the type of the variable being checked is compatible to that of the reference variable.<br/>
        /// False, when the type of the variable being checked can not be assigned to a variable of the reference type.</returns>
        internal override bool IsAssignable(Type referenceType, Type checkedType)
        {
            // Results are cached per ordered (reference, checked) pair, so swapping the two types
            // gives a separate entry. Under contention GetIsAssignable may run more than once for
            // the same key, and only one result is kept.
            return _isAssignableByType.GetOrAdd((referenceType, checkedType), GetIsAssignable);
        }

        /// <summary>
        /// Determines, whether the type <paramref name="checkedType"/> is assignable to a variable of the
        /// type as the reference type.
        /// </summary>
        /// <param name="key">The pair of reference and checked type as key under which the assignability shall be looked up.</param>
        /// <returns>True, when the type of the variable being checked is compatible to that of the reference variable.<br/>
        /// False, when the type of the variable being checked can not be assigned to a variable of the reference type.</returns>
        private bool GetIsAssignable((Type referenceType, Type checkedType) key)
        {
            var (referenceType, checkedType) = key;
            // The checked type counts as assignable only when the helper finds at least one
            // generic type argument matching the reference type. An empty result means not
            // assignable.
            return _reflectionHelper.GetGenericTypeArguments(checkedType, referenceType).Count > 0;
        }

        #endregion Methods
    }
}

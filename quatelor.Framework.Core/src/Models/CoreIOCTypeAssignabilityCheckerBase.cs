/*
 * Abstract test of whether checkedType can stand for referenceType.
 */
namespace quatelor.Framework.Models
{
    using System;

    internal abstract class CoreIOCTypeAssignabilityCheckerBase
    {
        internal abstract bool IsAssignable(Type referenceType, Type checkedType);
    }
}

/*
 * True when checkedType equals, derives from or implements referenceType, via IsAssignableFrom.
 */
namespace quatelor.Framework.Models
{
    using System;

    internal sealed class CoreIOCTypeAssignabilityChecker : CoreIOCTypeAssignabilityCheckerBase
    {
        internal override bool IsAssignable(Type referenceType, Type checkedType) => referenceType.IsAssignableFrom(checkedType);
    }
}

/*
 * Equality for type and name pairs: types must be identical and names equal under the container's
 * InstanceNameComparer, as the type set requires.
 */
namespace quatelor.Framework.Models
{
    using System;
    using System.Collections.Generic;
    using quatelor.Framework.Components;

    internal sealed class CoreIOCTypeSetComparer : IEqualityComparer<(Type TypeOfInstance, string? InstanceName)>
    {
        internal static CoreIOCTypeSetComparer Default { get; } = new CoreIOCTypeSetComparer();

        private CoreIOCTypeSetComparer()
        {
        }

        public bool Equals((Type TypeOfInstance, string? InstanceName) x, (Type TypeOfInstance, string? InstanceName) y) => x.TypeOfInstance == y.TypeOfInstance && CoreIOCContainer.InstanceNameComparer.Equals(x.InstanceName, y.InstanceName);

        public int GetHashCode((Type TypeOfInstance, string? InstanceName) obj)
        {
            (var instanceType, var instanceName) = obj;
            // The name is hashed with the same comparer used by Equals, so pairs that compare
            // equal also hash equal, which the HashSet needs to find them.
            return CoreHashCode.New.AppendItem(instanceType)
                                   .AppendItem(instanceName, CoreIOCContainer.InstanceNameComparer)
                                   .GetHashCode();
        }
    }
}

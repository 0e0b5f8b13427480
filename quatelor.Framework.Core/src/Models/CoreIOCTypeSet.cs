/*
 * Set of type and instance name pairs, compared by exact type and the container's name comparer;
 * Cleanup empties it.
 */
namespace quatelor.Framework.Models
{
    using System;
    using System.Collections.Generic;

    internal sealed class CoreIOCTypeSet : HashSet<(Type TypeOfInstance, string? InstanceName)>
    {
        internal static void Cleanup(CoreIOCTypeSet instance) => instance!.Clear();

        public CoreIOCTypeSet()
            : base(CoreIOCTypeSetComparer.Default)
        {
        }
    }
}

/*
 * Marks a field, parameter or property as a dependency, with an optional name, an optional flag,
 * an instance name and a name-resolving mode. Both constructors set the same defaults: required,
 * no instance name and the Default resolving mode.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using quatelor.Framework.Enums;


namespace quatelor.Framework.Attributes
{
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property)]
    public sealed class CoreIOCDependencyAttribute : Attribute
    {
        public String DependencyName { get; }


        public Boolean IsOptional { get; set; }

        public String? InstanceName { get; set; }

        public eCoreIOCNameResolving NameResolving { get; set; }


        public CoreIOCDependencyAttribute(String dependencyName)
        {
            if (dependencyName is null)
            {
                throw new ArgumentNullException(nameof(dependencyName));
            }

            this.DependencyName = dependencyName;

            IsOptional = false;
            InstanceName = null;
            NameResolving = eCoreIOCNameResolving.Default;
        }


        /// <summary>
        /// Leaves DependencyName null, unlike the other constructor, which rejects null, so readers
        /// must allow for a missing name.
        /// </summary>
        public CoreIOCDependencyAttribute()
        {
            this.DependencyName = null;

            IsOptional = false;
            InstanceName = null;
            NameResolving = eCoreIOCNameResolving.Default;
        }
    }
}

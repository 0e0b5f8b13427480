/*
 * Carries a resource name for an enum or one of its fields. The constructor rejects null, so
 * ResourceName is never null, though an empty string is accepted.
 */
using System;


namespace quatelor.Framework.Attributes
{
    [AttributeUsage(AttributeTargets.Enum | AttributeTargets.Field)]
    public sealed class CoreEnumLocalizationResourceNameAttribute : Attribute
    {
        public String ResourceName { get; }


        public CoreEnumLocalizationResourceNameAttribute(String resourceName)
        {
            if (resourceName is null)
            {
                throw new ArgumentNullException(nameof(resourceName));
            }

            this.ResourceName = resourceName;
        }
    }
}

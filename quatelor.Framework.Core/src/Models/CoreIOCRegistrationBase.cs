/*
 * Base for container registrations: subclasses supply the instance type, filter, lifetime and
 * generic flag, while the base keeps the optional instance name and derives a route mode from the
 * lifetime.
 */
namespace quatelor.Framework.Models
{
    using quatelor.Framework.Enums;

    internal abstract class CoreIOCRegistrationBase : ICoreIOCRegistrationBase
    {
        public abstract Type TypeOfInstance { get; }

        public abstract eCoreIOCMappingFilter Filter { get; }

        public abstract eCoreIOCLifetime Lifetime { get; }

        public abstract bool IsGenericRegistration { get; }

        public string? InstanceName { get; } // null if it's the default registration

        /// <summary>
        /// Transient, Scoped and Singleton each map to the route mode of the same name; any other
        /// lifetime value falls back to Auto.
        /// </summary>
        internal eCoreIOCRouteMode RouteMode
        {
            get => this.Lifetime switch
            {
                eCoreIOCLifetime.Transient => eCoreIOCRouteMode.Transient,
                eCoreIOCLifetime.Scoped => eCoreIOCRouteMode.Scoped,
                eCoreIOCLifetime.Singleton => eCoreIOCRouteMode.Singleton,
                _ => eCoreIOCRouteMode.Auto
            };
        }

        protected CoreIOCRegistrationBase(string? instanceName)
        {
            this.InstanceName = instanceName;
        }
    }
}

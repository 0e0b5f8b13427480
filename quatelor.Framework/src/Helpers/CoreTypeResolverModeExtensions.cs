using JetBrains.Annotations;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Helpers
{
    /// <summary>
    /// Class CoreTypeResolverModeExtensions.
    /// </summary>
    [PublicAPI]
    public static class CoreTypeResolverModeExtensions
    {
        #region Methods

        /// <summary>
        /// Returns the specified value if defined, otherwise the specified default value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="default">The default value.</param>
        /// <returns><see cref="eCoreTypeResolverMode"/> instance.</returns>
        /// <exception cref="CoreArgumentOutOfRangeException">
        /// If the specified <paramref name="default"/> value is equal to "eCoreTypeResolverMode.Default",
        /// or the specified value and the specified default value are not defined.
        /// </exception>
        public static eCoreTypeResolverMode Resolve(
            this eCoreTypeResolverMode value, eCoreTypeResolverMode @default)
        {
            // UseDefault cannot serve as the fallback, since it would then resolve to itself.
            if (@default == eCoreTypeResolverMode.Default)
            {
                throw new CoreArgumentOutOfRangeException(nameof(@default), @default);
            }

            // Only the three concrete modes pass through; any other numeric value is rejected.
            return value switch
            {
                eCoreTypeResolverMode.Default => @default,
                eCoreTypeResolverMode.AssemblySimpleName or eCoreTypeResolverMode.TypeFullName or eCoreTypeResolverMode.AssemblyQualifiedName => value,
                _ => throw new CoreArgumentOutOfRangeException(nameof(value), value)
            };
        }
        #endregion
    }
}

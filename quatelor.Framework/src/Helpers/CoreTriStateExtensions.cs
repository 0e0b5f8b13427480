using JetBrains.Annotations;
using quatelor.Framework.Enums;

namespace quatelor.Framework.Helpers
{
    /// <summary>
    /// Class CoreTriStateExtensions.
    /// </summary>
    [PublicAPI]
    public static class CoreTriStateExtensions
    {
        #region Methods

        #region ToTriState
        /// <summary>
        /// Returns the specified object converted to a <see cref="eCoreTriState"/>
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns><see cref="eCoreTriState"/> instance.</returns>
        public static eCoreTriState ToTriState(this bool value) =>
            value ? eCoreTriState.True : eCoreTriState.False;

        /// <summary>
        /// Returns the specified object converted to a <see cref="eCoreTriState"/>
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="invert">Whether to invert the conversion.</param>
        /// <returns><see cref="eCoreTriState"/> instance.</returns>
        public static eCoreTriState ToTriState(this bool value, bool invert) => invert
            ? value ? eCoreTriState.False : eCoreTriState.True
            : value
            ? eCoreTriState.True
            : eCoreTriState.False;

        /// <summary>
        /// Returns the specified object converted to a <see cref="eCoreTriState"/>
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns><see cref="eCoreTriState"/> instance.</returns>
        public static eCoreTriState ToTriState(this bool? value) =>
            value == null
                ? eCoreTriState.UseDefault
                : value.Value ? eCoreTriState.True : eCoreTriState.False;

        /// <summary>
        /// Returns the specified object converted to a <see cref="eCoreTriState"/>
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="invert">Whether to invert the conversion.</param>
        /// <returns><see cref="eCoreTriState"/> instance.</returns>
        public static eCoreTriState ToTriState(this bool? value, bool invert) =>
            value == null ? eCoreTriState.UseDefault : value.Value.ToTriState(invert);
        #endregion

        #region ToNullableBoolean
        /// <summary>
        /// Returns the specified object converted to a <see cref="Nullable{Boolean}"/>
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns><see cref="Nullable{Boolean}"/> instance.</returns>
        public static bool? ToNullableBoolean(this eCoreTriState value)
        {
            // Values not defined in the enum map to null, the same as UseDefault.
            return value switch
            {
                eCoreTriState.False => false,
                eCoreTriState.True => true,
                eCoreTriState.UseDefault => null,
                _ => null
            };
        }

        /// <summary>
        /// Returns the specified object converted to a <see cref="Nullable{Boolean}"/>
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="invert">Whether to invert the conversion.</param>
        /// <returns><see cref="Nullable{Boolean}"/> instance.</returns>
        public static bool? ToNullableBoolean(this eCoreTriState value, bool invert)
        {
            // Inversion applies only to True and False; UseDefault and unknown values stay null.
            return value switch
            {
                eCoreTriState.False => invert,
                eCoreTriState.True => !invert,
                eCoreTriState.UseDefault => null,
                _ => null
            };
        }
        #endregion

        #region ToBoolean
        /// <summary>
        /// Returns the specified object converted to a <see cref="Boolean"/>
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns><see cref="Boolean"/> instance.</returns>
        public static bool ToBoolean(this eCoreTriState value, bool defaultValue)
        {
            // Undefined enum values fall back to defaultValue instead of throwing.
            return value switch
            {
                eCoreTriState.UseDefault => defaultValue,
                eCoreTriState.False => false,
                eCoreTriState.True => true,
                _ => defaultValue
            };
        }

        /// <summary>
        /// Returns the specified object converted to a <see cref="Boolean"/>
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="invert">Whether to invert the conversion.</param>
        /// <returns><see cref="Boolean"/> instance.</returns>
        public static bool ToBoolean(this eCoreTriState value, bool defaultValue, bool invert)
        {
            // defaultValue is returned as given and is not inverted; only explicit True and False
            // are flipped.
            return value switch
            {
                eCoreTriState.UseDefault => defaultValue,
                eCoreTriState.False => invert,
                eCoreTriState.True => !invert,
                _ => defaultValue
            };
        }
        #endregion
        #endregion
    }
}

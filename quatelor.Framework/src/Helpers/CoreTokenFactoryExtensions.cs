using System;
using quatelor.Framework.Models;

namespace quatelor.Framework.Helpers
{
    /// <summary>
    /// Class CoreTokenFactoryExtensions.
    /// </summary>
    public static class CoreTokenFactoryExtensions
    {
        #region Deconstructors

        /// <summary>
        /// Deconstructs the specified token of a value according to the following pattern.
        /// </summary>
        /// <example>
        /// var (token, value) = coreOwnerToken;
        /// </example>
        /// <exception cref="ArgumentNullException">
        /// If <paramref name="inToken"/> is equal to <see langword="null"/>.
        /// </exception>
        public static void Deconstruct<TInstance>(
            this ICoreOwnerToken<TInstance> inToken,
            out ICoreOwnerToken token,
            out TInstance instance)
        {
            // An extension method can be called on a null reference, so the null check is
            // explicit.
            if (inToken == null)
            {
                throw new ArgumentNullException(nameof(inToken));
            }

            // The token is returned alongside its instance so that `var (token, value) = ...`
            // keeps both.
            token = inToken;
            instance = inToken.Instance;
        }

        /// <summary>
        /// Deconstructs the value of a specified token.
        /// </summary>
        /// <remarks>
        /// Unlike other deconstructors, this method returns the token to allow LINQ queries to invoke it.
        /// </remarks>
        /// <example>
        /// var value = token.Deconstruct();
        /// </example>
        /// <exception cref="ArgumentNullException">
        /// If <paramref name="inToken"/> is equal to <see langword="null"/>.
        /// </exception>
        public static ICoreOwnerToken Deconstruct<TInstance>(
            this ICoreOwnerToken<TInstance> inToken,
            out TInstance instance)
        {
            if (inToken == null)
            {
                throw new ArgumentNullException(nameof(inToken));
            }

            // Returning the token in addition to setting the out value lets this be used inside
            // expressions such as LINQ queries.
            instance = inToken.Instance;

            return inToken;
        }
        #endregion
    }
}

using System;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Default implementation of <see cref="ICoreSecureArray{TValue}"/>. It is guaranteed that <see cref="ICoreSecureArray{TValue}.Value"/> cannot be <see langword="null"/>.
    /// </summary>
    /// <typeparam name="TValue">The type of array to wrap.</typeparam>
    public sealed class CoreSecureArray<TValue> : CoreSecureArrayBase<TValue> where TValue : struct
    {
        /// <summary>
        /// Span input is always copied.
        /// </summary>
        public CoreSecureArray(Span<TValue> value) : base(value)
        {
        }

        public CoreSecureArray(ReadOnlySpan<TValue> value) : base(value)
        {
        }

        public CoreSecureArray(ArraySegment<TValue> value) : base(value)
        {
        }

        /// <summary>
        /// ownsArray defaults to false, so the array is copied unless the caller explicitly hands
        /// over ownership.
        /// </summary>
        public CoreSecureArray(TValue[] value, NCObject _ = null, Boolean ownsArray = false) : base(value, ownsArray)
        {
        }
    }
}

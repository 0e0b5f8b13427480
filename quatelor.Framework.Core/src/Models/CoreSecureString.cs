using System;
using System.Runtime.CompilerServices;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Implementation of <see cref="ICoreSecureString"/> representing a <see langword="token"/> or <see langword="passphrase"/> to be used as secure string protected from memory dumps.
    /// </summary>
    public sealed class CoreSecureString : CoreSecureArrayBase<Char>, ICoreSecureString
    {
        /// <summary>
        /// Span input is copied. The source stays intact and is not wiped by this wrapper.
        /// </summary>
        public CoreSecureString(Span<Char> value) : base(value)
        {
        }

        public CoreSecureString(ReadOnlySpan<Char> value) : base(value)
        {
        }

        /// <summary>
        /// With ownsArray true, the caller's Char array itself is wiped on Dispose.
        /// </summary>
        public CoreSecureString(Char[] value, NCObject _ = null, Boolean ownsArray = false) : base(value, ownsArray)
        {
        }

        public CoreSecureString(ArraySegment<Char> value) : base(value)
        {
        }
    }
}

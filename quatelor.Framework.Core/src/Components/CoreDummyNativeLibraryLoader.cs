using System;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
    /// <summary>
    ///     Native library loader that simulates an unsupported platform.
    ///     Loading any library throws a <see cref="PlatformNotSupportedException"/>.
    /// </summary>
    public sealed class CoreDummyNativeLibraryLoader : ICoreNativeLibraryLoader
    {
        /// <inheritdoc />
        public bool IsPlatformSupported => false;

        /// <inheritdoc />
        public ICoreOwnerToken<ICoreNativeLibrary> LoadNativeLibrary(string fileName)
        {
            // Callers should check IsPlatformSupported first, since every load attempt throws.
            throw new PlatformNotSupportedException();
        }
    }
}

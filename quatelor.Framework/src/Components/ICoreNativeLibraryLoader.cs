/*
 * Declares a loader that reports whether the platform is supported and loads a native library by
 * file name, returning it inside an owner token.
 */
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
    public interface ICoreNativeLibraryLoader
    {

        /// <summary>
        /// IsPlatformSupported
        /// </summary>
        bool IsPlatformSupported { get; }

        /// <summary>
        /// LoadNativeLibrary
        /// </summary>
        ICoreOwnerToken<ICoreNativeLibrary> LoadNativeLibrary(string fileName);

    }

}

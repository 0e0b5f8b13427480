using System;
using System.Runtime.InteropServices;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// Loads native libraries through the runtime's <see cref="NativeLibrary"/>, on every platform;
    /// disposing the returned token frees the library.
    /// </summary>
    public class CoreNativeLibraryLoader : ICoreNativeLibraryLoader
    {
        private readonly ICoreOwnerTokenFactory _tokenFactory;

        public CoreNativeLibraryLoader(ICoreOwnerTokenFactory tokenFactory)
        {
            _tokenFactory = tokenFactory ?? throw new ArgumentNullException(nameof(tokenFactory));
        }

        public virtual bool IsPlatformSupported => true;

        /// <summary>
        /// The file name is searched as the platform does, e.g. "libz.so.1".
        /// </summary>
        public ICoreOwnerToken<ICoreNativeLibrary> LoadNativeLibrary(string fileName)
        {
            if (fileName is null) throw new ArgumentNullException(nameof(fileName));

            IntPtr handle = Load(fileName);

            return _tokenFactory.RelayToken.WithInstance<ICoreNativeLibrary>(new CoreNativeLibrary(fileName, handle)).Call(Free).Create();
        }

        protected virtual IntPtr Load(string fileName)
            => NativeLibrary.TryLoad(fileName, out IntPtr handle) ? handle : throw new CoreLoadNativeLibraryFailedException(Marshal.GetLastPInvokeError(), fileName);

        protected virtual void Free(ICoreNativeLibrary library) => NativeLibrary.Free(library.Handle);
    }
}

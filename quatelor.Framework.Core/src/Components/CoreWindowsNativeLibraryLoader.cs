/*
 * Gives the base native library loader its Windows Load and Free hooks. Load calls LoadLibraryEx
 * with no file handle and flags 0. A zero handle becomes an exception carrying the last Win32
 * error code and the file name.
 */
using System;
using System.Runtime.InteropServices;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// Loads native libraries with the Windows API (LoadLibraryEx and FreeLibrary).
    /// </summary>
    public sealed class CoreWindowsNativeLibraryLoader : CoreNativeLibraryLoader
    {
        public CoreWindowsNativeLibraryLoader(ICoreOwnerTokenFactory tokenFactory) : base(tokenFactory)
        {
        }

        /// <summary>
        /// This reports whether the process runs on Windows.
        /// </summary>
        public override bool IsPlatformSupported => OperatingSystem.IsWindows();

        protected override IntPtr Load(string fileName)
        {
            IntPtr handle = NativeMethods.LoadLibraryEx(fileName, NativeMethods.ZeroPointer, 0);

            return handle != NativeMethods.ZeroPointer ? handle : throw new CoreLoadNativeLibraryFailedException(Marshal.GetLastWin32Error(), fileName);
        }

        protected override void Free(ICoreNativeLibrary library) => NativeMethods.FreeLibrary(library.Handle);
    }
}

using System;
using System.Runtime.InteropServices;
using JetBrains.Annotations;

// ReSharper disable once CheckNamespace
namespace quatelor.Framework.Helpers;

/// <summary>
///     Defines some native methods to load native libraries.
/// </summary>
internal static class NativeMethods
{
    /// <summary>
    ///     The method loads the pointed library as a Windows module.
    /// </summary>
    /// <param name="lpLibFileName">The file name of the module to load.</param>
    /// <param name="hFile">This parameter is reserved for future use. It must be NULL.</param>
    /// <param name="dwFlags">The loading option for this module.</param>
    /// <returns>
    ///     If the function succeeds, the return value is a handle to the module.
    ///     If the function fails, the return value is NULL. To get extended error information, call the GetLastError function.
    /// </returns>
    [DllImport("kernel32.dll", EntryPoint = "LoadLibraryEx", CharSet = CharSet.Unicode, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern IntPtr LoadLibraryEx(string lpLibFileName,
        IntPtr hFile,
        uint dwFlags);

    /// <summary>
    ///     Frees the loaded a native library.
    /// </summary>
    /// <param name="hLibModule">A handle to the loaded library module.</param>
    /// <returns>If the function succeeds, the return value is nonzero. If the function fails, the return value is zero.</returns>
    [DllImport("kernel32.dll", EntryPoint = "FreeLibrary", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern bool FreeLibrary(IntPtr hLibModule);

    /// <summary>
    ///     The method retrieves the address of an exported function or variable from the specified dynamic-library (DLL).
    /// </summary>
    /// <param name="hModule">
    ///     A handle to the DLL module that contains the function or variable.
    ///     The LoadLibrary, LoadLibraryEx, LoadPackagedLibrary, or GetModuleHandle function returns this handle.
    /// </param>
    /// <param name="lpProcName">
    ///     The function or variable name, or the function's ordinal value. If this parameter is an ordinal value,
    ///     it must be in the low-order word; the high-order word must be zero.
    /// </param>
    /// <returns>
    ///     If the function succeeds, the return value is the address of the exported function or variable.
    ///     If the function fails, the return value is NULL. To get extended error information, call GetLastError.
    ///     If the function succeeds, the return value is the address of the exported function or variable.
    /// </returns>
    [DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern IntPtr GetProcAddress(IntPtr hModule,
        [NotNull] string lpProcName);

    /// <summary>
    /// LoadLibraryEx and GetProcAddress return NULL on failure, so callers compare their results
    /// against this zero pointer. When it matches, Marshal.GetLastWin32Error holds the cause,
    /// because the imports set SetLastError.
    /// </summary>
    internal static readonly IntPtr ZeroPointer = IntPtr.Zero;
}

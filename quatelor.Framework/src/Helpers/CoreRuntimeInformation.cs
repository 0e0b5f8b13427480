/*
 * Detects WebAssembly and browser hosts by asking RuntimeInformation.IsOSPlatform about custom
 * OSPlatform values built from fixed names; IsWebAssembly is true when any of the three
 * WebAssembly names matches.
 */
using JetBrains.Annotations;
using System.Runtime.InteropServices;

namespace quatelor.Framework.Helpers
{
    /// <summary>
    /// Class CoreRuntimeInformation.
    /// </summary>
    [PublicAPI]
    public static class CoreRuntimeInformation
    {
        #region ReadOnly

        public static OSPlatform WebAssemblyOSPlatform { get; } = OSPlatform.Create("WEBASSEMBLY");

        public static OSPlatform WasmOSPlatform { get; } = OSPlatform.Create("WASM");

        public static OSPlatform WasiOSPlatform { get; } = OSPlatform.Create("WASI");

        public static OSPlatform BrowserOSPlatform { get; } = OSPlatform.Create("BROWSER");

        #endregion

        #region Methods

        public static bool IsWebAssembly() =>
            RuntimeInformation.IsOSPlatform(WebAssemblyOSPlatform) ||
            RuntimeInformation.IsOSPlatform(WasmOSPlatform) ||
            RuntimeInformation.IsOSPlatform(WasiOSPlatform);

        /// <summary>
        /// A call with no arguments binds to the parameterless overload. Since &amp;&amp; binds
        /// tighter than ||, the browser check counts only when orBrowser is true.
        /// </summary>
        public static bool IsWebAssembly(NCObject? _ = null, bool orBrowser = false) =>
            IsWebAssembly() || orBrowser && IsBrowser();

        public static bool IsBrowser() => RuntimeInformation.IsOSPlatform(BrowserOSPlatform);

        #endregion
    }
}

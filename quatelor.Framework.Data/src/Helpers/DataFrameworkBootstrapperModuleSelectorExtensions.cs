using System;
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;

namespace quatelor.Framework.Helpers
{
	/// <summary>
	/// Extensions for registering modules.
	/// </summary>
	[CLSCompliant(true)]
	public static class DataFrameworkBootstrapperModuleSelectorExtensions
	{
		//extensions

		/// <summary>
		/// Returns the Framework.Data module selector.
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="moduleRegistry"/> = <see langword="null"/>.</exception>
		public static DataFrameworkBootstrapperModuleSelector DataFramework(this ICoreBootstrapperModuleRegistry moduleRegistry) {
			// Checked before construction so the exception names this extension's parameter rather
			// than the constructor's.
			if (moduleRegistry == null) {
				throw new ArgumentNullException(nameof(moduleRegistry));
			}
			return new(moduleRegistry);
		}

	}
}

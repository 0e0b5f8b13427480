using System;
using quatelor.Framework.Components;
using quatelor.Framework.Helpers;

namespace quatelor.Framework.Fluent
{
	/// <summary>
	/// A fluent selector used to select and register modules for this framework.
	/// </summary>
	[CLSCompliant(true)]
	public readonly struct DataFrameworkBootstrapperModuleSelector
	{
		//initialization

		/// <summary>
		/// Initializes the selector
		/// using a specified module registry.
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="moduleRegistry"/> = <see langword="null"/>.</exception>
		public DataFrameworkBootstrapperModuleSelector(ICoreBootstrapperModuleRegistry moduleRegistry)
		{
			// Checked here because a default instance of this struct still has a null
			// ModuleRegistry; only this constructor guarantees a non-null value.
			if (moduleRegistry == null)
			{
				throw new ArgumentNullException(nameof(moduleRegistry));
			}
			ModuleRegistry = moduleRegistry;
		}

		//properties

		/// <summary>
		/// Gets the used module registry.
		/// </summary>
		public ICoreBootstrapperModuleRegistry ModuleRegistry { get; }
	}
}

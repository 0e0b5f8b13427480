using quatelor.Framework.Components;
using quatelor.Framework.Fluent;

namespace quatelor.Framework.Helpers
{
	/// <summary>
	/// Extensions for registering modules.
	/// </summary>
	public static class CoreFrameworkBootstrapperModuleSelectorExtensions
	{
		/// <summary>
		/// Returns the core framework module selector.
		/// </summary>
		public static CoreFrameworkBootstrapperModuleSelector CoreFramework(this ICoreBootstrapperModuleRegistry moduleRegistry)
		{
			if (moduleRegistry == null)
			{
				throw new ArgumentNullException(nameof(moduleRegistry));
			}
			return new(moduleRegistry);
		}
	}
}

using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace quatelor
{
	/// <summary>
	/// Partial class for updating the assembly info of the application.
	/// </summary>
	[ExcludeFromCodeCoverage]
	[DebuggerStepThrough]
	internal static class ProductAssemblyInfo
	{
		//constants

		/// <summary>
		/// The title of the product.
		/// </summary>
		public const string Title = $"{CompanyAssemblyInfo.Name} Framework Data";
		/// <summary>
		/// The name of the product.
		/// </summary>
		public const string Product = "Framework Data";
		/// <summary>
		/// The UI culture: <value>default</value> for the neutral language, only used if an assembly has satellites.
		/// </summary>
		public const string Culture = "";
		/// <summary>
		/// The short version.
		/// </summary>
		public const string Version = "7.1.0";
		private const string BuildId = "";
		/// <summary>
		/// The full version.
		/// </summary>
		public const string FileVersion = Version;
		/// <summary>
		/// Determines whether the assembly can be used by <i>CLS-Compliant</i> applications
		/// (see <see cref="CLSCompliantAttribute"/>).
		/// </summary>
		public const bool ClsCompliant = true;
		/// <summary>
		/// The configuration: used for <see cref="AssemblyConfigurationAttribute"/>.
		/// </summary>
		public const string Configuration = "RELEASE";

	}
}

using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace quatelor
{
	/// <summary>
	/// Partial class for accessing the assembly info of the current company.
	/// </summary>
	[ExcludeFromCodeCoverage]
	[DebuggerStepThrough]
	internal static class CompanyAssemblyInfo
	{
		//constants

		private const string CopyrightYear = "2024";
		/// <summary>
		/// The name of the company.
		/// </summary>
		public const string Name = "prirelin";
		/// <summary>
		/// The copyright.
		/// </summary>
		public const string Copyright = $"Copyright © {Name} 2004 - {CopyrightYear}";
		/// <summary>
		/// The trademark.
		/// </summary>
		public const string Trademark = "";
		/// <summary>
		/// Determines whether the assembly can be used by <i>CLS-Compliant</i> applications
		/// (see <see cref="CLSCompliantAttribute"/>).
		/// </summary>
		public const bool DefaultClsCompliant = true;
		/// <summary>
		/// The neutral language.
		/// </summary>
		public const string NeutralLanguage = "en-US";
	}
}

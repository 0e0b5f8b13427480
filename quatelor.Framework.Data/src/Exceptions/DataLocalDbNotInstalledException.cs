using System;
using System.Globalization;
using quatelor.Framework.Helpers;
using quatelor.Framework.Resources;

namespace quatelor.Framework.Exceptions
{
	/// <summary>
	/// The exception that is thrown when LocalDB is not installed.
	/// </summary>
	[CLSCompliant(true)]
	public class DataLocalDbNotInstalledException : Exception
	{
		//constants

		/// <summary>
		/// Formats <see cref="DataErrorMessags.LocalDbNotInstalled_Format"/>
		/// if <paramref name="version"/> is not <see langword="null"/>,<br/>
		/// otherwise returns <see cref="DataErrorMessags.LocalDbNotInstalled"/>.
		/// </summary>
		private static string FormatMessage(Version version)
		{
			// Without a version the plain message is used; with one, the short form of the version
			// is inserted into the format text.
			return version == null
				? DataErrorMessags.LocalDbNotInstalled
				: string.Format(CultureInfo.CurrentCulture, DataErrorMessags.LocalDbNotInstalled_Format, version.ToShortString());
		}

		//initialization

		/// <summary>
		/// Initializes the exception.
		/// </summary>
		public DataLocalDbNotInstalledException()
			: base(FormatMessage(null))
		{
		}

		/// <summary>
		/// Initializes the exception using the version.
		/// </summary>
		public DataLocalDbNotInstalledException(Version version)
			: base(FormatMessage(version))
		{
			// Version stays null in the constructors that take no version, so a null Version means
			// the version was unknown.
			Version = version;
		}

		/// <summary>
		/// Initializes the exception with an inner exception.
		/// </summary>
		public DataLocalDbNotInstalledException(Exception innerException)
			: base(FormatMessage(null), innerException)
		{
		}

		/// <summary>
		/// Initializes the exception using the version.
		/// </summary>
		public DataLocalDbNotInstalledException(Version version, Exception innerException)
			: base(FormatMessage(version), innerException)
		{
			Version = version;
		}

		//properties

		/// <summary>
		/// The version of LocalDB.
		/// </summary>
		public Version Version
		{
			get;
		}

	}
}

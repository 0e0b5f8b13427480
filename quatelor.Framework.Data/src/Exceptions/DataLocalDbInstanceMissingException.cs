using System;
using System.Globalization;
using quatelor.Framework.Resources;

namespace quatelor.Framework.Exceptions
{
	/// <summary>
	/// The exception that is thrown when a LocalDB instance does not exist.
	/// </summary>
	[CLSCompliant(true)]
	public class DataLocalDbInstanceMissingException : Exception
	{
		//constants

		/// <summary>
		/// Formats <see cref="DataErrorMessags.LocalDbInstanceMissing_Format"/>.
		/// </summary>
		private static string FormatMessage(string instanceName)
		{
			// The instance name goes into the message as given; a null name is formatted as empty
			// text rather than throwing.
			return string.Format(CultureInfo.CurrentCulture, DataErrorMessags.LocalDbInstanceMissing_Format, instanceName);
		}

		//initialization

		/// <summary>
		/// Initializes the exception using the name of the instance.
		/// </summary>
		public DataLocalDbInstanceMissingException(string instanceName)
			: base(FormatMessage(instanceName))
		{
			// Kept as a property so handlers can read the instance name without parsing the
			// message.
			InstanceName = instanceName;
		}

		/// <summary>
		/// Initializes the exception using the name of the instance.
		/// </summary>
		public DataLocalDbInstanceMissingException(string instanceName, Exception innerException)
			: base(FormatMessage(instanceName), innerException)
		{
			InstanceName = instanceName;
		}

		//properties

		/// <summary>
		/// The name of the LocalDB instance.
		/// </summary>
		public string InstanceName
		{
			get;
		}
	}
}

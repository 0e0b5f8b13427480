using System;
using System.Globalization;
using quatelor.Framework.Resources;

namespace quatelor.Framework.Exceptions
{
	/// <summary>
	/// The exception that is thrown when a LocalDB instance can not be deleted because it is running.
	/// </summary>
	[CLSCompliant(true)]
	public class DataLocalDbCanNotDeleteRunningInstanceException : Exception
	{
		//constants

		/// <summary>
		/// Formats <see cref="DataErrorMessags.LocalDbCanNotDeleteRunningInstance_Format"/>.
		/// </summary>
		private static string FormatMessage(string instanceName)
		{
			// The instance name goes into the message as given; a null name is formatted as empty
			// text rather than throwing.
			return string.Format(CultureInfo.CurrentCulture, DataErrorMessags.LocalDbCanNotDeleteRunningInstance_Format, instanceName);
		}

		//initialization

		/// <summary>
		/// Initializes the exception using the name of the instance.
		/// </summary>
		public DataLocalDbCanNotDeleteRunningInstanceException(string instanceName)
			: base(FormatMessage(instanceName))
		{
			// Kept as a property so handlers can read the instance name without parsing the
			// message.
			InstanceName = instanceName;
		}

		/// <summary>
		/// Initializes the exception using the name of the instance.
		/// </summary>
		public DataLocalDbCanNotDeleteRunningInstanceException(string instanceName, Exception innerException)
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

using System;
using System.Data;

namespace quatelor.Framework.Attributes
{
	/// <summary>
	/// Assigns a command text to contracts.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true, Inherited = false)]
	[CLSCompliant(true)]
	public sealed class DataCommandAttribute : Attribute
	{
		//instance fields

		private readonly CommandType? _commandType;

		//initialization

		/// <summary>
		/// Initializes the attribute using the command text and no connection type.
		/// </summary>
		public DataCommandAttribute(string commandText) {
			// A null TypeOfConnection means the command is not tied to one connection type.
			TypeOfConnection = null;
			CommandText = commandText;
			// A null command type leaves the choice of command type to whoever reads the
			// attribute.
			_commandType = null;
		}

		/// <summary>
		/// Initializes the attribute using the command text and the command type and no connection type.
		/// </summary>
		public DataCommandAttribute(string commandText, CommandType commandType) {
			TypeOfConnection = null;
			CommandText = commandText;
			_commandType = commandType;
		}

		/// <summary>
		/// Initializes the attribute using the connection type and the command text.
		/// </summary>
		public DataCommandAttribute(Type typeOfConnection, string commandText) {
			// Several attributes may sit on one contract, so each connection type can carry its
			// own command text.
			TypeOfConnection = typeOfConnection;
			CommandText = commandText;
			_commandType = null;
		}

		/// <summary>
		/// Initializes the attribute using the connection type, the command text and the command type.
		/// </summary>
		public DataCommandAttribute(Type typeOfConnection, string commandText, CommandType commandType) {
			TypeOfConnection = typeOfConnection;
			CommandText = commandText;
			_commandType = commandType;
		}

		//properties

		/// <summary>
		/// Gets the type of connection.
		/// </summary>
		public Type TypeOfConnection {
			get;
		}

		/// <summary>
		/// Gets the command text.
		/// </summary>
		public string CommandText {
			get;
		}

		/// <summary>
		/// Gets the type of command.
		/// </summary>
		public CommandType? CommandType => _commandType;
	}
}

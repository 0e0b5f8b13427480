using System;

namespace quatelor.Framework.Attributes
{
	/// <summary>
	/// Assigns a target table to contracts.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true)]
	[CLSCompliant(true)]
	public sealed class DataTableAttribute : Attribute
	{
		/// <summary>
		/// Initializes the attribute without the connection type and using the table name <paramref name="tableName"/>.
		/// </summary>
		public DataTableAttribute(string tableName) {
			// A null TypeOfConnection means the table name applies to any connection type.
			TypeOfConnection = null;
			TableName = tableName;
		}

		/// <summary>
		/// Initializes the attribute using the connection type <paramref name="typeOfConnection"/>
		/// and the table name <paramref name="tableName"/>.
		/// </summary>
		public DataTableAttribute(Type typeOfConnection, string tableName) {
			// Several attributes are allowed, so each connection type can map a contract to its
			// own table.
			TypeOfConnection = typeOfConnection;
			TableName = tableName;
		}

		/// <summary>
		/// Gets the type of connection.
		/// </summary>
		public Type TypeOfConnection {
			get;
		}

		/// <summary>
		/// Gets the table name.
		/// </summary>
		public string TableName {
			get;
		}
	}
}

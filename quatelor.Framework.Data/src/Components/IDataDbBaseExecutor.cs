/*
 * Describes the ADO.NET steps for running a command. A command is created on a connection and
 * optional transaction and given its text, type and timeout. It then runs as a non-query or a
 * reader, after which rows and result sets are stepped through. Each execute and read step has a
 * sync and an async form that take a CancellationToken.
 */
using System;
using System.Data;
using quatelor.Framework.ValueConverters;

namespace quatelor.Framework.Components
{
	/// <summary>
	/// Provide services for executing database commands.
	/// </summary>
	[CLSCompliant(true)]
	public interface IDataDbBaseExecutor
	{
		System.Data.IDbCommand CreateCommand(IDbConnection connection, IDbTransaction transaction);

		void SetupCommand(IDbCommand command, string commandText, CommandType? commandType, TimeSpan? commandTimeout);

		int ExecuteNonQuery(IDbCommand command, System.Threading.CancellationToken cancellationToken);

		System.Threading.Tasks.Task<int> ExecuteNonQueryAsync(IDbCommand command, System.Threading.CancellationToken cancellationToken);

		IDataReader ExecuteReader(IDbCommand command, CommandBehavior? commandBehavior
			, System.Threading.CancellationToken cancellationToken);

		System.Threading.Tasks.Task<IDataReader> ExecuteReaderAsync(IDbCommand command, CommandBehavior? commandBehavior
			, System.Threading.CancellationToken cancellationToken);

		bool ReaderRead(IDataReader reader, System.Threading.CancellationToken cancellationToken);

		System.Threading.Tasks.Task<bool> ReaderReadAsync(IDataReader reader, System.Threading.CancellationToken cancellationToken);

		bool NextResult(IDataReader reader, System.Threading.CancellationToken cancellationToken);

		System.Threading.Tasks.Task<bool> NextResultAsync(IDataReader reader, System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Ordinal is the IDataReader column index, and valueConverter turns that raw field into
		/// TValue.
		/// </summary>
		TValue ReadFieldFromReader<TValue>(IDataReader reader, int ordinal, IDataMemberValueConverter<TValue> valueConverter);
	}
}

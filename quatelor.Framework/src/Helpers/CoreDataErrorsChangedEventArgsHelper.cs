using System;
using System.Collections.Concurrent;
using System.ComponentModel;

namespace quatelor.Framework.Helpers
{
	/// <summary>
	/// Helper to cache <see cref="DataErrorsChangedEventArgs"/>
	/// </summary>
	public static class CoreDataErrorsChangedEventArgsHelper
	{
		/// <summary>
		/// One instance for a null property name, since a dictionary cannot hold a null key.
		/// </summary>
		private static readonly DataErrorsChangedEventArgs _defaultEventArgs;
		private static readonly ConcurrentDictionary<string, DataErrorsChangedEventArgs> _sharedEventArgs;

		/// <summary>
		/// Initializes the <see cref="CoreDataErrorsChangedEventArgsHelper"/> class.
		/// </summary>
		static CoreDataErrorsChangedEventArgsHelper()
		{
			_defaultEventArgs = new DataErrorsChangedEventArgs(null);
			// Ordinal comparison keeps names that differ only in case as separate entries.
			_sharedEventArgs = new ConcurrentDictionary<string, DataErrorsChangedEventArgs>(StringComparer.Ordinal);
		}

		/// <summary>
		/// Gets cached <see cref="DataErrorsChangedEventArgs"/>
		/// </summary>
		/// <param name="propertyName">The name of the property that changed.</param>
		/// <returns>A <see cref="DataErrorsChangedEventArgs"/>.</returns>
		public static DataErrorsChangedEventArgs GetShared(string? propertyName)
		{
			// The same instance is returned for every call with the same name, so handlers must
			// not rely on receiving a fresh object.
			return propertyName != null ? _sharedEventArgs.GetOrAdd(propertyName, CreateShared) : _defaultEventArgs;
		}

		private static DataErrorsChangedEventArgs CreateShared(string propertyName)
		{
			return new DataErrorsChangedEventArgs(propertyName);
		}
	}
}

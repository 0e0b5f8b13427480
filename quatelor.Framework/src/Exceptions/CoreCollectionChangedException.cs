/*
 * Builds an InvalidOperationException whose message names the changed collection when a name is
 * given. Every constructor routes its message through FormatMessage before the base constructor
 * runs, and the parameterless forms leave CollectionName null.
 */
using quatelor.Framework.Resources;
using System;
using System.Globalization;

namespace quatelor.Framework.Exceptions {
	public class CoreCollectionChangedException : InvalidOperationException {
		public string CollectionName { get; }

		public CoreCollectionChangedException(string collectionName) : base(FormatMessage(collectionName)) {
			CollectionName = collectionName;
		}

		public CoreCollectionChangedException(string collectionName, Exception innerException) : base(FormatMessage(collectionName), innerException) {
			CollectionName = collectionName;
		}

		public CoreCollectionChangedException() : base(FormatMessage(null)) {
		}

		public CoreCollectionChangedException(Exception innerException) : base(FormatMessage(null), innerException) {
		}

		/// <summary>
		/// A null, empty or whitespace name such as "  " gives the generic CollectionChanged text;
		/// a name like "Items" is put into the format text using the current culture.
		/// </summary>
		private static string FormatMessage(string collectionName) {
			if (!string.IsNullOrWhiteSpace(collectionName)) {
				return string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.CollectionChanged_Format, collectionName);
			}

			return CoreErrorMessages.CollectionChanged;
		}
	}
}

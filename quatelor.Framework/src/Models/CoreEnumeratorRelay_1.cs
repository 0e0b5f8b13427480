using System;
using System.Collections;
using System.Collections.Generic;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// Typed form of CoreEnumeratorRelay; every GetEnumerator call invokes the factory again.
	/// </summary>
	public sealed class CoreEnumeratorRelay<TItem> : IEnumerable<TItem>
	{
		private readonly Func<IEnumerator<TItem>> _getEnumerator;

		/// <summary>
		/// Initializes a new instance of the <see cref="CoreEnumeratorRelay{TItem}"/> class.
		/// </summary>
		/// <param name="getEnumerator">The function to create an enumerator to enumerate the items.</param>
		public CoreEnumeratorRelay(Func<IEnumerator<TItem>> getEnumerator)
		{
			if (getEnumerator == null)
			{
				throw new ArgumentNullException(nameof(getEnumerator));
			}

			_getEnumerator = getEnumerator;
		}

		#region  Interface Implementations

		/// <inheritdoc/>
		public IEnumerator<TItem> GetEnumerator()
		{
			return _getEnumerator.Invoke();
		}

		/// <inheritdoc/>
		IEnumerator IEnumerable.GetEnumerator()
		{
			// The non-generic enumerator is the same object the factory returned for the typed
			// call.
			return GetEnumerator();
		}
		#endregion
	}
}

using System;
using System.Collections;
using System.Collections.Generic;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// Each GetEnumerator call invokes the factory again, so the sequence can be enumerated several
	/// times if the factory returns a fresh enumerator each time.
	/// </summary>
	public sealed class CoreEnumeratorRelay : IEnumerable
	{
		private readonly Func<IEnumerator> _getEnumerator;

		/// <summary>
		/// Initializes a new instance of the <see cref="CoreEnumeratorRelay"/> class.
		/// </summary>
		/// <param name="getEnumerator">The function to create an enumerator to enumerate the items.</param>
		public CoreEnumeratorRelay(Func<IEnumerator> getEnumerator)
		{
			// Checked here so a missing factory fails at construction, not at the first
			// enumeration.
			if (getEnumerator == null)
			{
				throw new ArgumentNullException(nameof(getEnumerator));
			}

			_getEnumerator = getEnumerator;
		}

		#region  Interface Implementations

		/// <inheritdoc/>
		public IEnumerator GetEnumerator()
		{
			return _getEnumerator.Invoke();
		}
		#endregion
	}
}

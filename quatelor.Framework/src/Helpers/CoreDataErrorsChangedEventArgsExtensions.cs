using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.Helpers
{
	/// <summary>
	/// Extensions for the <see cref="DataErrorsChangedEventArgs"/>
	/// </summary>
	public static class CoreDataErrorsChangedEventArgsExtensions
	{
		/// <summary>
		/// Convert <see cref="DataErrorsChangedEventArgs"/> to <see cref="PropertyChangedEventArgs"/>
		/// </summary>
		/// <param name="e"><see cref="DataErrorsChangedEventArgs"/></param>
		/// <returns><see cref="PropertyChangedEventArgs"/></returns>
		[return: NotNullIfNotNull("e")]
		public static PropertyChangedEventArgs? ToPropertyChangedEventArgs(this DataErrorsChangedEventArgs? e)
		{
			// A null property name maps to the shared default arguments, so an entity wide error
			// change is forwarded as a change of all properties.
			return e != null ? CorePropertyChangedEventArgsHelper.GetShared(e.PropertyName) : null;
		}
	}
}

/*
 * Non-generic base for old and new value arguments that carry no property name;
 * ToPropertyChangedEventArgs rejects a null name, then lets the subclass build the typed property
 * change arguments.
 */
using System;

namespace quatelor.Framework
{
	public abstract class CoreValueChangedEventArgs : EventArgs
	{
		protected abstract object GetOldValue();
		protected abstract object GetNewValue();

		protected abstract CorePropertyChangedEventArgs ToPropertyChangedEventArgsInternal(string propertyName);

		public object OldValue => GetOldValue();
		public object NewValue => GetNewValue();

		public CorePropertyChangedEventArgs ToPropertyChangedEventArgs(string propertyName)
		{
			if (propertyName == null)
			{
				throw new ArgumentNullException("propertyName");
			}

			return ToPropertyChangedEventArgsInternal(propertyName);
		}
	}
}

/*
 * Typed old and new value arguments whose properties hide the base object versions, and the
 * overrides box the values for the base. ToPropertyChangedEventArgs checks the name itself as
 * well, because calls through a typed variable reach it directly and skip the base check.
 */
using System;

namespace quatelor.Framework
{
	public sealed class CoreValueChangedEventArgs<TValue> : CoreValueChangedEventArgs
	{
		public TValue OldValue { get; }
		public TValue NewValue { get; }

		public CoreValueChangedEventArgs(TValue oldValue, TValue newValue)
		{
			OldValue = oldValue;
			NewValue = newValue;
		}

		protected override object GetOldValue()
		{
			return OldValue;
		}

		protected override object GetNewValue()
		{
			return NewValue;
		}

		public CorePropertyChangedEventArgs<TValue> ToPropertyChangedEventArgs(string propertyName)
		{
			if (propertyName == null)
			{
				throw new ArgumentNullException("propertyName");
			}

			return new CorePropertyChangedEventArgs<TValue>(propertyName, OldValue, NewValue);
		}

		protected override CorePropertyChangedEventArgs ToPropertyChangedEventArgsInternal(string propertyName)
		{
			return ToPropertyChangedEventArgs(propertyName);
		}
	}
}

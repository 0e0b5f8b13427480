/*
 * Typed property change arguments whose OldValue and NewValue hide the base object properties, and
 * the overrides box them for the base. Conversion to CoreValueChangedEventArgs<TValue> builds a
 * new object with the same two values and drops the property name.
 */
namespace quatelor.Framework
{
	public sealed class CorePropertyChangedEventArgs<TValue> : CorePropertyChangedEventArgs
	{
		public static implicit operator CoreValueChangedEventArgs<TValue>(CorePropertyChangedEventArgs<TValue> instance)
		{
			// A null argument converts to null instead of throwing.
			return instance?.ToValueChangedEventArgs();
		}

		public TValue OldValue { get; }
		public TValue NewValue { get; }


		public CorePropertyChangedEventArgs(string propertyName, TValue oldValue, TValue newValue)
			: base(propertyName)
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

		public CoreValueChangedEventArgs<TValue> ToValueChangedEventArgs()
		{
			return new CoreValueChangedEventArgs<TValue>(OldValue, NewValue);
		}

		protected override CoreValueChangedEventArgs ToValueChangedEventArgsInternal()
		{
			return ToValueChangedEventArgs();
		}
	}
}

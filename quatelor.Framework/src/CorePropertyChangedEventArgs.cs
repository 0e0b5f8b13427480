/*
 * Non-generic base for property change arguments that also carry old and new values as object.
 * Subclasses supply the values and the matching CoreValueChangedEventArgs, and the implicit
 * conversion returns null for null before delegating to the subclass.
 */
using System.ComponentModel;

namespace quatelor.Framework
{
	public abstract class CorePropertyChangedEventArgs : PropertyChangedEventArgs
	{
		protected abstract object GetOldValue();
		protected abstract object GetNewValue();

		protected abstract CoreValueChangedEventArgs ToValueChangedEventArgsInternal();

		public static implicit operator CoreValueChangedEventArgs(CorePropertyChangedEventArgs instance)
		{
			if (instance == null)
			{
				return null;
			}

			return instance.ToValueChangedEventArgsInternal();
		}

		public object OldValue => GetOldValue();
		public object NewValue => GetNewValue();


		protected CorePropertyChangedEventArgs(string propertyName)
			: base(propertyName)
		{
		}

		public CoreValueChangedEventArgs ToValueChangedEventArgs()
		{
			return ToValueChangedEventArgsInternal();
		}
	}
}

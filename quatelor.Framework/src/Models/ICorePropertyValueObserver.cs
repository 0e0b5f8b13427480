using System;
using System.ComponentModel;
using System.Reflection;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of an observer which hooks into its specified source object (a bindable or bindable model instance) or a source object's posterity (which is to any depth) via its specified property path and which tracks and exposes the value of its specified property while notifying subscribers at its level and any level beneath when the value of an observed property changes.
	/// </para>
	/// </summary>
	public interface ICorePropertyValueObserver<TValue> : ICorePropertyValueObserver
	{
		#region Events

		/// <summary>
		/// Typed event that hides the untyped ValueChanged.
		/// </summary>
		new event EventHandler<CoreValueChangedEventArgs<TValue>> ValueChanged;

		#endregion

		#region Properties

		/// <summary>
		/// The last value read along the property path.
		/// </summary>
		new TValue Value
		{
			get;
		}

		#endregion

		#region Methods

		/// <summary>
		/// The selector gives the property path in a form the compiler checks.
		/// </summary>
		void SetSource<TSource>(TSource source, System.Linq.Expressions.Expression<Func<TSource, TValue>> propertySelector);

		#endregion
	}

	/// <summary>
	/// <para>
	/// Represents the basic functionality of an observer which hooks into its specified source object (a bindable or bindable model instance) or a source object's posterity (which is to any depth) via its specified property path and which tracks and exposes the value of its specified property while notifying subscribers at its level and any level beneath when the value of an observed property changes.
	/// </para>
	/// </summary>
	public interface ICorePropertyValueObserver : INotifyPropertyChanged
	{
		#region Events

		event EventHandler<CoreValueChangedEventArgs> ValueChanged;

		#endregion

		#region Properties

		Type TypeOfValue
		{
			get;
		}

		TypeInfo TypeInfoOfValue
		{
			get;
		}

		/// <summary>
		/// True while a source is set and hooked.
		/// </summary>
		bool IsBound
		{
			get;
		}

		object Source
		{
			get;
			set;
		}

		string PropertyName
		{
			get;
			set;
		}

		object Value
		{
			get;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Unhooks from the source.
		/// </summary>
		void ClearSource();

		/// <summary>
		/// Sets the source and the property name together.
		/// </summary>
		void SetSource(object source, string propertyName);

		#endregion
	}
}

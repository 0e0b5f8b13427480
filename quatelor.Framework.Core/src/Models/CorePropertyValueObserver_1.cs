/*
 * Tracks the current value of one named property on a source object and republishes its changes as
 * ValueChanged and PropertyChanged events. Setting Source or PropertyName resolves a PropertyInfo
 * and then a value getter from the source's runtime type. A non-null getter marks the observer
 * bound and triggers a read of the value. Sources that implement INotifyPropertyChanged are
 * subscribed, so their notifications re-read the value. Reads go through the _updateValue relay
 * and event raising goes through the _flushChangedProperties relay, and the public setters bracket
 * their work in Suspend/Resume on both relays so that changes to several members are handled
 * together.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Reflection;
using quatelor.Framework.Components;

namespace quatelor.Framework.Models
{
	internal sealed class CorePropertyValueObserver<TValue>
		: ICorePropertyValueObserver<TValue>
	{
		#region static

		private static readonly Type _typeOfValue;

		private static readonly TypeInfo _typeInfoOfValue;

		/// <summary>
		/// Runs once per closed TValue type, so every observer of that value type shares one
		/// looked-up Type and TypeInfo.
		/// </summary>
		static CorePropertyValueObserver()
		{
			_typeInfoOfValue = (_typeOfValue = typeof(TValue)).GetTypeInfo();
		}

		#endregion

		#region observable properties

		private readonly ICoreEvent<PropertyChangedEventArgs> _propertyChanged;

		public event PropertyChangedEventHandler PropertyChanged
		{
			// Null handlers throw ArgumentNullException here, while the ValueChanged accessors
			// below pass the handler through unchecked.
			add => _propertyChanged.NonGeneric.AddHandler(value ?? throw new ArgumentNullException(nameof(value)));
			remove => _propertyChanged.NonGeneric.RemoveHandler(value ?? throw new ArgumentNullException(nameof(value)));
		}

		private readonly ICoreEvent<CoreValueChangedEventArgs<TValue>> _valueChanged;

		public event EventHandler<CoreValueChangedEventArgs<TValue>> ValueChanged
		{
			add => _valueChanged.AddHandler(value);
			remove => _valueChanged.RemoveHandler(value);
		}

		/// <summary>
		/// The explicit non-generic form uses the same underlying event, so handlers attached
		/// through either interface see the same raises.
		/// </summary>
		event EventHandler<CoreValueChangedEventArgs> ICorePropertyValueObserver.ValueChanged
		{
			add => _valueChanged.NonGeneric.AddHandler(value);
			remove => _valueChanged.NonGeneric.RemoveHandler(value);
		}

		public Type TypeOfValue => _typeOfValue;

		public TypeInfo TypeInfoOfValue => _typeInfoOfValue;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _isBound;

		/// <summary>
		/// True exactly while a value getter exists, which needs a non-null source whose type has a
		/// matching property; only OnPropertyValueGetterChanged sets it.
		/// </summary>
		public bool IsBound
		{
			get => _isBound;
			private set
			{
				if (_isBound == value)
					return;

				_isBound = value;

				OnPropertyChanged(CorePropertyValueObserver.eProperty.IsBound);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object _source;

		public object Source
		{
			get => _source;
			set
			{
				var oldValue = _source;

				// Reference comparison: a different object that is equal by Equals still counts as
				// a new source and is resubscribed.
				if (oldValue == value)
					return;

				_source = value;

				// Both relays stay suspended while the rebinding runs, and the finally blocks keep
				// each Suspend paired with a Resume even if a handler or lookup throws.
				_flushChangedProperties.Suspend();

				try
				{
					_updateValue.Suspend();

					try
					{
						OnSourceChanged(oldValue, value);
						OnPropertyChanged(CorePropertyValueObserver.eProperty.Source);
					}
					finally
					{
						_updateValue.Resume();
					}
				}
				finally
				{
					_flushChangedProperties.Resume();
				}
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Type _typeOfSource;

		/// <summary>
		/// Changes only when the runtime type differs, so swapping to another instance of the same
		/// type keeps the cached PropertyInfo and getter.
		/// </summary>
		private Type TypeOfSource
		{
			get => _typeOfSource;
			set
			{
				if (_typeOfSource == value)
					return;

				_typeOfSource = value;

				OnTypeOfSourceChanged(value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _propertyName;

		public string PropertyName
		{
			get => _propertyName;
			set
			{
				if (_propertyName == value)
					return;

				_propertyName = value;

				_flushChangedProperties.Suspend();

				try
				{
					_updateValue.Suspend();

					try
					{
						// The new name is looked up against the current TypeOfSource; with no
						// source, the name is only stored.
						OnPropertyNameChanged(value);
						OnPropertyChanged(CorePropertyValueObserver.eProperty.PropertyName);
					}
					finally
					{
						_updateValue.Resume();
					}
				}
				finally
				{
					_flushChangedProperties.Resume();
				}
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PropertyInfo _propertyInfo;

		private PropertyInfo PropertyInfo
		{
			get => _propertyInfo;
			set
			{
				if (_propertyInfo == value)
					return;

				_propertyInfo = value;

				OnPropertyInfoChanged(value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private CorePropertyValueGetter<TValue> _propertyValueGetter;

		private CorePropertyValueGetter<TValue> PropertyValueGetter
		{
			get => _propertyValueGetter;
			set
			{
				if (_propertyValueGetter == value)
					return;

				_propertyValueGetter = value;

				OnPropertyValueGetterChanged(value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private TValue _value;

		public TValue Value
		{
			get => _value;
			private set
			{
				var oldValue = _value;

				// Uses the injected comparer, or EqualityComparer<TValue>.Default when none was
				// given, so assigning an equal value records nothing.
				if (_valueEqualityComparer.Equals(oldValue, value))
					return;

				_value = value;

				OnPropertyChanged(CorePropertyValueObserver.eProperty.Value);
			}
		}

		object ICorePropertyValueObserver.Value => Value;

		#endregion

		#region constructor and destructors

		internal CorePropertyValueObserver(
			ICoreEventFactory eventFactory,
			ICoreSuspendableRelayFactory suspendableRelayFactory,
			ICoreExpressionHelper expressionHelper,
			CorePropertyInfoCache propertyInfoCache,
			CorePropertyValueGetterProvider propertyValueGetterProvider,
			string propertyName,
			bool useWeakEvents,
			bool keepLastValue,
			IEqualityComparer<TValue> valueEqualityComparer)
		{
			var eventOptions = CoreEventOptions.Default.Weak(useWeakEvents);

			_propertyChanged = eventFactory.CreateEvent<PropertyChangedEventArgs>(eventOptions);
			_valueChanged = eventFactory.CreateEvent<CoreValueChangedEventArgs<TValue>>(eventOptions);

			_flushChangedProperties = suspendableRelayFactory.CreateActionRelay(FlushChangedProperties);
			_updateValue = suspendableRelayFactory.CreateActionRelay(UpdateValue);

			_expressionHelper = expressionHelper;
			_propertyInfoCache = propertyInfoCache;
			_propertyValueGetterProvider = propertyValueGetterProvider;
			_keepLastValue = keepLastValue;
			_valueEqualityComparer = valueEqualityComparer ?? EqualityComparer<TValue>.Default;
			_lastPublishedValue = _value = default;
			// Written to the field directly, bypassing the setter, so no lookup happens here; the
			// PropertyInfo is resolved once a source is set and TypeOfSource changes.
			_propertyName = propertyName;
		}

		#endregion

		#region changes related generation of events

		/// <summary>
		/// Relay around FlushChangedProperties; OnPropertyChanged invokes it after each flag is
		/// recorded.
		/// </summary>
		private readonly ICoreActionRelay _flushChangedProperties;

		/// <summary>
		/// Relay around UpdateValue; every path that changes the source, the getter or receives a
		/// notification invokes it instead of calling UpdateValue directly.
		/// </summary>
		private readonly ICoreActionRelay _updateValue;

		/// <summary>
		/// Bit flags for members changed since the last flush: OnPropertyChanged ORs bits in, and
		/// FlushChangedProperties reads and clears them.
		/// </summary>
		private CorePropertyValueObserver.eProperty _changedProperties;

		private void OnPropertyChanged(CorePropertyValueObserver.eProperty property)
		{
			_changedProperties |= property;
			_flushChangedProperties.Invoke();
		}

		private void FlushChangedProperties()
		{
			var changedProperties = _changedProperties;

			if (changedProperties == 0)
				return;

			// Cleared before any event is raised, so changes made by handlers start a new set
			// rather than being lost when this method ends.
			_changedProperties = 0;

			// Value is reported first, with ValueChanged raised before its PropertyChanged, then
			// IsBound, Source and PropertyName; for example, flags Value|Source raise
			// ValueChanged, then PropertyChanged for Value, then PropertyChanged for Source.
			if ((changedProperties & CorePropertyValueObserver.eProperty.Value) == CorePropertyValueObserver.eProperty.Value)
			{
				// The old value is the one last published, not the one before the latest
				// assignment: if Value goes from A to B to C between flushes, the args carry A and
				// C.
				var oldValue = _lastPublishedValue;
				var newValue = _lastPublishedValue = _value;
				_valueChanged.Invoke(this, new CoreValueChangedEventArgs<TValue>(oldValue, newValue));

				_propertyChanged.Invoke(this, CorePropertyValueObserver.ValuePropertyChangedEventArgs);
			}

			if ((changedProperties & CorePropertyValueObserver.eProperty.IsBound) == CorePropertyValueObserver.eProperty.IsBound)
				_propertyChanged.Invoke(this, CorePropertyValueObserver.IsBoundPropertyChangedEventArgs);

			if ((changedProperties & CorePropertyValueObserver.eProperty.Source) == CorePropertyValueObserver.eProperty.Source)
				_propertyChanged.Invoke(this, CorePropertyValueObserver.SourcePropertyChangedEventArgs);

			if ((changedProperties & CorePropertyValueObserver.eProperty.PropertyName) == CorePropertyValueObserver.eProperty.PropertyName)
				_propertyChanged.Invoke(this, CorePropertyValueObserver.PropertyNamePropertyChangedEventArgs);
		}

		private void OnSourceChanged(
			object oldValue,
			object newValue)
		{
			// The old source is unsubscribed before the new one is subscribed; sources without
			// INotifyPropertyChanged are only read when the binding changes.
			if (oldValue is INotifyPropertyChanged oldValuePropertyChanged)
				oldValuePropertyChanged.PropertyChanged -= Source_PropertyChanged;

			if (newValue is INotifyPropertyChanged newValuePropertyChanged)
				newValuePropertyChanged.PropertyChanged += Source_PropertyChanged;

			_updateValue.Suspend();

			try
			{
				// A null source gives a null type, which clears PropertyInfo and the getter and so
				// unbinds.
				TypeOfSource = newValue?.GetType();
			}
			finally
			{
				_updateValue.Resume(true);
			}
		}

		private void OnTypeOfSourceChanged(Type newValue)
		{
			_updateValue.Suspend();

			try
			{
				UpdatePropertyInfo(newValue, PropertyName);
				// If PropertyInfo stays the same, its setter returns early without refreshing the
				// getter, so the getter is rebuilt explicitly here for the new source type.
				UpdatePropertyValueGetter(newValue, PropertyInfo);
			}
			finally
			{
				_updateValue.Resume();
			}
		}

		private void OnPropertyNameChanged(string newValue)
		{
			UpdatePropertyInfo(TypeOfSource, newValue);
		}

		private void OnPropertyInfoChanged(PropertyInfo newValue)
		{
			UpdatePropertyValueGetter(TypeOfSource, newValue);
		}

		private void OnPropertyValueGetterChanged(CorePropertyValueGetter<TValue> newValue)
		{
			// Runs whenever the getter changes, including to null, so IsBound and the value always
			// follow the current getter.
			IsBound = newValue != null;

			_updateValue.Invoke();
		}

		private void Source_PropertyChanged(
			object sender,
			PropertyChangedEventArgs e)
		{
			var observedSource = Source;
			var observedPropertyName = PropertyName;

			// Only a notification from the current source for exactly the observed name, or a null
			// or empty name meaning all properties changed, triggers a refresh; other names are ignored.
			if (observedSource != null &&
				observedPropertyName != null &&
				sender == observedSource &&
				(string.IsNullOrEmpty(e.PropertyName) || observedPropertyName == e.PropertyName))
			{
				_updateValue.Invoke();
			}
		}

		#endregion

		#region core

		private readonly ICoreExpressionHelper _expressionHelper;

		private readonly CorePropertyInfoCache _propertyInfoCache;

		private readonly CorePropertyValueGetterProvider _propertyValueGetterProvider;

		private readonly bool _keepLastValue;

		private readonly IEqualityComparer<TValue> _valueEqualityComparer;

		private TValue _lastPublishedValue;

		private void UpdatePropertyInfo(Type typeOfSource, string propertyName)
		{
			// The lookup is keyed by source type, expected value type and name; a null type, a
			// null name or a failed lookup yields null, which in turn clears the getter.
			PropertyInfo = typeOfSource != null &&
				propertyName != null &&
				_propertyInfoCache.TryGetPropertyInfo(typeOfSource, _typeOfValue, propertyName, out var propertyInfo)
				? propertyInfo
				: null;
		}

		private void UpdatePropertyValueGetter(Type typeOfSource, PropertyInfo propertyInfo)
		{
			PropertyValueGetter = typeOfSource != null && propertyInfo != null
				? _propertyValueGetterProvider.Get<TValue>(typeOfSource, propertyInfo)
				: null;
		}

		/// <summary>
		/// Exceptions thrown by the getter are caught. With _keepLastValue the current Value stays;
		/// otherwise it becomes default. The same rule applies when unbound, so ClearSource resets
		/// Value only when _keepLastValue is false.
		/// </summary>
		private void UpdateValue()
		{
			var source = Source;
			var propertyValueGetter = PropertyValueGetter;
			TValue newValue;

			if (source != null && propertyValueGetter != null)
			{
				try
				{
					newValue = propertyValueGetter.GetValue(source);
				}
				catch
				{
					if (_keepLastValue)
						return;

					newValue = default;
				}
			}
			else
			{
				if (_keepLastValue)
					return;

				newValue = default;
			}

			Value = newValue;
		}

		/// <summary>
		/// Clears both members inside one suspension so the rebinding caused by each is handled
		/// together; IsBound drops to false once the getter is cleared.
		/// </summary>
		public void ClearSource()
		{
			_flushChangedProperties.Suspend();

			try
			{
				_updateValue.Suspend();

				try
				{
					Source = null;
					PropertyName = null;
				}
				finally
				{
					_updateValue.Resume();
				}
			}
			finally
			{
				_flushChangedProperties.Resume();
			}
		}

		public void SetSource(
			object source,
			string propertyName)
		{
			// Unlike ClearSource, null is rejected; Source is set before PropertyName, so the new
			// source is first looked up with the old name and then again with the new one.
			if (source == null) throw new ArgumentNullException(nameof(source));
			if (propertyName == null) throw new ArgumentNullException(nameof(propertyName));

			_flushChangedProperties.Suspend();

			try
			{
				_updateValue.Suspend();

				try
				{
					Source = source;
					PropertyName = propertyName;
				}
				finally
				{
					_updateValue.Resume();
				}
			}
			finally
			{
				_flushChangedProperties.Resume();
			}
		}

		public void SetSource<TSource>(
			TSource source,
			Expression<Func<TSource, TValue>> propertySelector)
		{
			if (source == null) throw new ArgumentNullException(nameof(source));
			if (propertySelector == null) throw new ArgumentNullException(nameof(propertySelector));

			// The name is taken before any member is assigned, so if this call throws, the
			// observer is left unchanged.
			var propertyName = _expressionHelper.GetMemberName(propertySelector);

			_flushChangedProperties.Suspend();

			try
			{
				_updateValue.Suspend();

				try
				{
					Source = source;
					PropertyName = propertyName;
				}
				finally
				{
					_updateValue.Resume();
				}
			}
			finally
			{
				_flushChangedProperties.Resume();
			}
		}

		#endregion
	}
}

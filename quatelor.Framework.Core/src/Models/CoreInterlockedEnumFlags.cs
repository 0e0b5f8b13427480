using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;
using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Models;

/// <inheritdoc cref="ICoreInterlockedEnumFlags{TEnum}" />
/// <remarks>This class cannot be inherited.</remarks>
public sealed class CoreInterlockedEnumFlags<TEnum> :
	ICoreInterlockedEnumFlags<TEnum>
	where TEnum : struct, Enum
{
	private static readonly Lazy<Func<ValueContainer>?> _instanceFactory = new(GetInstanceFactory);

	private static Func<ValueContainer>? GetInstanceFactory()
	{
		Type enumUnderlyingType = typeof(TEnum).GetEnumUnderlyingType();

		return enumUnderlyingType == typeof(int) ? Int32Container.CreateInstance :
			enumUnderlyingType == typeof(long) ? Int64Container.CreateInstance : null;
	}
	private static bool TryCreateValueContainer([NotNullWhen(true)] out ValueContainer? valueContainer, [NotNullWhen(false)] out Exception? exception)
	{
		Func<ValueContainer>? instanceFactory = _instanceFactory.Value;
		if (instanceFactory is null)
		{
			valueContainer = null;
			exception = new CoreTypeNotSupportedException(typeof(TEnum));
			return false;
		}

		valueContainer = instanceFactory();
		exception = null;
		return true;
	}

	private readonly ValueContainer _valueContainer;

	/// <inheritdoc />
	public TEnum State => _valueContainer.State;

	/// <summary>
	///		Initializes a new instance of the <see cref="CoreInterlockedEnumFlags{TEnum}"/> class.
	/// </summary>
	/// <param name="initialState">The value to which the <see cref="State"/> property must be initialized.</param>
	/// <exception cref="CoreTypeNotSupportedException">
	///		<typeparamref name="TEnum"/> is of type which is not supported.<br />
	///		e.g. <see langword="enum"/> type having underlying type different from <see langword="int"/> and <see langword="long"/>.
	/// </exception>
	public CoreInterlockedEnumFlags(TEnum initialState)
	{
		if (!TryCreateValueContainer(out _valueContainer!, out Exception? exception))
			throw exception;

		_valueContainer.State = initialState;
	}
	/// <summary>
	///		Initializes a new instance of the <see cref="CoreInterlockedEnumFlags{TEnum}"/> class.
	/// </summary>
	/// <remarks>The initial value of the <see cref="State"/> property is <c>0</c>.</remarks>
	/// <exception cref="CoreTypeNotSupportedException">
	///		<typeparamref name="TEnum"/> is of type which is not supported.<br />
	///		e.g. <see langword="enum"/> type having underlying type different from <see langword="int"/> and <see langword="long"/>.
	/// </exception>
	public CoreInterlockedEnumFlags()
	{
		if (!TryCreateValueContainer(out _valueContainer!, out Exception? exception))
			throw exception;
	}

	/// <inheritdoc />
	public TEnum Reset()
	{
		return _valueContainer.Reset();
	}

	/// <inheritdoc />
	public bool Add(TEnum value, out TEnum oldValue, out TEnum newValue)
	{
		return _valueContainer.Add(value, out oldValue, out newValue);
	}
	/// <inheritdoc />
	public bool Add(TEnum value)
	{
		return _valueContainer.Add(value);
	}

	/// <inheritdoc />
	public bool Remove(TEnum value, out TEnum oldValue, out TEnum newValue)
	{
		return _valueContainer.Remove(value, out oldValue, out newValue);
	}
	/// <inheritdoc />
	public bool Remove(TEnum value)
	{
		return _valueContainer.Remove(value);
	}

	private abstract class ValueContainer :
		ICoreInterlockedEnumFlags<TEnum>
	{
		public abstract TEnum State { get; set; }
		public abstract TEnum Reset();
		public abstract bool Add(TEnum value, out TEnum oldValue, out TEnum newValue);
		public abstract bool Remove(TEnum value, out TEnum oldValue, out TEnum newValue);

		public virtual bool Add(TEnum value)
		{
			return Add(value, out _, out _);
		}
		public virtual bool Remove(TEnum value)
		{
			return Remove(value, out _, out _);
		}
	}

	private abstract class ValueContainer<TState> : ValueContainer
		where TState : struct
	{
		protected TState _state;

		protected ValueContainer()
		{
			_state = default;
		}

		protected abstract bool Equals(TState left, TState right);
		protected abstract TState Or(TState oldState, TState addState);
		protected abstract TState AndNot(TState oldState, TState removeState);
		protected abstract TState CompareExchange(ref TState location1, TState value, TState comparand);
		protected abstract TState Exchange(ref TState location1, TState value);

		protected static TState GetState(TEnum value)
		{
			return Unsafe.As<TEnum, TState>(ref value);
		}
		protected static TEnum GetEnum(TState value)
		{
			return Unsafe.As<TState, TEnum>(ref value);
		}

		public sealed override TEnum Reset()
		{
			return GetEnum(Exchange(ref _state, default));
		}

		public sealed override bool Add(TEnum value, out TEnum oldValue, out TEnum newValue)
		{
			TState addState = GetState(value);
			TState state = _state;
			while (true)
			{
				// Calculate the new state value using the Or operation
				TState newState = Or(state, addState);

				// Attempt to update the state atomically
				TState resultState = CompareExchange(ref _state, newState, state);
				if (Equals(resultState, state))
				{
					oldValue = GetEnum(state);
					newValue = GetEnum(newState);
					return !Equals(state, newState);
				}

				// Update the state with the result (if it has changed)
				state = resultState;
			}
		}
		public sealed override bool Remove(TEnum value, out TEnum oldValue, out TEnum newValue)
		{
			TState removeState = GetState(value);
			TState state = _state;
			while (true)
			{
				// Calculate the new state value using the And NOT operation
				TState newState = AndNot(state, removeState);

				// Attempt to update the state atomically
				TState resultState = CompareExchange(ref _state, newState, state);
				if (Equals(resultState, state))
				{
					oldValue = GetEnum(state);
					newValue = GetEnum(newState);
					return !Equals(state, newState);
				}

				// Update the state with the result (if it has changed)
				state = resultState;
			}
		}
	}

	private sealed class Int32Container :
		ValueContainer<int>
	{
		internal static ValueContainer CreateInstance() => new Int32Container();

		public override TEnum State
		{
			#if NETCOREAPP
			get => GetEnum(Volatile.Read(ref _state));
			#else
			get => GetEnum(Volatile.Read(in _state));
			#endif
			set => Volatile.Write(ref _state, GetState(value));
		}

		private Int32Container() :
			base()
		{ }

		protected override bool Equals(int left, int right)
		{
			return left == right;
		}
		protected override int Or(int oldState, int addState)
		{
			return oldState | addState;
		}
		protected override int AndNot(int oldState, int removeState)
		{
			return oldState & ~removeState;
		}
		protected override int CompareExchange(ref int location1, int value, int comparand)
		{
			return Interlocked.CompareExchange(ref location1, value, comparand);
		}
		protected override int Exchange(ref int location1, int value)
		{
			return Interlocked.Exchange(ref location1, value);
		}
	}
	private sealed class Int64Container :
		ValueContainer<long>
	{
		internal static ValueContainer CreateInstance() => new Int64Container();

		public override TEnum State
		{
			#if NETCOREAPP
			get => GetEnum(Volatile.Read(ref _state));
			#else
			get => GetEnum(Volatile.Read(in _state));
			#endif
			set => Volatile.Write(ref _state, GetState(value));
		}

		private Int64Container() :
			base()
		{ }

		protected override bool Equals(long left, long right)
		{
			return left == right;
		}
		protected override long Or(long oldState, long addState)
		{
			return oldState | addState;
		}
		protected override long AndNot(long oldState, long removeState)
		{
			return oldState & ~removeState;
		}
		protected override long CompareExchange(ref long location1, long value, long comparand)
		{
			return Interlocked.CompareExchange(ref location1, value, comparand);
		}
		protected override long Exchange(ref long location1, long value)
		{
			return Interlocked.Exchange(ref location1, value);
		}
	}
}

/*
 * Builds converter objects in two ways: by wrapping delegates in a relay converter for one-way or
 * two-way conversion, or through a fluent chain that links converters step by step. A chain starts
 * at CreateChain<TSourceValue>(), which returns a first-stage selector. Each operation resolves or
 * accepts a converter and returns a new selector whose current converter spans from the original
 * source type to the newest target type. All selectors reach the container through the owning
 * factory's _factory field. No selector is changed after construction, so several chains can
 * branch from the same earlier step.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using quatelor.Framework.Attributes;
using quatelor.Framework.Fluent;
using quatelor.Framework.ValueConverters;

namespace quatelor.Framework.Components;

/// <summary>
	/// Creates value converters for various purposes.
	/// </summary>
	public sealed class CoreValueConverterFactory
	:
		ICoreValueConverterFactory,
		ICoreValueConverterChainInitiator
	{
		/// <summary>
		/// Container used by every chain selector, through their _owner reference, to resolve cast
		/// converters and converter types chosen by type.
		/// </summary>
		readonly ICoreIOCFactory _factory;

		/// <summary>
		/// Constructor marked for container injection; both dependencies are required and a null
		/// for either throws before any field is set.
		/// </summary>
		[CoreIOCConstructor]
		public CoreValueConverterFactory(
			ICoreIOCFactory factory,
			ICoreMultiValueConverterFactory multiValueConverter)
		{
			ArgumentNullException.ThrowIfNull(factory);
			ArgumentNullException.ThrowIfNull(multiValueConverter);

			_factory = factory;
			MultiValueConverter = multiValueConverter;
		}
		/// <summary>
		/// Convenience overload that supplies a new CoreMultiValueConverterFactory in place of an
		/// injected one.
		/// </summary>
		public CoreValueConverterFactory(ICoreIOCFactory factory) : this(factory, new CoreMultiValueConverterFactory()) { }

		/// <summary>
		/// Passes null for convertBack, so the relay converter has no back direction. The overload
		/// below takes a delegate that also receives a culture and an extra object argument.
		/// </summary>
		public ICoreValueConverter<TSourceValue, TTargetValue> ConvertOnly<TSourceValue, TTargetValue>(Func<TSourceValue, TTargetValue> convert)
		{
			ArgumentNullException.ThrowIfNull(convert);

			return new CoreRelayValueConverter<TSourceValue, TTargetValue>(convert, convertBack: null);
		}
		public ICoreValueConverter<TSourceValue, TTargetValue> ConvertOnly<TSourceValue, TTargetValue>(Func<TSourceValue, CultureInfo?, object?, TTargetValue> convert)
		{
			ArgumentNullException.ThrowIfNull(convert);

			return new CoreRelayValueConverter<TSourceValue, TTargetValue>(convert, convertBack: null);
		}

		/// <summary>
		/// Mirror of ConvertOnly: only the back delegate is set, and convert is passed as null.
		/// </summary>
		public ICoreValueConverter<TSourceValue, TTargetValue> ConvertBackOnly<TSourceValue, TTargetValue>(Func<TTargetValue, TSourceValue> convertBack)
		{
			ArgumentNullException.ThrowIfNull(convertBack);

			return new CoreRelayValueConverter<TSourceValue, TTargetValue>(convert: null, convertBack);
		}
		public ICoreValueConverter<TSourceValue, TTargetValue> ConvertBackOnly<TSourceValue, TTargetValue>(Func<TTargetValue, CultureInfo?, object?, TSourceValue> convertBack)
		{
			ArgumentNullException.ThrowIfNull(convertBack);

			return new CoreRelayValueConverter<TSourceValue, TTargetValue>(convert: null, convertBack);
		}

		/// <summary>
		/// Both directions are required here; a null for either delegate throws
		/// ArgumentNullException.
		/// </summary>
		public ICoreValueConverter<TSourceValue, TTargetValue> TwoWay<TSourceValue, TTargetValue>(Func<TSourceValue, TTargetValue> convert, Func<TTargetValue, TSourceValue> convertBack)
		{
			ArgumentNullException.ThrowIfNull(convert);
			ArgumentNullException.ThrowIfNull(convertBack);

			return new CoreRelayValueConverter<TSourceValue, TTargetValue>(convert, convertBack);
		}
		public ICoreValueConverter<TSourceValue, TTargetValue> TwoWay<TSourceValue, TTargetValue>(Func<TSourceValue, CultureInfo?, object?, TTargetValue> convert, Func<TTargetValue, CultureInfo?, object?, TSourceValue> convertBack)
		{
			ArgumentNullException.ThrowIfNull(convert);
			ArgumentNullException.ThrowIfNull(convertBack);
			
			return new CoreRelayValueConverter<TSourceValue, TTargetValue>(convert, convertBack);
		}

		/// <summary>
		/// Entry point of the fluent chain; the returned selector has no converter yet and only
		/// remembers this factory.
		/// </summary>
		public ICoreValueConverterChainOperationSelector<TSourceValue> CreateChain<TSourceValue>()
		{
			return new ChainOperationSelector<TSourceValue>(this);
		}
		/// <summary>
		/// The array and enumerable overloads only check the argument itself for null; building the
		/// chain is left entirely to CoreValueConverterChain.Create.
		/// </summary>
		public ICoreValueConverter CreateChain(params ICoreValueConverter[] converters)
		{
			ArgumentNullException.ThrowIfNull(converters);

			return CoreValueConverterChain.Create(converters);
		}
		public ICoreValueConverter CreateChain(IEnumerable<ICoreValueConverter> converters)
		{
			ArgumentNullException.ThrowIfNull(converters);

			return CoreValueConverterChain.Create(converters);
		}

		/// <summary>
		/// Set once in the constructor and never replaced afterwards.
		/// </summary>
		public ICoreMultiValueConverterFactory MultiValueConverter
		{
			get;
		}

		#region ChainOperationSelector
		/// <summary>
		/// First stage of a fluent chain. Its operations do not wrap anything; the converter they
		/// pick becomes the current converter of the two-type selector as it stands.
		/// </summary>
		sealed class ChainOperationSelector<TSourceValue>(CoreValueConverterFactory owner) : ICoreValueConverterChainOperationSelector<TSourceValue>
		{
			readonly CoreValueConverterFactory _owner = owner;


			#region ICoreValueConverterChainOperationSelector
			/// <summary>
			/// Resolves the closed cast converter interface for source to target through the
			/// generic container lookup.
			/// </summary>
			ICoreValueConverterChainOperationSelector<TSourceValue, TTargetValue> ICoreValueConverterChainOperationSelector<TSourceValue>.Cast<TTargetValue>()
			{
				var converter = _owner._factory.GetInstanceOf<ICoreCastConverter<TSourceValue, TTargetValue>>();
				return new ChainOperationSelector<TSourceValue, TTargetValue>(_owner, converter);
			}

			/// <summary>
			/// Closes the open generic safe-cast interface at runtime with the two type arguments,
			/// then resolves it with the Type-based container call. For example, string and object
			/// give ICoreSafeCastConverter&lt;string, object&gt;.
			/// </summary>
			ICoreValueConverterChainOperationSelector<TSourceValue, TTargetValue> ICoreValueConverterChainOperationSelector<TSourceValue>.SafeCast<TTargetValue>()
			{
				var converterType =
					typeof(ICoreSafeCastConverter<,>)!.MakeGenericType(
						typeof(TSourceValue),
						typeof(TTargetValue));
				
				// The explicit cast throws InvalidCastException if the resolved instance does not
				// implement the matching converter interface.
				var converter =
					(ICoreValueConverter<TSourceValue, TTargetValue>)
						_owner._factory.GetInstance(converterType)!;

				return
					new ChainOperationSelector<TSourceValue, TTargetValue>(
						_owner,
						converter);
			}

			/// <summary>
			/// Lets the caller pick or build a converter from the container; the result is used as
			/// returned.
			/// </summary>
			ICoreValueConverterChainOperationSelector<TSourceValue, TTargetValue> ICoreValueConverterChainOperationSelector<TSourceValue>.Convert<TTargetValue>(Func<ICoreIOCFactory, ICoreValueConverter<TSourceValue, TTargetValue>> converterSelector)
			{
				ArgumentNullException.ThrowIfNull(converterSelector);

				var converter = converterSelector(_owner._factory);
				return new ChainOperationSelector<TSourceValue, TTargetValue>(_owner, converter);
			}

			ICoreValueConverterChainOperationSelector<TSourceValue, TTargetValue> ICoreValueConverterChainOperationSelector<TSourceValue>.Convert<TTargetValue>(ICoreValueConverter<TSourceValue, TTargetValue> converter)
			{
				ArgumentNullException.ThrowIfNull(converter);

				return new ChainOperationSelector<TSourceValue, TTargetValue>(_owner, converter);
			}

			/// <summary>
			/// The DynamicallyAccessedMembers annotation keeps the constructors, fields, properties
			/// and interfaces of TConverter available to reflection when the app is trimmed.
			/// </summary>
			ICoreValueConverterChainOperationSelector<TSourceValue, TTargetValue> ICoreValueConverterChainOperationSelector<TSourceValue>.Convert<TTargetValue, [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties | DynamicallyAccessedMemberTypes.Interfaces)] TConverter>(Action<TConverter> configure)
			{
				ArgumentNullException.ThrowIfNull(configure);

				// Tries creation first, then a lookup, then a custom instance as the last resort.
				// This is the reverse of the parameterless overload, so configure acts on a
				// freshly created converter whenever the container can create one.
				if (!_owner._factory.TryCreateInstanceOf<TConverter>(out var createdConverter))
				{
					if (!_owner._factory.TryGetInstanceOf<TConverter>(out createdConverter))
					{
						createdConverter = _owner._factory.CreateCustomInstanceOf<TConverter>();
					}
				}

				// Configuration runs before the converter is placed into the chain, so the chain
				// only ever holds the configured instance.
				configure(createdConverter!);

				// TConverter has no interface constraint, so this cast is checked only at runtime.
				return new ChainOperationSelector<TSourceValue, TTargetValue>(
					_owner,
					(ICoreValueConverter<TSourceValue, TTargetValue>)createdConverter!);
			}

			/// <summary>
			/// Lookup is tried before creation here because no configuration follows; an existing
			/// registered instance is preferred.
			/// </summary>
			ICoreValueConverterChainOperationSelector<TSourceValue, TTargetValue> ICoreValueConverterChainOperationSelector<TSourceValue>.Convert<TTargetValue, [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties | DynamicallyAccessedMemberTypes.Interfaces)] TConverter>()
			{
				if (!_owner._factory.TryGetInstanceOf<TConverter>(out var createdConverter))
				{
					if (!_owner._factory.TryCreateInstanceOf<TConverter>(out createdConverter))
					{
						createdConverter = _owner._factory.CreateCustomInstanceOf<TConverter>();
					}
				}

				return new ChainOperationSelector<TSourceValue, TTargetValue>(
					_owner,
					(ICoreValueConverter<TSourceValue, TTargetValue>)createdConverter!);
			}
			#endregion
		}
		#endregion

		#region ChainOperationSelector
		/// <summary>
		/// Later stage of a fluent chain. It holds one converter from the original source type to
		/// the latest intermediate type, and each operation adds one more step.
		/// </summary>
		sealed class ChainOperationSelector<TSourceValue, TIntermediateValue>(
			CoreValueConverterFactory owner,
			ICoreValueConverter<TSourceValue, TIntermediateValue> currentValueConverter)
		:
			ICoreValueConverterChainOperationSelector<TSourceValue, TIntermediateValue>
		{
			readonly CoreValueConverterFactory _owner = owner;
			/// <summary>
			/// Grows with each step. After Convert(a) with a string-to-int converter and then
			/// Cast&lt;long&gt;(), it is CoreValueConverterChainStep&lt;string, int, long&gt;(a,
			/// cast). A further step wraps that step again.
			/// </summary>
			readonly ICoreValueConverter<TSourceValue, TIntermediateValue> _currentValueConverter = currentValueConverter;
			/// <summary>
			/// Ends the chain by returning the accumulated converter itself, without copying or
			/// wrapping it.
			/// </summary>
			ICoreValueConverter<TSourceValue, TIntermediateValue> ICoreValueConverterChainSuccessor<TSourceValue, TIntermediateValue>.Create()
				=>
					_currentValueConverter;

			/// <summary>
			/// Same resolution as the first-stage Cast, but the cast runs from the intermediate
			/// type onward and is joined to the existing converter.
			/// </summary>
			ICoreValueConverterChainOperationSelector<TSourceValue, TTargetValue> ICoreValueConverterChainOperationSelector<TSourceValue, TIntermediateValue>.Cast<TTargetValue>()
			{
				var converter = _owner._factory.GetInstanceOf<ICoreCastConverter<TIntermediateValue, TTargetValue>>();
				// The step pairs the converter built so far (source to intermediate) with the new
				// one (intermediate to target), giving one converter from source to target.
				var chainStep = new CoreValueConverterChainStep<TSourceValue, TIntermediateValue, TTargetValue>(_currentValueConverter, converter);
				return new ChainOperationSelector<TSourceValue, TTargetValue>(_owner, chainStep);
			}

			/// <summary>
			/// The generic type is closed over the intermediate type, not the original source type,
			/// because it converts the output of the previous step.
			/// </summary>
			ICoreValueConverterChainOperationSelector<TSourceValue, TTargetValue> ICoreValueConverterChainOperationSelector<TSourceValue, TIntermediateValue>.SafeCast<TTargetValue>()
			{
				var converterType =
					typeof(ICoreSafeCastConverter<,>)!.MakeGenericType(
						typeof(TIntermediateValue),
						typeof(TTargetValue));

				var converter =
					(ICoreValueConverter<TIntermediateValue, TTargetValue>)
						_owner._factory.GetInstance(converterType)!;

				// A failed cast of the resolved instance above throws before this step is built,
				// so the chain is left unchanged.
				var chainStep = new CoreValueConverterChainStep<TSourceValue, TIntermediateValue, TTargetValue>(_currentValueConverter, converter);
				return new ChainOperationSelector<TSourceValue, TTargetValue>(_owner, chainStep);
			}

			/// <summary>
			/// The selector receives the container and must return a converter whose input is the
			/// current intermediate type.
			/// </summary>
			ICoreValueConverterChainOperationSelector<TSourceValue, TTargetValue> ICoreValueConverterChainOperationSelector<TSourceValue, TIntermediateValue>.Convert<TTargetValue>(Func<ICoreIOCFactory, ICoreValueConverter<TIntermediateValue, TTargetValue>> converterSelector)
			{
				ArgumentNullException.ThrowIfNull(converterSelector);

				var converter = converterSelector(_owner._factory);
				var chainStep = new CoreValueConverterChainStep<TSourceValue, TIntermediateValue, TTargetValue>(_currentValueConverter, converter);
				return new ChainOperationSelector<TSourceValue, TTargetValue>(_owner, chainStep);
			}

			ICoreValueConverterChainOperationSelector<TSourceValue, TTargetValue> ICoreValueConverterChainOperationSelector<TSourceValue, TIntermediateValue>.Convert<TTargetValue>(ICoreValueConverter<TIntermediateValue, TTargetValue> converter)
			{
				ArgumentNullException.ThrowIfNull(converter);

				var chainStep = new CoreValueConverterChainStep<TSourceValue, TIntermediateValue, TTargetValue>(_currentValueConverter, converter);
				return new ChainOperationSelector<TSourceValue, TTargetValue>(_owner, chainStep);
			}

			/// <summary>
			/// Same creation order and same runtime cast as the first-stage overload with
			/// configure; the configured converter becomes the second half of a new chain step.
			/// </summary>
			ICoreValueConverterChainOperationSelector<TSourceValue, TTargetValue> ICoreValueConverterChainOperationSelector<TSourceValue, TIntermediateValue>.Convert<TTargetValue, [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties | DynamicallyAccessedMemberTypes.Interfaces)] TConverter>(Action<TConverter> configure)
			{
				ArgumentNullException.ThrowIfNull(configure);

				// Creation comes before lookup so that configuration applies to a new instance
				// when the container can build one.
				if (!_owner._factory.TryCreateInstanceOf<TConverter>(out var createdConverter))
				{
					if (!_owner._factory.TryGetInstanceOf<TConverter>(out createdConverter))
					{
						createdConverter = _owner._factory.CreateCustomInstanceOf<TConverter>();
					}
				}

				// configure is called before the step is composed; an exception thrown here means
				// no new selector is returned.
				configure(createdConverter!);
				var chainStep = new CoreValueConverterChainStep<TSourceValue, TIntermediateValue, TTargetValue>(_currentValueConverter, (ICoreValueConverter<TIntermediateValue, TTargetValue>)createdConverter!);
				return
					new ChainOperationSelector<TSourceValue, TTargetValue>(
						_owner,
						chainStep);
			}

			/// <summary>
			/// Lookup first, then creation, then a custom instance, matching the parameterless
			/// first-stage overload.
			/// </summary>
			ICoreValueConverterChainOperationSelector<TSourceValue, TTargetValue> ICoreValueConverterChainOperationSelector<TSourceValue, TIntermediateValue>.Convert<TTargetValue, [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties | DynamicallyAccessedMemberTypes.Interfaces)] TConverter>()
			{
				if (!_owner._factory.TryGetInstanceOf<TConverter>(out var createdConverter))
				{
					if (!_owner._factory.TryCreateInstanceOf<TConverter>(out createdConverter))
					{
						createdConverter = _owner._factory.CreateCustomInstanceOf<TConverter>();
					}
				}

				// If TConverter does not implement the intermediate-to-target converter interface,
				// this cast throws InvalidCastException.
				var chainStep = new CoreValueConverterChainStep<TSourceValue, TIntermediateValue, TTargetValue>(_currentValueConverter, (ICoreValueConverter<TIntermediateValue, TTargetValue>)createdConverter!);
				return new ChainOperationSelector<TSourceValue, TTargetValue>(_owner, chainStep);
			}
		}
		#endregion
	}

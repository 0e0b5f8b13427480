/*
 * A two-level serializer base. The non-generic class declares object-typed serialize and
 * deserialize members, model-type metadata, format, length-prefix and encoding properties, so
 * callers can work without knowing the model type. The generic subclass seals those object
 * members. Each one checks the argument, casts it to TModel and forwards to a typed abstract or
 * virtual overload that concrete serializers implement. The typed async overloads default to
 * running the synchronous version after a cancellation check. Encoding switching runs from
 * UseEncoding through UseEncodingObject to the typed UseEncoding, which calls the factory given to
 * the constructor.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using quatelor.Framework.Enums;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
	/// <summary>
	/// Non-generic base that lets callers serialize and deserialize without knowing the model type
	/// at compile time.
	/// </summary>
	public abstract class CoreSerializerBase : ICoreSerializer, ICoreSerializeMethods, ICoreSerializeAsyncMethods, ICoreDeserializeMethods, ICoreDeserializeAsyncMethods
	{
		/// <summary>
		/// The typed base seals this and TypeInfoOfModel to return values cached once per closed
		/// TModel.
		/// </summary>
		public abstract Type TypeOfModel { get; }

		public abstract TypeInfo TypeInfoOfModel { get; }

		/// <summary>
		/// In the typed base the constructor rejects null for this and
		/// DefaultLengthPrefixProcessor, so neither is ever null there.
		/// </summary>
		public abstract ICoreSerializerFormat Format { get; }

		public abstract ICoreSerializerLengthPrefixProcessor DefaultLengthPrefixProcessor { get; }

		public abstract bool IsEncodingSpecific { get; }

		/// <summary>
		/// The typed base substitutes UTF8 for a null constructor argument, so this is never null
		/// when read through it.
		/// </summary>
		public abstract Encoding Encoding { get; }

		/// <summary>
		/// The typed base throws ArgumentNullException for a null model and
		/// CoreInvalidCastException for a model that is not a TModel. The stream is handed on
		/// unchecked.
		/// </summary>
		public abstract void SerializeObject(object model, Stream stream);

		public abstract ValueTask SerializeObjectAsync(object model, Stream stream, CancellationToken cancellationToken);

		public abstract void SerializeObject(object model, Stream stream, ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor);

		public abstract void SerializeObject(object model, ICoreQueueInput<byte> queue, ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor);

		public abstract ValueTask SerializeObjectAsync(object model, Stream stream, ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor, CancellationToken cancellationToken);

		/// <summary>
		/// Only the two overloads without a length prefix check the stream for null in the typed
		/// base. The stateful ones forward every argument unchecked.
		/// </summary>
		public abstract object DeserializeObject(Stream stream);

		public abstract ValueTask<object> DeserializeObjectAsync(Stream stream, CancellationToken cancellationToken);

		public abstract object DeserializeObject(Stream stream, ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor, CoreDeserializeState state);

		public abstract object DeserializeObject(ICoreQueueOutput<byte> queue, ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor, CoreDeserializeState state);

		public abstract ValueTask<object> DeserializeObjectAsync(Stream stream, ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor, CoreDeserializeState state, CancellationToken cancellationToken);

		/// <summary>
		/// This member is internal and abstract, so it can only be overridden inside this assembly.
		/// The typed base seals it to forward to the typed UseEncoding.
		/// </summary>
		internal abstract ICoreSerializer UseEncodingObject(Encoding encoding);

		/// <summary>
		/// Exposes the internal abstract method as a public entry point for callers that only know
		/// the non-generic base.
		/// </summary>
		public ICoreSerializer UseEncoding(Encoding encoding)
		{
			// Virtual dispatch reaches the typed UseEncoding, so a null encoding or a missing
			// factory throws the same exceptions here as there.
			return UseEncodingObject(encoding);
		}
	}

	/// <summary>
	/// Typed base. Each object-based member checks and casts the object, then calls the typed
	/// overload that subclasses implement.
	/// </summary>
	public abstract class CoreSerializerBase<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TModel> : CoreSerializerBase, ICoreSerializer<TModel>
		where TModel : class
	{
		#region Fields

		/// <summary>
		/// Null when no factory was supplied, as CoreJsonTextSerializer does. In that case
		/// UseEncoding throws instead of creating a serializer.
		/// </summary>
		private readonly Func<System.Text.Encoding, ICoreSerializer<TModel>> _createEncodingSpecificSerializer;

		/// <summary>
		/// Hidden from the debugger; the same values show through TypeOfModel and TypeInfoOfModel.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly Type _typeOfModel;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly TypeInfo _typeInfoOfModel;

		#endregion

		/// <summary>
		/// Runs once for each closed TModel, so every serializer for a model shares one cached Type
		/// and TypeInfo.
		/// </summary>
		static CoreSerializerBase()
		{
			// The assignment stores typeof(TModel) first, and GetTypeInfo is then called on that
			// same Type.
			_typeInfoOfModel = (_typeOfModel = typeof(TModel)).GetTypeInfo();
		}

		public sealed override Type TypeOfModel => _typeOfModel;

		public sealed override TypeInfo TypeInfoOfModel => _typeInfoOfModel;

		/// <summary>
		/// Set only in the constructor.
		/// </summary>
		public sealed override ICoreSerializerFormat Format { get; }

		public sealed override ICoreSerializerLengthPrefixProcessor DefaultLengthPrefixProcessor { get; }

		/// <summary>
		/// A serializer is encoding-specific only when it was given a factory; that factory is what
		/// makes UseEncoding work.
		/// </summary>
		public sealed override bool IsEncodingSpecific => _createEncodingSpecificSerializer != null;

		public sealed override System.Text.Encoding Encoding { get; }

		#region Constructors

		/// <summary>
		/// Format and the default length-prefix processor are required. Encoding and the factory
		/// are optional, and CoreJsonTextSerializer passes null for both.
		/// </summary>
		protected CoreSerializerBase(ICoreSerializerFormat format, ICoreSerializerLengthPrefixProcessor defaultLengthPrefixProcessor, System.Text.Encoding encoding, Func<System.Text.Encoding, ICoreSerializer<TModel>> createEncodingSpecificSerializer)
		{
			if (format == null)
				throw new ArgumentNullException(nameof(format));
			if (defaultLengthPrefixProcessor == null)
				throw new ArgumentNullException(nameof(defaultLengthPrefixProcessor));

			Format = format;
			DefaultLengthPrefixProcessor = defaultLengthPrefixProcessor;
			// A null encoding falls back to UTF8.
			Encoding = encoding ?? System.Text.Encoding.UTF8;
			_createEncodingSpecificSerializer = createEncodingSpecificSerializer;
		}

		#endregion

		/// <summary>
		/// The encoding is checked before the factory. A null encoding therefore throws
		/// ArgumentNullException even on a serializer that is not encoding-specific.
		/// </summary>
		public ICoreSerializer<TModel> UseEncoding(System.Text.Encoding encoding)
		{
			if (encoding == null)
				throw new ArgumentNullException(nameof(encoding));
			Func<System.Text.Encoding, ICoreSerializer<TModel>> createEncodingSpecificSerializer = _createEncodingSpecificSerializer;
			if (createEncodingSpecificSerializer == null)
				throw new CoreMemberAccessNotSupportedException(this, nameof(UseEncoding));
			return createEncodingSpecificSerializer(encoding);
		}

		internal sealed override ICoreSerializer UseEncodingObject(System.Text.Encoding encoding)
		{
			return UseEncoding(encoding);
		}

		/// <summary>
		/// For example, (False, custom) returns null and ignores the custom processor. (True, null)
		/// returns DefaultLengthPrefixProcessor. (UseDefault, custom) returns custom only if
		/// Format.RequiresLengthPrefix is true.
		/// </summary>
		protected ICoreSerializerLengthPrefixProcessor GetLengthPrefixProcessor(eCoreTriState useLengthPrefix, ICoreSerializerLengthPrefixProcessor customLengthPrefixProcessor)
		{
			// True always uses a prefix. UseDefault uses one only when the format requires it. Any other
			// value returns null, meaning no prefix is written. A custom processor wins over the
			// default one.
			if (useLengthPrefix == eCoreTriState.True)
			{
			}
			else if (useLengthPrefix != eCoreTriState.UseDefault || !Format.RequiresLengthPrefix)
				return null;

			// DefaultLengthPrefixProcessor is never null, so once a prefix is chosen the result is
			// non-null. Null only ever means no prefix.
			return customLengthPrefixProcessor ?? DefaultLengthPrefixProcessor;
		}

		public abstract void Serialize(TModel model, Stream stream);

		public sealed override void SerializeObject(object model, Stream stream)
		{
			if (model == null)
				throw new ArgumentNullException(nameof(model));
			// Checking for null first means model.GetType() always has an instance to read when
			// building the cast exception.
			if (!(model is TModel typedModel))
				throw new CoreInvalidCastException(model.GetType(), typeof(TModel));
			Serialize(typedModel, stream);
		}

		/// <summary>
		/// The cancellation check runs only before Serialize starts. A token cancelled during the
		/// call has no effect.
		/// </summary>
		public virtual ValueTask SerializeAsync(TModel model, Stream stream, CancellationToken cancellationToken)
		{
			// The synchronous default checks the cancellation token only before the work starts;
			// the work itself cannot be cancelled once begun.
			if (cancellationToken.IsCancellationRequested)
				return new ValueTask(Task.FromCanceled(cancellationToken));
			// An exception from Serialize escapes this call directly and is not stored in the
			// returned ValueTask.
			Serialize(model, stream);
			// A default ValueTask is already completed, so awaiting it returns at once.
			return default;

		}

		/// <summary>
		/// Unlike the other object members this override is not sealed, so a subclass may replace
		/// it.
		/// </summary>
		public override async ValueTask SerializeObjectAsync(object model, Stream stream, CancellationToken cancellationToken)
		{
			if (model == null)
				throw new ArgumentNullException(nameof(model));
			if (!(model is TModel typedModel))
				throw new CoreInvalidCastException(model.GetType(), typeof(TModel));
			// Because the method is async, the null and cast exceptions above are stored in the
			// returned task. They are thrown when it is awaited, not when the method is called.
			await SerializeAsync(typedModel, stream, cancellationToken).ConfigureAwait(false);
		}

		public abstract void Serialize(TModel model, Stream stream, ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor);

		public sealed override void SerializeObject(object model, Stream stream, ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor)
		{
			if (model == null)
				throw new ArgumentNullException(nameof(model));
			if (!(model is TModel typedModel))
				throw new CoreInvalidCastException(model.GetType(), typeof(TModel));
			Serialize(typedModel, stream, lengthPrefixProcessor);
		}

		public abstract void Serialize(TModel model, ICoreQueueInput<byte> queue, ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor);

		public sealed override void SerializeObject(object model, ICoreQueueInput<byte> queue, ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor)
		{
			if (model == null)
				throw new ArgumentNullException(nameof(model));
			if (!(model is TModel typedModel))
				throw new CoreInvalidCastException(model.GetType(), typeof(TModel));
			Serialize(typedModel, queue, lengthPrefixProcessor);
		}

		/// <summary>
		/// Same pattern as the prefix-less overload: cancellation is checked once, then the
		/// synchronous Serialize runs with the given processor.
		/// </summary>
		public virtual ValueTask SerializeAsync(TModel model, Stream stream, ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor, CancellationToken cancellationToken)
		{
			if (cancellationToken.IsCancellationRequested)
				return new ValueTask(Task.FromCanceled(cancellationToken));
			Serialize(model, stream, lengthPrefixProcessor);
			return default;
		}

		public sealed override async ValueTask SerializeObjectAsync(object model, Stream stream, ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor, CancellationToken cancellationToken)
		{
			if (model == null)
				throw new ArgumentNullException(nameof(model));
			if (!(model is TModel typedModel))
				throw new CoreInvalidCastException(model.GetType(), typeof(TModel));
			await SerializeAsync(typedModel, stream, lengthPrefixProcessor, cancellationToken).ConfigureAwait(false);
		}

		public abstract TModel Deserialize(Stream stream);

		public sealed override object DeserializeObject(Stream stream)
		{
			// A null stream is rejected here, before the typed Deserialize is reached.
			if (stream == null)
				throw new ArgumentNullException(nameof(stream));
			return Deserialize(stream);
		}

		/// <summary>
		/// A cancelled token produces a cancelled ValueTask, so awaiting it throws an
		/// OperationCanceledException.
		/// </summary>
		public virtual ValueTask<TModel> DeserializeAsync(Stream stream, CancellationToken cancellationToken)
		{
			if (cancellationToken.IsCancellationRequested)
				return new ValueTask<TModel>(Task.FromCanceled<TModel>(cancellationToken));
			// A synchronous exception escapes straight out of this call and is not stored in the
			// ValueTask.
			return new ValueTask<TModel>(Deserialize(stream));
		}

		/// <summary>
		/// Here too, the null-stream exception is stored in the task because the method is async.
		/// </summary>
		public sealed override async ValueTask<object> DeserializeObjectAsync(Stream stream, CancellationToken cancellationToken)
		{
			if (stream == null)
				throw new ArgumentNullException(nameof(stream));
			// ValueTask<TModel> cannot be converted to ValueTask<object>, so the result is awaited
			// and returned as object instead.
			return await DeserializeAsync(stream, cancellationToken).ConfigureAwait(false);
		}

		public abstract TModel Deserialize(Stream stream, ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor, CoreDeserializeState state);

		/// <summary>
		/// No cast check is needed here: the typed result always fits object, and a null result
		/// means more data is needed.
		/// </summary>
		public sealed override object DeserializeObject(Stream stream, ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor, CoreDeserializeState state)
		{
			// The typed result, null included, passes through unchanged.
			return Deserialize(stream, lengthPrefixProcessor, state);
		}

		public abstract TModel Deserialize(ICoreQueueOutput<byte> queue, ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor, CoreDeserializeState state);

		public sealed override object DeserializeObject(ICoreQueueOutput<byte> queue, ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor, CoreDeserializeState state)
		{
			return Deserialize(queue, lengthPrefixProcessor, state);
		}

		/// <summary>
		/// The processor and state are forwarded unchanged to the synchronous stateful Deserialize
		/// after the one cancellation check.
		/// </summary>
		public virtual ValueTask<TModel> DeserializeAsync(Stream stream, ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor, CoreDeserializeState state, CancellationToken cancellationToken)
		{
			if (cancellationToken.IsCancellationRequested)
				return new ValueTask<TModel>(Task.FromCanceled<TModel>(cancellationToken));
			return new ValueTask<TModel>(Deserialize(stream, lengthPrefixProcessor, state));
		}

		/// <summary>
		/// Arguments reach the typed overload unchecked, and any validation happens there.
		/// Exceptions it throws end up in the returned task.
		/// </summary>
		public sealed override async ValueTask<object> DeserializeObjectAsync(Stream stream, ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor, CoreDeserializeState state, CancellationToken cancellationToken)
		{
			return await DeserializeAsync(stream, lengthPrefixProcessor, state, cancellationToken).ConfigureAwait(false);
		}
	}
}

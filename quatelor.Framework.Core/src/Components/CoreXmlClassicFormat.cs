/*
 * Provides the text format named XML, which serializes models with XmlSerializer and accepts only
 * types that carry XmlRootAttribute. Each CreateSerializer call first runs FilterParameters. It
 * takes namespace, reader and writer settings from the caller's parameters, fills any gap with a
 * default, and splits the reader and writer settings into separate sync and async copies. Those
 * settings go into a CoreXmlClassicSerializerContext together with a new XmlSerializer for the
 * concrete type and the three pools given to the constructor. The context returns the serializer
 * for the encoding of the chosen writer settings. The same pool instances are shared by every
 * serializer this format creates.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using quatelor.Framework.Components;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

public sealed class CoreXmlClassicFormat : CoreSerializerFormat
{
	/// <summary>
	/// Passed to the base constructor as the registered name of this format.
	/// </summary>
	public const string FormatName = "XML";
	/// <summary>
	/// The three pools are checked for null once in the constructor and then handed unchanged to
	/// every serializer context this format builds.
	/// </summary>
	private readonly ICoreInstancePoolDisposable<ICoreStreamSegment> _streamSegmentInstancePool;
	private readonly ICoreInstancePoolDisposable<MemoryStream> _helperStreamInstancePool;
	private readonly ICoreInstancePoolDisposable<ICoreStringWriter> _stringWriterInstancePool;


	/// <summary>
	/// Maps the empty prefix to the namespace declared on the type's XmlRootAttribute, or to the
	/// empty namespace when the attribute gives none. Because the collection is never empty,
	/// XmlSerializer writes it in place of its default xsi and xsd prefix declarations.
	/// </summary>
	private static XmlSerializerNamespaces GetSerializerNamespaces(Type typeOfModel)
	{
		XmlSerializerNamespaces result;


		result = new XmlSerializerNamespaces();

		string? namespaceOfXmlRootAttribute;
		namespaceOfXmlRootAttribute = typeOfModel.GetCustomAttribute<XmlRootAttribute>()?.Namespace;

		result.Add(string.Empty, namespaceOfXmlRootAttribute ?? string.Empty);


		return result;
	}


	/// <summary>
	/// CloseInput is false so that disposing the XmlReader leaves the caller's stream open.
	/// </summary>
	private static XmlReaderSettings GetDefaultReaderSettings()
	{
		return new XmlReaderSettings
		{
			CloseInput = false
		};
	}


	/// <summary>
	/// UTF-8, two-space indentation and no XML declaration. This Encoding also becomes the
	/// serializer's encoding through FilterParameters, and CloseOutput false keeps the underlying
	/// writer open when the XmlWriter is disposed.
	/// </summary>
	private static XmlWriterSettings GetDefaultWriterSettings()
	{
		return new XmlWriterSettings
		{
			Encoding = Encoding.UTF8,
			CloseOutput = false,
			Indent = true,
			IndentChars = new string(' ', 2),
			OmitXmlDeclaration = true
		};
	}


	/// <summary>
	/// Scans the parameters from last to first, so when several parameters of one type are given,
	/// the earliest one wins. For example, with [writerA, writerB], index 1 picks writerB and index
	/// 0 then overwrites it with writerA. Null entries and unrecognised types are ignored, and a
	/// null list yields all defaults. Every picked object is copied, so the Async changes below
	/// never alter the caller's instances.
	/// </summary>
	private static void FilterParameters(Type typeOfModel, IReadOnlyList<object?>? parameters, out XmlSerializerNamespaces serializerNamespaces, out XmlReaderSettings syncReaderSettings, out XmlReaderSettings asyncReaderSettings, out XmlWriterSettings syncWriterSettings, out XmlWriterSettings asyncWriterSettings, out Encoding encoding)
	{
		// The out parameter must be assigned before the loop; null here means "not found yet" and
		// is replaced at the check after the loop.
		serializerNamespaces = null!;

		XmlReaderSettings? readerSettings;
		readerSettings = null;

		XmlWriterSettings? writerSettings;
		writerSettings = null;

		if (parameters != null)
		{
			for (int i = (parameters.Count) - 1; i >= 0; i--)
			{
				object? parameter = parameters[i];

				if (parameter != null)
				{
					if (parameter is XmlSerializerNamespaces currentSerializerNamespaces)
					{
						// Copy constructor, so the caller's namespace collection is not shared
						// with the serializer.
						serializerNamespaces = new XmlSerializerNamespaces(currentSerializerNamespaces);
					}
					else if (parameter is XmlReaderSettings currentReaderSettings)
					{
						readerSettings = currentReaderSettings.Clone();
					}
					else if (parameter is XmlWriterSettings currentWriterSettings)
					{
						writerSettings = currentWriterSettings.Clone();
					}
				}
			}
		}


		if (serializerNamespaces == null)
		{
			serializerNamespaces = GetSerializerNamespaces(typeOfModel);
		}


		if (readerSettings == null)
		{
			readerSettings = GetDefaultReaderSettings();
		}


		if (writerSettings == null)
		{
			writerSettings = GetDefaultWriterSettings();
		}


		// Four separate clones are needed because XmlReader and XmlWriter only permit their async
		// methods when Async is true. The sync path gets its own copies with Async false.
		syncReaderSettings = readerSettings.Clone();
		syncReaderSettings.Async = false;

		asyncReaderSettings = readerSettings.Clone();
		asyncReaderSettings.Async = true;

		syncWriterSettings = writerSettings.Clone();
		syncWriterSettings.Async = false;

		asyncWriterSettings = writerSettings.Clone();
		asyncWriterSettings.Async = true;

		// A caller-supplied XmlWriterSettings therefore decides the serializer's encoding as well
		// as the writer layout.
		encoding = writerSettings.Encoding;
	}


	/// <summary>
	///  Initializes a new instance of the <see cref="CoreXmlClassicFormat"/> class.
	/// </summary>
	/// <param name="lengthPrefixProcessorProvider">
	///  The provider for the sequential length prefix processor.
	/// </param>
	/// <param name="streamSegmentInstancePool">
	///  A shared instance pool for <see cref="ICoreStreamSegment"/> instances used internally, not <c>null</c>.
	/// </param>
	/// <param name="helperStreamInstancePool">
	///  A shared instance pool for <see cref="MemoryStream"/> instances used internally as helper instances, not <c>null</c>.
	/// </param>
	/// <param name="stringWriterInstancePool">
	///  A shared instance pool for <see cref="ICoreStringWriter"/> instances used internally as helper instances, not <c>null</c>.
	/// </param>
	/// <exception cref="ArgumentNullException">
	///  <paramref name="streamSegmentInstancePool"/>, <paramref name="helperStreamInstancePool"/> or <paramref name="stringWriterInstancePool"/> is <c>null</c>.
	/// </exception>
	public CoreXmlClassicFormat(ICoreSerializerLengthPrefixProcessorProvider lengthPrefixProcessorProvider, ICoreInstancePoolDisposable<ICoreStreamSegment> streamSegmentInstancePool, ICoreInstancePoolDisposable<MemoryStream> helperStreamInstancePool, ICoreInstancePoolDisposable<ICoreStringWriter> stringWriterInstancePool)
		: base(FormatName, CoreSerializerRepresentation.Text, true, lengthPrefixProcessorProvider)
	{
		// All three pools are required; a null one throws before any field is set.
		if (streamSegmentInstancePool is null)
		{
			throw new ArgumentNullException(nameof(streamSegmentInstancePool));
		}

		if (helperStreamInstancePool is null)
		{
			throw new ArgumentNullException(nameof(helperStreamInstancePool));
		}

		if(stringWriterInstancePool is null)
		{
			throw new ArgumentNullException(nameof(stringWriterInstancePool));
		}


		_streamSegmentInstancePool = streamSegmentInstancePool;
		_helperStreamInstancePool = helperStreamInstancePool;
		_stringWriterInstancePool = stringWriterInstancePool;
	}


	/// <inheritdoc/>
	public override bool IsSupported([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] Type typeOfModel)
	{
		// Inherit is false, so the XmlRootAttribute must be declared on the type itself. A
		// subclass of an annotated class without its own attribute is rejected, even when the base
		// format accepts it.
		return base.IsSupported(typeOfModel) && typeOfModel.GetCustomAttribute<XmlRootAttribute>(false) != null;
	}


	/// <inheritdoc/>
	protected override ICoreSerializer<TModel> CreateSerializer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TModel>(ICoreSerializerLengthPrefixProcessor defaultLengthPrefixProcessor, object?[]? parameters)
	{
		// Builds the settings, the XmlSerializer and the context for TModel, then returns the
		// serializer bound to the encoding taken from the writer settings.
		Type typeOfModel;
		typeOfModel = typeof(TModel);


		XmlSerializerNamespaces serializerNamespaces;
		XmlReaderSettings syncReaderSettings;
		XmlReaderSettings asyncReaderSettings;
		XmlWriterSettings syncWriterSettings;
		XmlWriterSettings asyncWriterSettings;

		Encoding encoding;


		FilterParameters(typeOfModel, parameters, out serializerNamespaces, out syncReaderSettings, out asyncReaderSettings, out syncWriterSettings, out asyncWriterSettings, out encoding);


		// A new XmlSerializer is created on each call for the model type.
		var serializer = new XmlSerializer(typeOfModel);


		var context = new CoreXmlClassicSerializerContext<TModel>(this, defaultLengthPrefixProcessor, serializer, serializerNamespaces, syncReaderSettings, asyncReaderSettings, syncWriterSettings, asyncWriterSettings, this._streamSegmentInstancePool, this._helperStreamInstancePool, this._stringWriterInstancePool);


		return context.GetSerializer(encoding);
	}


	/// <inheritdoc/>
	protected override ICoreSerializer<TModelInterface> CreateSerializer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TModelInterface, [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TModelClass>(ICoreSerializerLengthPrefixProcessor defaultLengthPrefixProcessor, object?[]? parameters)
	{
		// Namespaces and the XmlSerializer are derived from the concrete TModelClass, while the
		// context and the returned serializer are typed to TModelInterface. Deserialized instances
		// are therefore TModelClass objects exposed through the interface.
		Type typeOfModel;
		typeOfModel = typeof(TModelClass);


		XmlSerializerNamespaces serializerNamespaces;
		XmlReaderSettings syncReaderSettings;
		XmlReaderSettings asyncReaderSettings;
		XmlWriterSettings syncWriterSettings;
		XmlWriterSettings asyncWriterSettings;

		Encoding encoding;


		FilterParameters(typeOfModel, parameters, out serializerNamespaces, out syncReaderSettings, out asyncReaderSettings, out syncWriterSettings, out asyncWriterSettings, out encoding);


		var serializer = new XmlSerializer(typeOfModel);


		var context = new CoreXmlClassicSerializerContext<TModelInterface>(this, defaultLengthPrefixProcessor, serializer, serializerNamespaces, syncReaderSettings, asyncReaderSettings, syncWriterSettings, asyncWriterSettings, this._streamSegmentInstancePool, this._helperStreamInstancePool, this._stringWriterInstancePool);


		return context.GetSerializer(encoding);
	}
}

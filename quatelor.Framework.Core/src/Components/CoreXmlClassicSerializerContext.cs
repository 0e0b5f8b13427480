/*
 * Holds everything needed to build XML serializers for one model type and hands out one serializer
 * per text encoding. GetSerializer looks the encoding up in a concurrent cache. On a miss,
 * CreateSerializer builds a serializer from the shared XmlSerializer, namespaces, reader settings
 * and pools, plus writer settings copied and set to that encoding. The created serializer also
 * receives GetSerializer, so any serializer it requests through that delegate comes from the same
 * cache. The trimming annotation on TModel keeps its constructors, methods, fields, nested types
 * and properties available to reflection.
 */
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// This class implements a serializer context as part of the serializer structure.
    /// </summary>
    /// <typeparam name="TModel">The model type that contains  the model object to serialize.</typeparam>
    internal sealed class CoreXmlClassicSerializerContext<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors
                                                                                    | DynamicallyAccessedMemberTypes.NonPublicConstructors
                                                                                    | DynamicallyAccessedMemberTypes.PublicMethods
                                                                                    | DynamicallyAccessedMemberTypes.NonPublicMethods
                                                                                    | DynamicallyAccessedMemberTypes.PublicFields
                                                                                    | DynamicallyAccessedMemberTypes.NonPublicFields
                                                                                    | DynamicallyAccessedMemberTypes.PublicNestedTypes
                                                                                    | DynamicallyAccessedMemberTypes.NonPublicNestedTypes
                                                                                    | DynamicallyAccessedMemberTypes.PublicProperties
                                                                                    | DynamicallyAccessedMemberTypes.NonPublicProperties)] TModel>
        where TModel : class
    {
        //####################################################################
        //--------------------------------------------------------------------
        #region Fields

        private readonly ICoreSerializerFormat _format;

        /// <summary>
        /// Passed unchanged to every serializer this context creates.
        /// </summary>
        private readonly ICoreSerializerLengthPrefixProcessor _defaultLengthPrefixProcessor;

        /// <summary>
        /// One XmlSerializer instance and one namespace set are shared by the serializers for all
        /// encodings.
        /// </summary>
        private readonly XmlSerializer _serializer;
        private readonly XmlSerializerNamespaces _serializerNamespaces;

        /// <summary>
        /// Reader settings are passed through as given; writer settings serve only as templates
        /// that CreateSerializer clones for each encoding.
        /// </summary>
        private readonly XmlReaderSettings _syncReaderSettings;
        private readonly XmlReaderSettings _asyncReaderSettings;
        private readonly XmlWriterSettings _syncWriterSettings;
        private readonly XmlWriterSettings _asyncWriterSettings;

        /// <summary>
        /// The same three pools go to every serializer the context creates, so segments, helper
        /// streams and string writers are reused across encodings.
        /// </summary>
        private readonly ICoreInstancePoolDisposable<ICoreStreamSegment> _streamSegmentInstancePool;
        private readonly ICoreInstancePoolDisposable<MemoryStream> _helperStreamInstancePool;
        private readonly ICoreInstancePoolDisposable<ICoreStringWriter> _helperStringWriterInstancePool;

        /// <summary>
        /// One entry per Encoding key; keys compare by Encoding's own equality.
        /// </summary>
        private readonly ConcurrentDictionary<Encoding, ICoreSerializer<TModel>> _serializerByEncoding;

        #endregion
        //--------------------------------------------------------------------
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CoreXmlClassicSerializerContext{TModel}"/> class.
        /// </summary>
        internal CoreXmlClassicSerializerContext(ICoreSerializerFormat format,
                                                 ICoreSerializerLengthPrefixProcessor defaultLengthPrefixProcessor,
                                                 XmlSerializer serializer,
                                                 XmlSerializerNamespaces serializerNamespaces,
                                                 XmlReaderSettings syncReaderSettings,
                                                 XmlReaderSettings asyncReaderSettings,
                                                 XmlWriterSettings syncWriterSettings,
                                                 XmlWriterSettings asyncWriterSettings,
                                                 ICoreInstancePoolDisposable<ICoreStreamSegment> streamSegmentInstancePool,
                                                 ICoreInstancePoolDisposable<MemoryStream> helperStreamInstancePool,
                                                 ICoreInstancePoolDisposable<ICoreStringWriter> helperStringWriterInstancePool)
        {
            _format = format;
            _defaultLengthPrefixProcessor = defaultLengthPrefixProcessor;

            _serializer = serializer;
            _serializerNamespaces = serializerNamespaces;

            _syncReaderSettings = syncReaderSettings;
            _asyncReaderSettings = asyncReaderSettings;
            _syncWriterSettings = syncWriterSettings;
            _asyncWriterSettings = asyncWriterSettings;

            _streamSegmentInstancePool = streamSegmentInstancePool;
            _helperStreamInstancePool = helperStreamInstancePool;
            _helperStringWriterInstancePool = helperStringWriterInstancePool;

            // Starts empty; a serializer is built only on the first request for its encoding.
            _serializerByEncoding = new ConcurrentDictionary<Encoding, ICoreSerializer<TModel>>();
        }

        #endregion
        //--------------------------------------------------------------------
        #region Methods

        /// <summary>
        /// Gets a <see cref="ICoreSerializer{TModel}"/>.
        /// </summary>
        internal ICoreSerializer<TModel> GetSerializer(Encoding encoding)
        {
            // If two threads miss on the same encoding at once, CreateSerializer may run for both,
            // but GetOrAdd stores only one result and returns it to both, so callers share a
            // single serializer per encoding.
            return _serializerByEncoding.GetOrAdd(encoding, CreateSerializer);
        }

        /// <summary>
        /// Creates a <see cref="ICoreSerializer{TModel}"/>.
        /// </summary>
        private ICoreSerializer<TModel> CreateSerializer(Encoding encoding)
        {
            // Cloned so that setting Encoding leaves the shared template unchanged for later
            // encodings. For example, asking for UTF-8 and then UTF-16 yields two clones with
            // different Encoding values while the templates keep their own.
            var syncWriterSettings = _syncWriterSettings.Clone();
            syncWriterSettings.Encoding = encoding;
            var asyncWriterSettings = _asyncWriterSettings.Clone();
            asyncWriterSettings.Encoding = encoding;

            // The encoding is also passed directly, alongside the cloned writer settings that
            // carry it.
            return new CoreXmlClassicSerializer<TModel>(_format,
                                                        _defaultLengthPrefixProcessor,
                                                        _serializer,
                                                        _serializerNamespaces,
                                                        _syncReaderSettings,
                                                        _asyncReaderSettings,
                                                        syncWriterSettings,
                                                        asyncWriterSettings,
                                                        _streamSegmentInstancePool,
                                                        _helperStreamInstancePool,
                                                        _helperStringWriterInstancePool,
                                                        encoding,
                                                        GetSerializer);
        }

        #endregion
        //####################################################################
    }
}

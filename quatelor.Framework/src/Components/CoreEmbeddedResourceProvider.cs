/*
 * Base for typed providers of embedded resource references. It uses a self-referencing generic
 * constraint so that each derived provider TProvider gets one shared DefaultInstance. The static
 * helpers check the name and delegate to that instance's virtual factories, which join path and
 * name and pick an assembly. Path defaults to TProvider's namespace and the assembly to
 * TProvider's assembly, so resources in the provider's own namespace and assembly need no
 * arguments.
 */
using System;
using System.Reflection;
using System.Text;
using quatelor.Framework.Models;


namespace quatelor.Framework.Components
{
    public abstract class CoreEmbeddedResourceProvider<TProvider>
        where TProvider : CoreEmbeddedResourceProvider<TProvider>, new()
    {
        /// <summary>
        /// Built once per closed generic type by the static constructor, through TProvider's
        /// parameterless constructor, which the new() constraint guarantees exists.
        /// </summary>
        protected static TProvider DefaultInstance { get; }


        static CoreEmbeddedResourceProvider()
        {
            DefaultInstance = new TProvider();
        }


        protected String Path { get; }


        protected Assembly SourceAssembly { get; }


        /// <summary>
        /// Each null argument falls back to TProvider, not the runtime type: Path falls back to its
        /// namespace, which is null for a type in the global namespace, and SourceAssembly falls
        /// back to its assembly.
        /// </summary>
        protected CoreEmbeddedResourceProvider(String? path = null,
                                                 Assembly? sourceAssembly = null)
        {

            Type type = typeof(TProvider);

            this.Path = path ?? type.Namespace;
            this.SourceAssembly = sourceAssembly ?? type.Assembly;
        }


        /// <summary>
        /// A call with no arguments binds here rather than to the optional-parameter constructor,
        /// with the same result.
        /// </summary>
        protected CoreEmbeddedResourceProvider()
        {

            Type type = typeof(TProvider);

            this.Path = type.Namespace;
            this.SourceAssembly = type.Assembly;
        }


        /// <summary>
        /// Uses DefaultInstance.Path as the folder. A null sourceAssembly falls back to
        /// DefaultInstance.SourceAssembly inside GetBinaryResourceReference.
        /// </summary>
        protected static ICoreEmbeddedBinaryResourceReference GetBinaryByName(String name,
                                                                                 Assembly? sourceAssembly = null)
        {
            if (name is null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            return DefaultInstance.GetBinaryResourceReference(DefaultInstance.Path, name, sourceAssembly);
        }


        /// <summary>
        /// path itself is not checked, so a null or blank path yields the bare name.
        /// </summary>
        protected static ICoreEmbeddedBinaryResourceReference GetBinaryByPath(String path,
                                                                                 String name,
                                                                                 Assembly? sourceAssembly = null)
        {
            if (name is null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            return DefaultInstance.GetBinaryResourceReference(path, name, sourceAssembly);
        }


        /// <summary>
        /// The encoding and byte order mark detection arguments pass unchanged to
        /// GetTextResourceReference.
        /// </summary>
        protected static ICoreEmbeddedTextResourceReference GetTextByName(String name,
                                                                              Assembly? sourceAssembly = null,
                                                                              NCObject? context = null,
                                                                              Encoding? encoding = null,
                                                                              Boolean detectEncodingFromByteOrderMarks = false)
        {
            if (name is null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            return DefaultInstance.GetTextResourceReference(DefaultInstance.Path, name, sourceAssembly, encoding, detectEncodingFromByteOrderMarks);
        }


        protected static ICoreEmbeddedTextResourceReference GetTextByPath(String path,
                                                                              String name,
                                                                              Assembly? sourceAssembly = null,
                                                                              NCObject? context = null,
                                                                              Encoding? encoding = null,
                                                                              Boolean detectEncodingFromByteOrderMarks = false)
        {
            if (name is null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            return DefaultInstance.GetTextResourceReference(path, name, sourceAssembly, encoding, detectEncodingFromByteOrderMarks);
        }


        protected virtual ICoreEmbeddedBinaryResourceReference GetBinaryResourceReference(String path,
                                                                                             String name,
                                                                                             Assembly? sourceAssembly)
        {
            // A blank path means the name is used alone; otherwise Path.Combine joins the two with
            // the platform separator. For example, path A.B and name x.txt give A.B\x.txt on
            // Windows or A.B/x.txt elsewhere.
            return new CoreEmbeddedBinaryResourceReference(String.IsNullOrWhiteSpace(path) ? name : System.IO.Path.Combine(path, name), sourceAssembly ?? this.SourceAssembly);
        }


        protected virtual ICoreEmbeddedTextResourceReference GetTextResourceReference(String path,
                                                                                          String name,
                                                                                          Assembly? sourceAssembly,
                                                                                          Encoding? encoding,
                                                                                          Boolean detectEncodingFromByteOrderMarks)
        {
            // Joins path and name as GetBinaryResourceReference does, and forwards the encoding
            // and byte order mark detection settings.
            return new CoreEmbeddedTextResourceReference(String.IsNullOrWhiteSpace(path) ? name : System.IO.Path.Combine(path, name), sourceAssembly ?? this.SourceAssembly, null, encoding, detectEncodingFromByteOrderMarks);
        }
    }
}

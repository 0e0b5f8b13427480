/*
 * Declares lookups for resources embedded in an assembly that return binary or text references.
 * sourceAssembly may be null and checkExists defaults to true, while text adds an optional
 * encoding and byte-order-mark detection, which is off by default.
 */
using quatelor.Framework.Models;
using System.Reflection;
using System.Text;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// Core Service
    /// </summary>
    public interface ICoreEmbeddedResourceAccessor
    {
        ICoreEmbeddedBinaryResourceReference GetBinaryResource(string resourcePath, Assembly sourceAssembly = null, NCObject p2 = null, bool checkExists = true);
        ICoreEmbeddedTextResourceReference GetTextResource(string resourcePath, Assembly sourceAssembly = null, NCObject p2 = null, bool checkExists = true, Encoding encoding = null, bool detectEncodingFromByteOrderMarks = false);
    }
}

using System.Data;

namespace quatelor.Framework.Delegates
{
    /// <summary>
    /// Reads a result from a data reader.
    /// </summary>
    [System.CLSCompliant(true)]
    public delegate TResult procDataResultReader<out TResult>(IDataReader reader);
}

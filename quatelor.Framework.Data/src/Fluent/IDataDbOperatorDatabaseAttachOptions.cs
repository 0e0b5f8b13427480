namespace quatelor.Framework.Fluent
{
    /// <summary>
    /// Represents the options to attach a database.
    /// </summary>
    [System.CLSCompliant(true)]
    public interface IDataDbOperatorDatabaseAttachOptions
    {
        /// <summary>
        /// Adds one file to attach; may be called more than once.
        /// </summary>
        void AddFile(string path);
    }
}

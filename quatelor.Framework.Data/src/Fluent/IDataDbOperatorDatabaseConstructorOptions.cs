/*
 * Declares the options passed to a procDataDbOperatorDatabaseConstructor when a database is
 * created: a settable default collation, and calls that add data and log files with optional sizes
 * and growth.
 */
namespace quatelor.Framework.Fluent
{
    /// <summary>
    /// Represents the options to create a database.
    /// </summary>
    [System.CLSCompliant(true)]
    public interface IDataDbOperatorDatabaseConstructorOptions
    {
        string DefaultCollation { get; set; }

        /// <summary>
        /// Growth can be given in bytes or in percent; a data file can also name a partition, which
        /// AddLogFile does not take.
        /// </summary>
        void AddDataFile(
            string logicalName,
            string path,
            NCObject parameter = default,
            string partition = default,
            long? initialSizeInByte = default,
            long? fileGrowthInByte = default,
            double? fileGrowthInPercent = default,
            long? maxSizeInByte = default);

        void AddLogFile(
            string logicalName,
            string path,
            NCObject parameter = default,
            long? initialSizeInByte = default,
            long? fileGrowthInByte = default,
            double? fileGrowthInPercent = default,
            long? maxSizeInByte = default);
    }
}

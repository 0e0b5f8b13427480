using quatelor.Framework.Fluent;

namespace quatelor.Framework.Delegates
{
    /// <summary>
    /// Configures the options to create a database.
    /// </summary>
    [System.CLSCompliant(true)]
    public delegate void procDataDbOperatorDatabaseConstructor(IDataDbOperatorDatabaseConstructorOptions options);
}

using quatelor.Framework.Fluent;

namespace quatelor.Framework.Delegates
{
    /// <summary>
    /// Configures the options to attach a database.
    /// </summary>
    [System.CLSCompliant(true)]
    public delegate void procDataDbOperatorDatabaseAttach(IDataDbOperatorDatabaseAttachOptions options);
}

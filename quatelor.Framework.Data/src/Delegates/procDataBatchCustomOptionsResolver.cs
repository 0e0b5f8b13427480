using System;

namespace quatelor.Framework.Delegates
{
    /// <summary>
    /// Resolves the custom batch options for a connection type.
    /// </summary>
    [System.CLSCompliant(true)]
    public delegate object procDataBatchCustomOptionsResolver(Type typeOfConnection);
}

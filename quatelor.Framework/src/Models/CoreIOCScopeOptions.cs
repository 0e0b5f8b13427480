/*
 * Scope ownership setting whose parameterless constructor starts it at eCoreTriState.UseDefault.
 */
using quatelor.Framework.Enums;

namespace quatelor.Framework.Models;
    
public struct CoreIOCScopeOptions
{
    public eCoreTriState OwnedByScope { get; set; } 

    public CoreIOCScopeOptions()
    {
        OwnedByScope = eCoreTriState.UseDefault;
    }
}

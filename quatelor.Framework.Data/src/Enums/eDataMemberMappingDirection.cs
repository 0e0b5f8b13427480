/*
 * Flags for the direction of a member mapping; Explicit sets only the sign bit, so it combines
 * with the low bits without overlap.
 */
using System;

namespace quatelor.Framework.Enums
{
    /// <summary>
    /// Represents the directions of a member mapping.
    /// </summary>
    [System.CLSCompliant(true)]
    [Flags]
    public enum eDataMemberMappingDirection
    {
        Default     = 0,
        Input       = 1,
        Output      = 2,
        Key         = 4,
        Explicit    = int.MinValue,
        IO          = Input | Output,
        InputOrKey  = Input | Key,
        OutputOrKey = Output | Key,
        Implicit    = Input | Output | Key,
        /// <summary>
        /// Any equals int.MinValue | 7, which is -2147483641.
        /// </summary>
        Any         = Explicit | Implicit,
    }
}

namespace quatelor.Framework.Models
{
    using System;
    using System.Linq;

    /// <summary>
    /// Matches the types that one expected type is assignable from.
    /// </summary>
    internal sealed class CoreEventHandlerSingleTypePattern(Type expectedType) : CoreEventHandlerTypePattern
    {
        public override Boolean IsMatch(Type value) => expectedType.IsAssignableFrom(value);
    }

    /// <summary>
    /// Matches the types that any of the expected types is assignable from.
    /// </summary>
    internal sealed class CoreEventHandlerMultiTypePattern(Type[] expectedTypes) : CoreEventHandlerTypePattern
    {
        public override Boolean IsMatch(Type value) => expectedTypes.Any(expectedType => expectedType.IsAssignableFrom(value));
    }
}

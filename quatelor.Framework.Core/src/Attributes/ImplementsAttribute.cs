namespace quatelor.Framework.Interfaces;

/// <summary>
/// Names the interfaces that a class implements for its public API; informational only.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false)]
public sealed class ImplementsAttribute(params Type[] interfaceTypes) : Attribute
{
	public IReadOnlyList<Type> InterfaceTypes { get; } = interfaceTypes;
}

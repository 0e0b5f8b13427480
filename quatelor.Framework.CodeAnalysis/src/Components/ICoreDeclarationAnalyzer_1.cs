namespace quatelor.Framework.Components;


/// <summary>
///   Represents a code generator declaration analyzer for classes marked
///   with <typeparamref name="TAttribute"/>.</summary>
internal interface ICoreDeclarationAnalyzer<TAttribute> : ICoreDeclarationAnalyzer
    where TAttribute : Attribute
{ }

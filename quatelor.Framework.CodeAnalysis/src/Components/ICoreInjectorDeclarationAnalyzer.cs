using quatelor.Framework.Attributes;


namespace quatelor.Framework.Components;


/// <summary>
///   Represents the analyzer of classes marked with <see cref="CoreGenerateInjectorAttribute"/>.</summary>
internal interface ICoreInjectorDeclarationAnalyzer : ICoreDeclarationAnalyzer<CoreGenerateInjectorAttribute>
{ }

using quatelor.Framework.Attributes;


namespace quatelor.Framework.Components;


/// <summary>
///   Represents the analyzer of classes marked with <see cref="CoreGenerateLoggerAttribute"/>.</summary>
internal interface ICoreLoggerDeclarationAnalyzer : ICoreDeclarationAnalyzer<CoreGenerateLoggerAttribute>
{ }

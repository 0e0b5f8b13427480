/*
 * Base for analyzers tied to one attribute type. It scans a class declaration's attributes, keeps
 * those whose resolved constructor belongs to TAttribute, and records them in the generator state.
 * Subclasses supply their own enrichment step.
 */
using System;
using System.Threading;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace quatelor.Framework.Components {
    internal abstract class CoreDeclarationAnalyzer<TAttribute> : ICoreDeclarationAnalyzer<TAttribute>
        where TAttribute : Attribute
    {
        #region Properties
        internal static Type TypeOfAttribute { get; }
        #endregion

        #region Fields
        protected static readonly string TriggerAttributeName;
        #endregion

        #region Initialization
        /// <summary>
        /// Runs once per closed generic type, so each TAttribute gets its own TypeOfAttribute and
        /// TriggerAttributeName, the latter being a full name such as My.FooAttribute.
        /// </summary>
        static CoreDeclarationAnalyzer() {
            TypeOfAttribute = typeof(TAttribute);
            TriggerAttributeName = TypeOfAttribute.FullName;
        }

        protected CoreDeclarationAnalyzer() {
        }
        #endregion

        #region Methods
        public void UpdateDeclaredAttributes(ICoreCodeGeneratorState generatorState,
                                             SemanticModel semanticModel,
                                             ClassDeclarationSyntax candidate,
                                             CancellationToken cancellationToken)
        {
            if(generatorState is null) throw new ArgumentNullException(nameof(generatorState));
            if(semanticModel is null) throw new ArgumentNullException(nameof(semanticModel));
            if(candidate is null) throw new ArgumentNullException(nameof(candidate));

            var candidateAttributeLists = candidate.AttributeLists;
            // Both counts are read once into i and k before their loops; Roslyn syntax lists are
            // immutable, so they cannot change during the scan.
            for (int i = candidateAttributeLists.Count, j = 0; j < i; j++) {
                var attributes = candidateAttributeLists[j].Attributes;
                for (int k = attributes.Count, l = 0; l < k; l++) {
                    var attribute = attributes[l];

                    // An attribute binds to its constructor, so the symbol is an IMethodSymbol
                    // whose containing type is the attribute class; an attribute that fails to
                    // resolve has no Symbol and is skipped.
                    var attributeNameSymbolInfo =
                        semanticModel.GetSymbolInfo(attribute, cancellationToken);
                    // Example: [Foo] resolving to a constructor of My.FooAttribute displays as
                    // My.FooAttribute, which matches when TAttribute is that type. Every matching
                    // occurrence is added, so a repeated attribute is added once per use.
                    if(attributeNameSymbolInfo.Symbol is IMethodSymbol methodSymbol
                        && CoreCodeGeneratorHelper.MemberNameComparer
                                                  .Equals(TriggerAttributeName,
                                                          methodSymbol.ContainingType.ToDisplayString())) {
                        generatorState.AddDeclaredAttribute<TAttribute>(attribute);
                    }
                }
            }
        }

        /// <summary>
        /// Each derived analyzer adds its own data to the state for the candidate class.
        /// </summary>
        public abstract void EnrichGeneratorState(ICoreCodeGeneratorState generatorState,
                                                  GeneratorSyntaxContext syntaxContext,
                                                  ClassDeclarationSyntax candidate,
                                                  CancellationToken cancellationToken);
        #endregion
    }
}

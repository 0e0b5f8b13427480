/*
 * Enriches code generator state for classes flagged as injector definitions. It collects the
 * class's own readonly instance fields without initializers and its get-only properties that pass
 * a helper check. It also reads the DeclarationType named argument of each
 * CoreGenerateInjectorAttribute and takes in the instance properties of that type and its
 * interfaces. EnrichGeneratorState drives the whole flow: the private iterators only build
 * declaration objects from the injected factories, and the method removes name duplicates, keeping
 * first occurrences. It then adds properties, constructor parameters and interfaces to the state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Microsoft.CodeAnalysis.Text;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Attributes;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// Represents the CoreInjectorDeclarationAnalyzer class.
    /// </summary>
    /// <remarks>
    /// Create a new instance of the CoreInjectorDeclarationAnalyzer class.
    /// </remarks>
    internal sealed class CoreInjectorDeclarationAnalyzer : CoreDeclarationAnalyzer<CoreGenerateInjectorAttribute>, ICoreInjectorDeclarationAnalyzer
    {
        /// <summary>
        /// Creates the attribute declaration that TryGetAttributeDeclaration fills in for each
        /// attribute that has an argument list.
        /// </summary>
        private readonly ICoreInstanceFactory<ICoreGenerateInjectorAttributeDeclaration> _attributeDeclarationFactory;
        /// <summary>
        /// Creates one constructor parameter declaration per aggregated member, and only when the
        /// candidate class has no constructor.
        /// </summary>
        private readonly ICoreInstanceFactory<ICoreConstructorParameterDeclaration> _constructorParameterDeclarationFactory;
        /// <summary>
        /// Shared by ResolvePropertyDeclarations and DetectPropertyDeclarations, so
        /// attribute-derived and class-declared properties end up as the same declaration type.
        /// </summary>
        private readonly ICoreInstanceFactory<ICoreGenerateInjectorPropertyDeclaration> _propertyDeclarationFactory;
        /// <summary>
        /// Used by DetectFieldDeclarations once for each qualifying readonly field.
        /// </summary>
        private readonly ICoreInstanceFactory<ICoreGenerateInjectorFieldDeclaration> _fieldDeclarationFactory;

        /// <summary>
        /// Create a new instance of the CoreInjectorDeclarationAnalyzer class.
        /// </summary>
        /// <param name="attributeDeclarationFactory">The attribute declaration factory.</param>
        /// <param name="constructorParameterDeclarationFactory">The constructor parameter declaration factory.</param>
        /// <param name="propertyDeclarationFactory">The property declaration factory.</param>
        /// <param name="fieldDeclarationFactory">The field declaration factory.</param>
        internal CoreInjectorDeclarationAnalyzer(ICoreInstanceFactory<ICoreGenerateInjectorAttributeDeclaration> attributeDeclarationFactory,
                                                 ICoreInstanceFactory<ICoreConstructorParameterDeclaration> constructorParameterDeclarationFactory,
                                                 ICoreInstanceFactory<ICoreGenerateInjectorPropertyDeclaration> propertyDeclarationFactory,
                                                 ICoreInstanceFactory<ICoreGenerateInjectorFieldDeclaration> fieldDeclarationFactory)
        {
            // Each factory is checked here because the analysis methods call CreateInstance on all
            // four without further null checks.
            if (attributeDeclarationFactory is null)
                throw new ArgumentNullException(nameof(attributeDeclarationFactory));
            if (constructorParameterDeclarationFactory is null)
                throw new ArgumentNullException(nameof(constructorParameterDeclarationFactory));
            if (propertyDeclarationFactory is null)
                throw new ArgumentNullException(nameof(propertyDeclarationFactory));
            if (fieldDeclarationFactory is null)
                throw new ArgumentNullException(nameof(fieldDeclarationFactory));

            _attributeDeclarationFactory = attributeDeclarationFactory;
            _constructorParameterDeclarationFactory = constructorParameterDeclarationFactory;
            _propertyDeclarationFactory = propertyDeclarationFactory;
            _fieldDeclarationFactory = fieldDeclarationFactory;
        }

        /// <inheritdoc/>
        public override void EnrichGeneratorState(ICoreCodeGeneratorState generatorState, GeneratorSyntaxContext syntaxContext, ClassDeclarationSyntax candidate, CancellationToken cancellationToken)
        {
            // Only states flagged as injector definitions are enriched; for any other class the
            // state is left unchanged.
            if (!generatorState.IsInjectorDefinition)
                return;

            var semanticModel = syntaxContext.SemanticModel;
            // Without a declared symbol there are no members to inspect, so the method stops
            // before anything is added to the state.
            var typeOfClass = semanticModel.GetDeclaredSymbol(candidate, cancellationToken);
            if (typeOfClass is null)
                return;

            // These iterators are lazy, so their factory calls and cancellation checks run only
            // when the member query below enumerates them.
            var propertiesFromMembers = DetectPropertyDeclarations(typeOfClass, cancellationToken);
            var fieldsFromMembers = DetectFieldDeclarations(typeOfClass, cancellationToken);
            // Attributes written without an argument list yield no declaration. The result is used
            // twice: once to resolve properties and again at the end to collect interfaces.
            var propertyAttributeDeclarations = GetAttributeDeclarations(generatorState, semanticModel, cancellationToken)
                                                        .AsReadOnly();
            var propertiesFromAttributeDefinitions = ResolvePropertyDeclarations(propertyAttributeDeclarations, cancellationToken);

            // Merges class properties and fields into one map keyed by name. Each member gets its
            // sequence index, properties before fields, and a blank name throws. Duplicate names,
            // compared ordinally, keep the lowest index, and the survivors are renumbered densely
            // in their original order. For properties P, Q and fields Q, R, indices 0 to 3 become
            // P→0, Q→1, R→2, and field Q is dropped.
            var propertiesAndFieldsOfMembers = propertiesFromMembers.Cast<ICoreGeneratePropoertyOrFieldMemberDeclaration>()
                                                                    .Concat(fieldsFromMembers)
                                                                    .Select((x, i) =>
                                                                            {
                                                                                if (string.IsNullOrWhiteSpace(x.MemberName))
                                                                                    throw new CoreInvalidOperationException(this, nameof(EnrichGeneratorState));

                                                                                return (x, i, x.MemberName);
                                                                            })
                                                                    .GroupBy(x => x.MemberName, StringComparer.Ordinal)
                                                                    .Select(x => x.OrderBy(y => y.i).First())
                                                                    .OrderBy(x => x.i)
                                                                    .Select((x, i) => (x.Item1, i))
                                                                    .ToDictionary(x => x.Item1.MemberName);

            // Names of every referenceable property or field already declared on the class,
            // compared ordinally; attribute properties with these names are not generated.
            var implementedPropertiesOrFields = new HashSet<string>(typeOfClass.GetMembers()
                                                                               .Where(x => x.CanBeReferencedByName && (x is IPropertySymbol || x is IFieldSymbol))
                                                                               .Select(x => x.Name),
                                                                    StringComparer.Ordinal);
            // Follows the same pattern for attribute-derived properties. Blank names throw, and
            // names already on the class are filtered out. When two declaration types, or a type
            // and its interface, expose the same name, only the first in resolution order is kept,
            // and the order is otherwise preserved.
            var propertyDeclarations = propertiesFromAttributeDefinitions.Select((x, i) =>
                                                                                 {
                                                                                     if (string.IsNullOrWhiteSpace(x.PropertyName))
                                                                                         throw new CoreInvalidOperationException(this, nameof(EnrichGeneratorState));

                                                                                     return (x, i, x.PropertyName);
                                                                                 })
                                                                         .Where(x => !implementedPropertiesOrFields.Contains(x.Item3))
                                                                         .GroupBy(x => x.Item3, StringComparer.Ordinal)
                                                                         .Select(x => x.OrderBy(y => y.i).First())
                                                                         .OrderBy(x => x.i)
                                                                         .Select(x => x.Item1)
                                                                         .AsReadOnly();

            // The helper runs at most once, and only if there is at least one property to add.
            // LazyThreadSafetyMode.None suffices because the value is read only inside the loop
            // below.
            var implementedProperties = new Lazy<HashSet<string>>(() => CoreCodeGeneratorHelper.GetImplementedPropertyNames(typeOfClass, semanticModel, null), LazyThreadSafetyMode.None);

            // Add property declaration
            foreach (var p in propertyDeclarations)
            {
                var implementedPropertyNames = implementedProperties.Value;
                // A null name set acts as no filter, so every remaining declaration is added.
                if (implementedPropertyNames is null || !implementedPropertyNames.Contains(p.PropertyName))
                    generatorState.AddPropertyDeclaration(p);
            }

            // Constructor parameters are collected only when HasConstructor reports none on the
            // candidate syntax; a class with its own constructor gets no parameters from here.
            if (!candidate.HasConstructor())
            {
                // Attribute properties keep indices 0 to n-1 and class members are shifted by n,
                // so sorting puts all attribute properties first. With attribute properties A, B
                // and members X, Y, the keys are A0, B1, X2, Y3. The list used is
                // propertyDeclarations as filtered above, not only the entries the previous loop
                // added.
                var aggregatedPropertiesOrFields = propertyDeclarations.Select((x, i) => ((ICoreGeneratePropoertyOrFieldMemberDeclaration)x, i))
                                                                       .Concat(propertiesAndFieldsOfMembers.Values.Select(x => (x.Item1, x.Item2 + propertyDeclarations.Count)))
                                                                       .OrderBy(x => x.Item2)
                                                                       .Select(x => x.Item1);

                // Add constructor property declaration
                foreach (var p in aggregatedPropertiesOrFields)
                {
                    var constructorParameterDeclaration = _constructorParameterDeclarationFactory.CreateInstance();
                    // The parameter name is derived from the member name, and the parameter links
                    // to its member through InitializeMember, not through the name.
                    constructorParameterDeclaration.ParameterName = CoreCodeGeneratorHelper.MakeParameterName(p.MemberName);
                    // The type is rendered fully qualified and keeps its nullable annotation, so a
                    // string? member parses to a NullableTypeSyntax, which the next line relies
                    // on.
                    constructorParameterDeclaration.ParameterType = SyntaxFactory.ParseTypeName(p.MemberType.ToDisplayString(SymbolDisplayFormat.FullyQualifiedFormat.AddMiscellaneousOptions(SymbolDisplayMiscellaneousOptions.IncludeNullableReferenceTypeModifier)));
                    // Null checks are requested only for reference types without a nullable
                    // annotation: an int or string? member gets none, and a plain string member
                    // gets one.
                    constructorParameterDeclaration.CheckForNull = !(p.MemberType.IsValueType || constructorParameterDeclaration.ParameterType is NullableTypeSyntax);
                    constructorParameterDeclaration.InitializeMember = p;

                    generatorState.AddConstructorParameterDeclaration(constructorParameterDeclaration);
                }
            }

            // Add interface declarations to implement
            foreach (var t in propertyAttributeDeclarations.Select(x => x.DeclarationType)
                                                           .Where(x => x != null)
                                                           .Distinct<ITypeSymbol>(SymbolEqualityComparer.Default)
                                                           .Where(t => !candidate.ImplementsInterface(semanticModel, t))
                                                           .Select(t => SyntaxFactory.SimpleBaseType(SyntaxFactory.ParseTypeName(t.ToDisplayString(SymbolDisplayFormat.FullyQualifiedFormat)))))
            {
                // Declaration types are deduplicated by symbol equality and skipped when the
                // candidate already implements them. They are added as base types, fully qualified
                // and without nullable markers; a null declaration type adds nothing.
                generatorState.AddInterfaceToImplement(t);
            }
        }

        /// <summary>
        /// Get all attribute declarations.
        /// </summary>
        /// <param name="generatorState">The generator state.</param>
        /// <param name="semanticModel">The <see cref="SemanticModel"/>.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
        /// <returns>All attribute declarations.</returns>
        private IEnumerable<ICoreGenerateInjectorAttributeDeclaration> GetAttributeDeclarations(ICoreCodeGeneratorState generatorState, SemanticModel semanticModel, CancellationToken cancellationToken)
        {
            // Works from the attribute syntax nodes the state holds for
            // CoreGenerateInjectorAttribute. As an iterator, it reruns and creates new declaration
            // objects each time it is enumerated.
            var attributes = generatorState.GetDeclaredAttributes<CoreGenerateInjectorAttribute>();

            foreach (var x in attributes)
            {
                // Attributes rejected by TryGetAttributeDeclaration are skipped without any
                // report.
                if (TryGetAttributeDeclaration(x, semanticModel, cancellationToken, out var attributeDeclaration))
                    yield return attributeDeclaration;
            }
        }

        /// <summary>
        /// Try to get the attribute declaration.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        /// <param name="semanticModel">The <see cref="SemanticModel"/>.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
        /// <param name="attributeDeclaration">The attribute declaration.</param>
        /// <returns>Returns <see langword="true"/> if the attribute declaration can be created; otherwise, <see langword="false"/>.</returns>
        private bool TryGetAttributeDeclaration(AttributeSyntax attribute, SemanticModel semanticModel, CancellationToken cancellationToken, [MaybeNullWhen(false)] out ICoreGenerateInjectorAttributeDeclaration attributeDeclaration)
        {
            // An attribute written without parentheses has no argument list and yields no
            // declaration. Empty parentheses do yield one, but with no declaration type.
            var argumentList = attribute.ArgumentList;
            if (argumentList is null)
            {
                attributeDeclaration = null;
                return false;
            }

            attributeDeclaration = _attributeDeclarationFactory.CreateInstance();
            // Records where the attribute sits in source along with the declaration.
            attributeDeclaration.SyntaxTree = attribute.SyntaxTree;
            attributeDeclaration.TextSpan = attribute.Span;

            for (int i = 0, count = argumentList.Arguments.Count; i < count; i++)
            {
                var node = argumentList.Arguments[i];
                // Only named arguments of the form DeclarationType = ... have NameEquals;
                // positional arguments give a null name and match no case.
                var parameterName = node.NameEquals?.Name.Identifier.ValueText;

                switch (parameterName)
                {
                    // Argument names other than DeclarationType are ignored.
                    case nameof(CoreGenerateInjectorAttribute.DeclarationType):
                        {
                            // If the helper cannot resolve a type, DeclarationType stays unset but
                            // the declaration is still returned. ResolvePropertyDeclarations and
                            // the interface loop then skip it.
                            if (CoreCodeGeneratorHelper.TryGetDeclarationType(node, semanticModel, cancellationToken, out var declarationType))
                                attributeDeclaration.DeclarationType = declarationType;
                        }
                        break;
                }
            }

            // Returns true whenever an argument list exists, whether or not any argument was
            // recognized.
            return true;
        }

        /// <summary>
        /// Resolve all property declarations.
        /// </summary>
        /// <param name="propertyAttributeDeclarations">The attribute declarations.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
        /// <returns>All property declarations.</returns>
        private IEnumerable<ICoreGenerateInjectorPropertyDeclaration> ResolvePropertyDeclarations(IEnumerable<ICoreGenerateInjectorAttributeDeclaration> propertyAttributeDeclarations, CancellationToken cancellationToken)
        {
            foreach (var pad in propertyAttributeDeclarations)
            {
                // Cancellation is checked per attribute and per property, so work on a large
                // declaration type can stop midway.
                cancellationToken.ThrowIfCancellationRequested();

                if (pad.DeclarationType is null)
                    continue;
                var declarationType = pad.DeclarationType;

                // Interface members are added because GetMembers returns only members declared on
                // the type itself. The same property name can therefore appear more than once, and
                // EnrichGeneratorState resolves this by keeping the first.
                var memberSymbols = declarationType.GetMembers()
                                                   .Concat(declarationType.AllInterfaces.SelectMany(x => x.GetMembers()));
                // Only instance, non-indexer properties pass; accessibility and accessors are not
                // checked here.
                var propertySymbols = memberSymbols.OfType<IPropertySymbol>()
                                                   .Where(x => !x.IsStatic && !x.IsIndexer);
                foreach (var ps in propertySymbols)
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    var cpd = _propertyDeclarationFactory.CreateInstance();
                    cpd.Property = ps;
                    cpd.PropertyName = ps.Name;
                    cpd.PropertyType = ps.Type;
                    // Records which declaration type supplied this property.
                    cpd.DeclarationType = declarationType;

                    yield return cpd;
                }
            }
        }

        /// <summary>
        /// Detect all property declarations.
        /// </summary>
        /// <param name="typeOfClass">The <see cref="INamedTypeSymbol"/>.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
        /// <returns>All property declarations.</returns>
        private IEnumerable<ICoreGenerateInjectorPropertyDeclaration> DetectPropertyDeclarations(INamedTypeSymbol typeOfClass, CancellationToken cancellationToken)
        {
            // Only members declared directly on the class are considered; inherited properties are
            // not.
            var properties = typeOfClass.GetMembers()
                                        .OfType<IPropertySymbol>();

            foreach (var p in properties)
            {
                cancellationToken.ThrowIfCancellationRequested();

                // Keeps named instance properties with a getter and no setter. Roslyn reports an
                // init accessor as SetMethod, so init-only properties are excluded as well.
                if (!p.CanBeReferencedByName || p.IsStatic || p.IsIndexer || p.GetMethod is null || p.SetMethod != null)
                    continue;

                var syntaxNodes = p.DeclaringSyntaxReferences.Select(x => x.GetSyntax())
                                                             .OfType<PropertyDeclarationSyntax>();

                // All returns true for an empty sequence, so a property with no
                // PropertyDeclarationSyntax among its declaring references passes. A property
                // declared in several places must pass in every part.
                if (syntaxNodes.All(CoreCodeGeneratorHelper.IsReadOnlyAutoPropertyWithoutInit))
                {
                    var cpd = _propertyDeclarationFactory.CreateInstance();
                    cpd.Property = p;
                    cpd.PropertyName = p.Name;
                    cpd.PropertyType = p.Type;

                    yield return cpd;
                }
            }
        }

        /// <summary>
        /// Detect all field declarations.
        /// </summary>
        /// <param name="typeOfClass">The <see cref="INamedTypeSymbol"/>.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
        /// <returns>All field declarations.</returns>
        private IEnumerable<ICoreGenerateInjectorFieldDeclaration> DetectFieldDeclarations(INamedTypeSymbol typeOfClass, CancellationToken cancellationToken)
        {
            // Only fields declared directly on the class are considered.
            var fields = typeOfClass.GetMembers()
                                    .OfType<IFieldSymbol>();

            foreach (var f in fields)
            {
                cancellationToken.ThrowIfCancellationRequested();

                // Keeps readonly instance fields that can be named. Constants fail IsConst, and
                // compiler-generated backing fields fail CanBeReferencedByName.
                if (!f.CanBeReferencedByName || f.IsStatic || f.IsConst || !f.IsReadOnly)
                    continue;

                // A field's declaring reference is its VariableDeclaratorSyntax, so this checks
                // for an "= value" initializer. A field that already has one is not collected.
                bool hasInitialization = f.DeclaringSyntaxReferences.Select(x => x.GetSyntax())
                                                                    .OfType<VariableDeclaratorSyntax>()
                                                                    .Any(x => x.Initializer != null);
                if (!hasInitialization)
                {
                    var cfd = _fieldDeclarationFactory.CreateInstance();
                    cfd.Field = f;
                    cfd.FieldName = f.Name;
                    cfd.FieldType = f.Type;

                    yield return cfd;
                }
            }
        }
    }
}

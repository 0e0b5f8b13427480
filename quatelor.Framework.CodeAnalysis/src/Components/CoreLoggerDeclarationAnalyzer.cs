/*
 * Turns the CoreGenerateLogger attributes on a candidate class into work items on the shared
 * generator state. EnrichGeneratorState drives the whole pass. It parses each attribute's named
 * arguments into an attribute declaration, then three resolvers turn those into property
 * declarations, a GetProductName method and a GetProductCode method. Members the class or its
 * declared base type already implement are skipped. It then adds a base type, the interfaces to
 * implement and a constructor parameter, but only where the class does not declare them itself.
 * Every item is created through an injected factory rather than constructed directly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using quatelor.Framework.Attributes;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace quatelor.Framework.Components
{
    internal sealed class CoreLoggerDeclarationAnalyzer : CoreDeclarationAnalyzer<CoreGenerateLoggerAttribute>, ICoreLoggerDeclarationAnalyzer
    {
        /// <summary>
        /// Factories for the declaration objects this analyzer fills in; each call to
        /// CreateInstance yields the object that is then populated and handed to the generator
        /// state.
        /// </summary>
        private readonly ICoreInstanceFactory<ICoreGenerateLoggerAttributeDeclaration> _attributeDeclarationFactory;
        private readonly ICoreInstanceFactory<ICoreConstructorParameterDeclaration> _constructorParameterDeclarationFactory;
        private readonly ICoreInstanceFactory<ICoreGenerateGetLoggerProductNameMethodDeclaration> _productNameMethodDeclarationFactory;
        private readonly ICoreInstanceFactory<ICoreGenerateGetLoggerProductCodeMethodDeclaration> _productCodeMethodDeclarationFactory;
        private readonly ICoreInstanceFactory<ICoreGenerateLoggerPropertyDeclaration> _propertyDeclarationFactory;

        /// <summary>
        /// Each factory is checked for null here, so the methods below can use the fields without
        /// checks of their own.
        /// </summary>
        internal CoreLoggerDeclarationAnalyzer(
            ICoreInstanceFactory<ICoreGenerateLoggerAttributeDeclaration> attributeDeclarationFactory,
            ICoreInstanceFactory<ICoreConstructorParameterDeclaration> constructorParameterDeclarationFactory,
            ICoreInstanceFactory<ICoreGenerateGetLoggerProductNameMethodDeclaration> productNameMethodDeclarationFactory,
            ICoreInstanceFactory<ICoreGenerateGetLoggerProductCodeMethodDeclaration> productCodeMethodDeclarationFactory,
            ICoreInstanceFactory<ICoreGenerateLoggerPropertyDeclaration> propertyDeclarationFactory)
        {
            if (attributeDeclarationFactory is null) { throw new ArgumentNullException(nameof(attributeDeclarationFactory)); }
            if (constructorParameterDeclarationFactory is null) { throw new ArgumentNullException(nameof(constructorParameterDeclarationFactory)); }
            if (productNameMethodDeclarationFactory is null) { throw new ArgumentNullException(nameof(productNameMethodDeclarationFactory)); }
            if (productCodeMethodDeclarationFactory is null) { throw new ArgumentNullException(nameof(productCodeMethodDeclarationFactory)); }
            if (propertyDeclarationFactory is null) { throw new ArgumentNullException(nameof(propertyDeclarationFactory)); }

            _attributeDeclarationFactory = attributeDeclarationFactory;
            _constructorParameterDeclarationFactory = constructorParameterDeclarationFactory;
            _productNameMethodDeclarationFactory = productNameMethodDeclarationFactory;
            _productCodeMethodDeclarationFactory = productCodeMethodDeclarationFactory;
            _propertyDeclarationFactory = propertyDeclarationFactory;
        }

        public override void EnrichGeneratorState(ICoreCodeGeneratorState generatorState, GeneratorSyntaxContext syntaxContext, ClassDeclarationSyntax candidate, CancellationToken cancellationToken)
        {
            // Classes the state does not mark as logger definitions get no additions at all.
            if (!generatorState.IsLoggerDefinition) { return; }

            var semanticModel = syntaxContext.SemanticModel;
            var typeOfClass = semanticModel.GetDeclaredSymbol(candidate, cancellationToken);
            // Without a declared symbol there is nothing to compare implemented members against,
            // so the class is left untouched.
            if (typeOfClass is null) { return; }

            var propertyAttributeDeclarations = GetAttributeDeclarations(generatorState, semanticModel, cancellationToken).AsReadOnly();
            // SingleOrDefault with a predicate throws if two attributes both set BaseType. If none
            // sets it, the result is null and the default base further down applies.
            var declaredBaseType = propertyAttributeDeclarations.Select(x => x.BaseType).SingleOrDefault(x => !(x is null));
            // The resolvers receive declaredBaseType so that members already implemented by that
            // base count as present and are not generated again.
            var propertyDeclarations = ResolvePropertyDeclarations(typeOfClass, semanticModel, declaredBaseType, propertyAttributeDeclarations, cancellationToken);
            // As with BaseType, SingleOrDefault throws when more than one attribute supplies a
            // non-blank ProductName; the same holds for ProductCode on the next line.
            var productNameMethodDeclaration = ResolveProductNameDeclarations(typeOfClass, semanticModel, declaredBaseType, propertyAttributeDeclarations, cancellationToken).SingleOrDefault();
            var productCodeMethodDeclaration = ResolveProductCodeDeclarations(typeOfClass, semanticModel, declaredBaseType, propertyAttributeDeclarations, cancellationToken).SingleOrDefault();
            // Keeps the first declaration for each property name, compared ordinally, and keeps
            // the original order. For example, interfaces A{Id, Name} and B{Name, Level} give Id,
            // Name from A, then Level.
            var depluicatedPropertyDeclarations = propertyDeclarations.Select((x, i) => (x, i))
                                                                      .GroupBy(x => x.x.PropertyName, StringComparer.Ordinal)
                                                                      .Select(x => x.OrderBy(y => y.i).First())
                                                                      .OrderBy(x => x.i)
                                                                      .Select(x => x.x)
                                                                      .AsReadOnly();

            for (var i = 0; i < depluicatedPropertyDeclarations.Count; i++)
            {
                var propertyDeclaration = depluicatedPropertyDeclarations[i];
                generatorState.AddPropertyDeclaration(propertyDeclaration);
            }

            if (!(productNameMethodDeclaration is null))
            {
                generatorState.AddMethodDeclaration(productNameMethodDeclaration);
            }

            if (!(productCodeMethodDeclaration is null))
            {
                generatorState.AddMethodDeclaration(productCodeMethodDeclaration);
            }

            // Base type and interfaces are only touched when the class lists no base class and no
            // interface; otherwise its own base list is left as written.
            if (!candidate.HasBaseClassOrImplementsInterface(semanticModel))
            {
                if (!candidate.HasBaseClass(semanticModel))
                {
                    // The attribute's BaseType is written fully qualified. Without one,
                    // CoreLoggerBase's namespace-qualified name from reflection is used.
                    var baseType = SyntaxFactory.SimpleBaseType(SyntaxFactory.ParseTypeName(declaredBaseType?.ToDisplayString(SymbolDisplayFormat.FullyQualifiedFormat) ?? typeof(CoreLoggerBase).FullName));
                    generatorState.BaseType = baseType;
                }

                // Each distinct declaration type is added once, using symbol equality, and only if
                // the class does not already implement it.
                foreach (var declarationType in propertyAttributeDeclarations.Select(x => x.DeclarationType)
                                                                             .Where(x => !(x is null))
                                                                             .Distinct<ITypeSymbol>(SymbolEqualityComparer.Default)
                                                                             .Where(x => !candidate.ImplementsInterface(semanticModel, x)))
                {
                    generatorState.AddInterfaceToImplement(SyntaxFactory.SimpleBaseType(SyntaxFactory.ParseTypeName(declarationType.ToDisplayString(SymbolDisplayFormat.FullyQualifiedFormat))));
                }
            }

            // A class with its own constructor gets no generated parameter. Otherwise a single
            // ICoreLoggingContext parameter named loggingContext is added, with
            // BaseClassParameterOrdinalIndex set to 0.
            if (!candidate.HasConstructor())
            {
                var constructorParameterDeclaration = _constructorParameterDeclarationFactory.CreateInstance();
                constructorParameterDeclaration.ParameterName = "loggingContext";
                constructorParameterDeclaration.ParameterType = SyntaxFactory.ParseTypeName(typeof(ICoreLoggingContext).FullName);
                constructorParameterDeclaration.BaseClassParameterOrdinalIndex = 0;
                generatorState.AddConstructorParameterDeclaration(constructorParameterDeclaration);
            }
        }

        /// <summary>
        /// A lazy iterator over the attributes recorded in the state; those that fail
        /// TryGetAttributeDeclaration are dropped.
        /// </summary>
        private IEnumerable<ICoreGenerateLoggerAttributeDeclaration> GetAttributeDeclarations(ICoreCodeGeneratorState generatorState, SemanticModel semanticModel, CancellationToken cancellationToken)
        {
            var attributes = generatorState.GetDeclaredAttributes<CoreGenerateLoggerAttribute>();
            foreach (var attribute in attributes)
            {
                if (TryGetAttributeDeclaration(attribute, semanticModel, cancellationToken, out var attributeDeclaration))
                {
                    yield return attributeDeclaration;
                }
            }
        }

        /// <summary>
        /// Returns false only when the attribute has no argument list, as in a bare
        /// [CoreGenerateLogger]. Any attribute with parentheses yields a declaration, even if none
        /// of its arguments is recognized.
        /// </summary>
        private bool TryGetAttributeDeclaration(AttributeSyntax attribute, SemanticModel semanticModel, CancellationToken cancellationToken, [MaybeNullWhen(false)] out ICoreGenerateLoggerAttributeDeclaration attributeDeclaration)
        {
            var argumentList = attribute.ArgumentList;
            if (argumentList is null)
            {
                attributeDeclaration = null;
                return false;
            }

            attributeDeclaration = _attributeDeclarationFactory.CreateInstance();
            // The syntax tree and span record where the attribute sits in source.
            attributeDeclaration.SyntaxTree = attribute.SyntaxTree;
            attributeDeclaration.TextSpan = attribute.Span;

            var arguments = argumentList.Arguments;
            var leastArgumentIndex = arguments.Count;
            for (var i = 0; i < leastArgumentIndex; i++)
            {
                var argument = arguments[i];
                // Only named arguments such as ProductCode = 5 have NameEquals. Positional
                // arguments give a null name, match no case and are ignored, as are unknown names.
                var name = argument.NameEquals?.Name.Identifier.ValueText;
                switch (name)
                {
                    case nameof(ICoreGenerateLoggerAttributeDeclaration.DeclarationType):
                        // A failed conversion just moves on to the next argument. Inside the
                        // switch, continue acts on the for loop, so the property stays unset.
                        if (!argument.TryGetDeclarationType(semanticModel, cancellationToken, out var declarationType)) { continue; }
                        attributeDeclaration.DeclarationType = declarationType;
                        break;
                    case nameof(ICoreGenerateLoggerAttributeDeclaration.BaseType):
                        if (!argument.TryGetBaseType(semanticModel, cancellationToken, out var baseType)) { continue; }
                        attributeDeclaration.BaseType = baseType;
                        break;
                    case nameof(ICoreGenerateLoggerAttributeDeclaration.ProductName):
                        if (!argument.TryGetText(semanticModel, cancellationToken, out var productName)) { continue; }
                        attributeDeclaration.ProductName = productName;
                        break;
                    case nameof(ICoreGenerateLoggerAttributeDeclaration.ProductCode):
                        // ProductCode is read as an Int32; a value that cannot be read that way
                        // leaves it unset.
                        if (!argument.TryGetInt32(semanticModel, cancellationToken, out var productCode)) { continue; }
                        attributeDeclaration.ProductCode = productCode;
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Yields one GetProductName method per attribute with a non-blank ProductName, unless the
        /// class or declared base already has a method of that name.
        /// </summary>
        private IEnumerable<ICoreGenerateGetLoggerProductNameMethodDeclaration> ResolveProductNameDeclarations(INamedTypeSymbol typeOfClass, SemanticModel semanticModel, INamedTypeSymbol? declaredBaseType, IEnumerable<ICoreGenerateLoggerAttributeDeclaration> propertyAttributeDeclarations, CancellationToken cancellationToken)
        {
            var implementedMethodNames = typeOfClass.GetImplementedMethodNames(semanticModel, declaredBaseType);
            // A null name set is treated as no methods implemented, so generation goes ahead.
            if (implementedMethodNames is not null && implementedMethodNames.Contains("GetProductName")) { yield break; }

            foreach (var propertyAttributeDeclaration in propertyAttributeDeclarations)
            {
                // Being an iterator, this runs only as the caller enumerates it, so cancellation
                // is checked on each attribute.
                cancellationToken.ThrowIfCancellationRequested();

                // Null, empty or whitespace-only product names produce no method.
                if (!string.IsNullOrWhiteSpace(propertyAttributeDeclaration.ProductName))
                {
                    var productNameMethodDeclaration = _productNameMethodDeclarationFactory.CreateInstance();
                    productNameMethodDeclaration.ProductName = propertyAttributeDeclaration.ProductName;
                    yield return productNameMethodDeclaration;
                }
            }
        }

        /// <summary>
        /// Works like ResolveProductNameDeclarations, but is keyed on GetProductCode and on whether
        /// the nullable ProductCode has a value. A code of 0 still counts as present.
        /// </summary>
        private IEnumerable<ICoreGenerateGetLoggerProductCodeMethodDeclaration> ResolveProductCodeDeclarations(INamedTypeSymbol typeOfClass, SemanticModel semanticModel, INamedTypeSymbol? declaredBaseType, IEnumerable<ICoreGenerateLoggerAttributeDeclaration> propertyAttributeDeclarations, CancellationToken cancellationToken)
        {
            var implementedMethodNames = typeOfClass.GetImplementedMethodNames(semanticModel, declaredBaseType);
            if (implementedMethodNames is not null && implementedMethodNames.Contains("GetProductCode")) { yield break; }

            foreach (var propertyAttributeDeclaration in propertyAttributeDeclarations)
            {
                cancellationToken.ThrowIfCancellationRequested();

                if (propertyAttributeDeclaration.ProductCode.HasValue)
                {
                    var productCodeMethodDeclaration = _productCodeMethodDeclarationFactory.CreateInstance();
                    productCodeMethodDeclaration.ProductCode = propertyAttributeDeclaration.ProductCode;
                    yield return productCodeMethodDeclaration;
                }
            }
        }

        /// <summary>
        /// Yields one declaration per non-static, non-indexer property of each attribute's
        /// DeclarationType. The same name can be yielded more than once, which the caller's dedup
        /// step resolves.
        /// </summary>
        private IEnumerable<ICoreGenerateLoggerPropertyDeclaration> ResolvePropertyDeclarations(INamedTypeSymbol typeOfClass, SemanticModel semanticModel, INamedTypeSymbol? declaredBaseType, IEnumerable<ICoreGenerateLoggerAttributeDeclaration> propertyAttributeDeclarations, CancellationToken cancellationToken)
        {
            // The set of implemented property names is built only when the first attribute with a
            // DeclarationType needs it, and at most once. No thread safety is requested because
            // only this iterator reads it.
            var implementedPropertyNames = new Lazy<HashSet<string>?>(() => typeOfClass.GetImplementedPropertyNames(semanticModel, declaredBaseType), LazyThreadSafetyMode.None);
            foreach (var propertyAttributeDeclaration in propertyAttributeDeclarations)
            {
                cancellationToken.ThrowIfCancellationRequested();
                if (!(propertyAttributeDeclaration.DeclarationType is null))
                {
                    var declarationType = propertyAttributeDeclaration.DeclarationType;
                    // Members of the type itself plus those of all interfaces it inherits, since
                    // GetMembers alone does not return interface-inherited members.
                    var propertySymbols = declarationType.GetMembers()
                                                         .Concat(declarationType.AllInterfaces.SelectMany(x => x.GetMembers()))
                                                         .OfType<IPropertySymbol>()
                                                         .Where(x => !x.IsStatic && !x.IsIndexer);
                    // When the name set is null, no property is filtered out and all are
                    // generated.
                    if ((implementedPropertyNames.Value) is HashSet<string> ipn)
                    {
                        propertySymbols = propertySymbols.Where(x => !ipn.Contains(x.Name));
                    }

                    foreach (var propertySymbol in propertySymbols)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        var propertyDeclaration = _propertyDeclarationFactory.CreateInstance();
                        // The symbol, its name, its type and the owning declaration type are all
                        // kept, so generation has what it needs to emit the property.
                        propertyDeclaration.Property = propertySymbol;
                        propertyDeclaration.PropertyName = propertySymbol.Name;
                        propertyDeclaration.PropertyType = propertySymbol.Type;
                        propertyDeclaration.DeclarationType = declarationType;
                        yield return propertyDeclaration;
                    }
                }
            }
        }
    }
}

/*
 * Roslyn helpers for source generators. They read attribute arguments through the semantic model
 * (typeof types, nameof names, literal and const strings, int literals), collect the member names
 * a class and its base chain already provide, derive backing-field and parameter names, and
 * inspect class declaration syntax. The attribute readers share two private resolvers. The two
 * member-name collectors both walk GetClassAndBaseClasses and build sets with MemberNameComparer.
 * No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;

using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace quatelor.Framework.Helpers;

/// <summary>
/// Helper-Method for generating Code
/// </summary>
internal static class CoreCodeGeneratorHelper
{
    /// <summary>
    /// Property/Method name comparer.
    /// </summary>
    internal static readonly StringComparer MemberNameComparer = StringComparer.Ordinal;

    /// <summary>
    /// Succeeds only when the argument is a typeof(...) expression whose type resolves to a named
    /// type; any other expression gives false.
    /// </summary>
    internal static bool TryGetDeclarationType(this AttributeArgumentSyntax attributeArgument, SemanticModel semanticModel, CancellationToken cancellationToken, [MaybeNullWhen(false)] out INamedTypeSymbol declarationType)
    {
        return TryResolveTypeOfSyntax(attributeArgument.Expression, semanticModel, cancellationToken, out declarationType);
    }

    /// <summary>
    /// Uses the same typeof resolution as TryGetDeclarationType.
    /// </summary>
    internal static bool TryGetBaseType(this AttributeArgumentSyntax attributeArgument, SemanticModel semanticModel, CancellationToken cancellationToken, [MaybeNullWhen(false)] out INamedTypeSymbol declarationType)
    {
        return TryResolveTypeOfSyntax(attributeArgument.Expression, semanticModel, cancellationToken, out declarationType);
    }

    /// <summary>
    /// Accepts three forms: a nameof(...) call, any non-null literal, or a bare identifier that
    /// binds to a const string field. Anything else, such as a qualified constant like Consts.Name
    /// or an interpolated string, gives false.
    /// </summary>
    internal static bool TryGetText(this AttributeArgumentSyntax attributeArgument, SemanticModel semanticModel, CancellationToken cancellationToken, [MaybeNullWhen(false)] out string? text)
    {
        switch (attributeArgument.Expression)
        {
            case InvocationExpressionSyntax invocationSyntax:
                if (TryResolveNameOfSyntax(invocationSyntax, semanticModel, cancellationToken, out text))
                    return true;
                break;
            case LiteralExpressionSyntax constantSyntax when !constantSyntax.IsKind(SyntaxKind.NullLiteralExpression):
                // ValueText is the unquoted value, so "abc" yields abc, and a non-string literal
                // such as 42 or true yields its text.
                text = constantSyntax.Token.ValueText;
                return true;
            case IdentifierNameSyntax memberNameSyntax:
                var symbolInfo = semanticModel.GetSymbolInfo(memberNameSyntax);
                if (symbolInfo.Symbol is IFieldSymbol { HasConstantValue: true } fieldSymbol
                    && fieldSymbol.ConstantValue is string constantValue)
                {
                    text = constantValue;
                    return true;
                }
                break;
        }

        text = null;
        return false;
    }

    /// <summary>
    /// Only a numeric literal token counts. A negative value like -1 parses as a unary minus around
    /// a literal, not a literal, so it returns false.
    /// </summary>
    internal static bool TryGetInt32(this AttributeArgumentSyntax attributeArgument, SemanticModel semanticModel, CancellationToken cancellationToken, out int value)
    {
        if (attributeArgument.Expression is LiteralExpressionSyntax { RawKind: (int)SyntaxKind.NumericLiteralExpression } literalSyntax)
        {
            if (literalSyntax.Token.Value is int constantValue)
            {
                value = constantValue;
                return true;
            }

            // Reached when the literal's value is not an int, such as a long or uint literal. The
            // text is parsed, so a value beyond the int range fails.
            return int.TryParse(literalSyntax.Token.ValueText, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
        }

        value = default;
        return false;
    }

    /// <summary>
    /// Recognises nameof by the callee's identifier text and requires exactly one argument.
    /// </summary>
    private static bool TryResolveNameOfSyntax(InvocationExpressionSyntax syntax, SemanticModel semanticModel, CancellationToken cancellationToken, [MaybeNullWhen(false)] out string? name)
    {
        if (syntax.Expression is not IdentifierNameSyntax { Identifier.ValueText: "nameof" })
        {
            name = null;
            return false;
        }

        var argumetns = syntax.ArgumentList.Arguments;
        if (argumetns.Count != 1)
        {
            name = null;
            return false;
        }

        switch (argumetns[0].Expression)
        {
            case MemberAccessExpressionSyntax memberSyntax:
                // For nameof(Type.Member) the symbol is bound and its simple name returned, so
                // nameof(Foo.Bar) gives "Bar". An unbound member gives false.
                name = semanticModel.GetSymbolInfo(memberSyntax, cancellationToken).Symbol?.Name;
                return name is not null;

            case IdentifierNameSyntax argumentNameSyntax:
                // A plain identifier is returned as written, without binding, so nameof(Bar) gives
                // "Bar".
                name = argumentNameSyntax.Identifier.ValueText;
                return true;

            default:
                name = null;
                return false;
        }
    }


    private static bool TryResolveTypeOfSyntax<TSymbol>(ExpressionSyntax expression, SemanticModel semanticModel, CancellationToken cancellationToken, [MaybeNullWhen(false)] out TSymbol symbol)
        where TSymbol : class, ISymbol
    {
        if (expression is TypeOfExpressionSyntax typeOfSyntax)
        {
            var symbolInfo = semanticModel.GetSymbolInfo(typeOfSyntax.Type, cancellationToken);

            // For typeof(int?) the symbol is marked as nullable-annotated, so callers can tell the
            // question mark was written. If the symbol is not a TSymbol, the cast yields null and
            // the method returns false.
            if (typeOfSyntax.Type is NullableTypeSyntax && symbolInfo.Symbol is ITypeSymbol instance)
            {
                symbol = instance.WithNullableAnnotation(NullableAnnotation.Annotated) as TSymbol; ;
            }
            else
            {
                symbol = symbolInfo.Symbol as TSymbol;
            }

            return symbol is not null;
        }

        symbol = null;
        return false;
    }

    /// <summary>
    /// Returns null instead of an empty set for a non-class type or when no property qualifies.
    /// Properties of every class in the chain are counted, including private ones declared in base
    /// classes. Explicit interface implementations are skipped.
    /// </summary>
    internal static HashSet<string>? GetImplementedPropertyNames(this INamedTypeSymbol type, SemanticModel semanticModel, INamedTypeSymbol? declaredBaseType = null)
    {
        HashSet<string>? names = null;

        if (type.TypeKind is not TypeKind.Class)
            return null;

        var properties = GetClassAndBaseClasses(type, declaredBaseType)
                    .SelectMany(x => x.GetMembers().OfType<IPropertySymbol>());

        foreach (var property in properties)
        {
            if (property.ExplicitInterfaceImplementations.IsEmpty)
            {
                names ??= new HashSet<string>(MemberNameComparer);
                names.Add(property.Name);
            }
        }

        return names;
    }

    /// <summary>
    /// Works like GetImplementedPropertyNames but for methods. Names can therefore include
    /// constructors and accessor methods, which GetMembers also returns as method symbols.
    /// </summary>
    internal static HashSet<string>? GetImplementedMethodNames(this INamedTypeSymbol type, SemanticModel semanticModel, INamedTypeSymbol? declaredBaseType = null)
    {
        HashSet<string>? names = null;

        if (type.TypeKind is not TypeKind.Class)
            return null;

        var methods = GetClassAndBaseClasses(type, declaredBaseType)
                    .SelectMany(x => x.GetMembers().OfType<IMethodSymbol>());

        foreach (var method in methods)
        {
            // Abstract methods and overridable virtual methods are left out, so a generator may
            // still emit an implementation or override for those names. Sealed overrides, and the
            // class's own overrides, count as implemented.
            if (method.IsAbstract)
                continue;
            // Example: A declares virtual M, and B : A overrides M. For type B, A's M is skipped
            // and B's own override adds "M". For C : B with no M of its own, both are skipped and
            // "M" is absent.
            if (method is { IsVirtual: true, IsSealed: false } ||
                method is { IsOverride: true, IsSealed: false } && !SymbolEqualityComparer.Default.Equals(method.ContainingType, type))
                continue;
            if (method.ExplicitInterfaceImplementations.IsEmpty)
            {
                names ??= new HashSet<string>(MemberNameComparer);
                names.Add(method.Name);
            }
        }

        return names;
    }

    /// <summary>
    /// Walks BaseType from the symbol and yields every class except object. When the chain ends,
    /// the walk continues once from declaredBaseType, which models a base class that generated code
    /// will add. Example: C : object with declaredBaseType D : B yields C, D, B.
    /// </summary>
    internal static IEnumerable<INamedTypeSymbol> GetClassAndBaseClasses(INamedTypeSymbol symbol, INamedTypeSymbol? declaredBaseType = null)
    {
        var baseType = symbol;

        while (baseType is not null)
        {
            if (baseType.TypeKind is TypeKind.Class && baseType.SpecialType is not SpecialType.System_Object)
                yield return baseType;

            // If the declared base already lies on the real chain, it is dropped so that part of
            // the chain is not walked twice.
            if (SymbolEqualityComparer.Default.Equals(baseType, declaredBaseType))
                declaredBaseType = null;

            baseType = baseType.BaseType;

            if (baseType is null)
            {
                baseType = declaredBaseType;
                declaredBaseType = null;
            }
        }
    }

    /// <summary>
    /// Prefixes an underscore and lowercases only the first character: "Name" gives "_name" and
    /// "URL" gives "_uRL".
    /// </summary>
    [return: NotNullIfNotNull(nameof(propertyName))]
    internal static string? MakeBackingFieldName(string? propertyName)
    {
        if (propertyName is null)
            return null;

        var buffer = new char[propertyName.Length + 1];

        buffer[0] = '_';
        // Invariant culture keeps the result the same on every machine locale.
        buffer[1] = char.ToLower(propertyName[0], CultureInfo.InvariantCulture);
        propertyName.AsSpan(1).CopyTo(buffer.AsSpan(2));

        return new string(buffer);
    }

    /// <summary>
    /// Strips one "m_" prefix, matched case-insensitively so "M_" counts too, or else one leading
    /// underscore, then lowercases the first remaining character. Examples: "m_Value" gives
    /// "value", "_Name" gives "name", "__x" gives "_x".
    /// </summary>
    [return: NotNullIfNotNull(nameof(memberName))]
    internal static string? MakeParameterName(string? memberName)
    {
        if (memberName is null)
            return null;

        if (memberName.Length is 0)
            return string.Empty;

        string buffer;

        if (memberName.StartsWith("m_", StringComparison.OrdinalIgnoreCase))
        {
            buffer = memberName[2..];
        }
        else if (memberName.StartsWith("_", StringComparison.Ordinal))
        {
            buffer = memberName[1..];
        }
        else
        {
            buffer = memberName;
        }

        // A name that is only a prefix, such as "_" or "m_", is returned unchanged instead of
        // becoming empty.
        if (buffer.Length is 0)
            return memberName;

        var entries = new char[buffer.Length];

        entries[0] = char.ToLower(buffer[0], CultureInfo.InvariantCulture);
        buffer.AsSpan(1).CopyTo(entries.AsSpan(1));

        return new string(entries);
    }

    /// <summary>
    /// Looks only at the base list written on this declaration, so other partial parts are not
    /// seen. It returns true at the first entry that binds to a class or interface other than
    /// object. Entries that fail to bind are skipped.
    /// </summary>
    internal static bool HasBaseClassOrImplementsInterface(this ClassDeclarationSyntax classDeclaration, SemanticModel semanticModel)
    {
        static bool IsTargetBaseType(BaseTypeSyntax baseTypeSyntax, SemanticModel semanticModel)
        {
            var symbol = semanticModel.GetTypeInfo(baseTypeSyntax.Type).Type;

            return symbol?.TypeKind is TypeKind.Class or TypeKind.Interface
                && symbol.SpecialType is not SpecialType.System_Object;
        }

        var baseTypes = classDeclaration.BaseList?.Types;
        if (baseTypes is null)
            return false;

        var typeCount = baseTypes.Value.Count;

        for (var i = 0; i < typeCount; i++)
        {
            var baseType = baseTypes.Value[i];

            if (IsTargetBaseType(baseType, semanticModel))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Same scan as HasBaseClassOrImplementsInterface, but only a class entry counts.
    /// </summary>
    internal static bool HasBaseClass(this ClassDeclarationSyntax classDeclaration, SemanticModel semanticModel)
    {
        static bool IsTargetBaseType(BaseTypeSyntax baseTypeSyntax, SemanticModel semanticModel)
        {
            var symbol = semanticModel.GetTypeInfo(baseTypeSyntax.Type).Type;

            return symbol?.TypeKind is TypeKind.Class
                && symbol.SpecialType is not SpecialType.System_Object;
        }

        var baseTypes = classDeclaration.BaseList?.Types;
        if (baseTypes is null)
            return false;

        var typeCount = baseTypes.Value.Count;

        for (var i = 0; i < typeCount; i++)
        {
            var baseType = baseTypes.Value[i];

            if (IsTargetBaseType(baseType, semanticModel))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Uses the declared symbol, so interfaces from other partial parts, base classes and inherited
    /// interfaces all count. A declaration with no symbol gives false.
    /// </summary>
    internal static bool ImplementsInterface(this ClassDeclarationSyntax classDeclaration, SemanticModel semanticModel, ITypeSymbol targetInterface)
    {
        var symbol = semanticModel.GetDeclaredSymbol(classDeclaration);
        if (symbol is null)
            return false;

        return symbol.AllInterfaces.Any(x => SymbolEqualityComparer.Default.Equals(x, targetInterface));
    }

    /// <summary>
    /// Syntax only, for this declaration. Primary constructor parameters are not constructor
    /// members, so they do not count.
    /// </summary>
    internal static bool HasConstructor(this ClassDeclarationSyntax classDeclaration)
    {
        return classDeclaration.Members.OfType<ConstructorDeclarationSyntax>().Any();
    }

    /// <summary>
    /// True for { get; } with no initializer. A { get; init; } property also passes, because init
    /// is not a set accessor. False for expression-bodied properties, which have no accessor list,
    /// for any set accessor, including a private set, for accessor bodies, and for "= value"
    /// initializers.
    /// </summary>
    internal static bool IsReadOnlyAutoPropertyWithoutInit(this PropertyDeclarationSyntax property)
    {
        var accessors = property.AccessorList;
        if (accessors is null)
            return false;

        var getAccessors = accessors.Accessors;
        if (getAccessors.All(a => a.Kind() != SyntaxKind.GetAccessorDeclaration))
            return false;
        if (getAccessors.Any(a => a.Kind() == SyntaxKind.SetAccessorDeclaration))
            return false;

        var getAccessor = getAccessors.FirstOrDefault(a => a.Kind() == SyntaxKind.GetAccessorDeclaration);
        if (getAccessor?.Body is not null || getAccessor?.ExpressionBody is not null)
            return false;

        if (property.Initializer is not null)
            return false;

        return true;
    }
}

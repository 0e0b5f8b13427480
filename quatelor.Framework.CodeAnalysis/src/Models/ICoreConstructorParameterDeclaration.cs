using Microsoft.CodeAnalysis.CSharp.Syntax;


namespace quatelor.Framework.Models;


/// <summary>
///   Contains all declaration information to create a constructor parameter.</summary>
internal interface ICoreConstructorParameterDeclaration
{
    /// <summary>
    ///   Gets or sets the name of the constructor parameter to declare.</summary>
    string ParameterName { get; set; }

    /// <summary>
    ///   Gets or sets the type of the constructor parameter to declare.</summary>
    TypeSyntax ParameterType { get; set; }

    /// <summary>
    ///   Gets or sets a <see cref="Boolean"/> value indicating whether the
    ///   parameter should be checked for being <see langword="null"/>. In
    ///   this case, an instance of <c>System.ArgumentNullException</c>
    ///   is thrown.</summary>
    bool CheckForNull { get; set; }

    /// <summary>
    ///   Gets or sets the <see cref="ICoreGeneratePropoertyOrFieldMemberDeclaration"/>
    ///   to initialize with the value of the constructor parameter.
    ///   <para>
    ///   This property cannot be used together with <see cref="PassToBaseClass"/>.</para></summary>
    ICoreGeneratePropoertyOrFieldMemberDeclaration? InitializeMember { get; set; }

    /// <summary>
    ///   Gets a <see cref="Boolean"/> value indicating whether the value
    ///   should be passed to the base class instead of being stored
    ///   in a member variable.</summary>
    bool PassToBaseClass { get; }

    /// <summary>
    ///   Gets or sets a <see cref="Nullable{Int32}"/> representing the constructor
    ///   parameter ordinal index that is related to the first base class constructor
    ///   parameter.
    ///   <para>
    ///   This property cannot be used together with <see cref="InitializeMember"/>.</para></summary>
    int? BaseClassParameterOrdinalIndex { get; set; }
}

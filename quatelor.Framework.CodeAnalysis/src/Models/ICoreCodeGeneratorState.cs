using Microsoft.CodeAnalysis.CSharp.Syntax;
using Microsoft.CodeAnalysis;
using quatelor.Framework.Fluent;


namespace quatelor.Framework.Models;


/// <summary>    
///   Represents the state of the code generator. This interface is used to
///   store the information about the declared attributes and properties,
///   while the generator yields the output.</summary>
internal interface ICoreCodeGeneratorState
{
    /// <summary>
    ///   Gets a <see cref="Boolean"/> value indicating whether a logger definition
    ///   was detected. Logger definitions are indicated by the existing of the
    ///   <see cref="ICoreGenerateLoggerAttribute"/> declaration.</summary>
    bool IsLoggerDefinition { get; }

    /// <summary>
    ///   Gets a <see cref="Boolean"/> value indicating whether an injector definition
    ///   has been detected. Injector definitions are indicated by the existing of the
    ///   <see cref="ICoreGenerateInjectorAttribute"/> declaration.</summary>
    bool IsInjectorDefinition { get; }

    /// <summary>
    ///   Gets the number of the declared core attributes.</summary>
    int DeclaredAttributeCount { get; }

    /// <summary>
    ///   Gets or sets the <see cref="INamedTypeSymbol"/> of the class for which the code
    ///   shall be generated. This member is used during the processing but not during the
    ///   actual generation.</summary>
    INamedTypeSymbol ClassType { get; set; }

    /// <summary>
    ///   Gets or sets the <see cref="BaseTypeSyntax"/> of the declared Core base types.
    ///   These value will also contain needed state information for state generation,
    ///   like the state types of a <see cref="ICoreGenerateInjectorAttribute"/>.</summary>
    BaseTypeSyntax BaseType { get; set; }

    /// <summary>
    ///   Gets the collection of <see cref="BaseTypeSyntax"/> instances, which represent
    ///   interfaces to implement by the generated logger or injector classes.</summary>
    IReadOnlyList<BaseTypeSyntax> ToImplementInterfaces { get; }

    /// <summary>
    ///   Gets the collection of <see cref="ICoreConstructorParameterDeclaration"/>
    ///   instances that represent the constructor parameters to declare.</summary>
    IReadOnlyList<ICoreConstructorParameterDeclaration> ConstructorParameterDeclarations { get; }

    /// <summary>
    ///   Gets the collection of <see cref="ICoreGeneratePropertyDeclaration"/>
    ///   instances that represent the generated properties of the source code
    ///   generator.</summary>
    IReadOnlyList<ICoreGeneratePropertyDeclaration> PropertyDeclarations { get; }
    
    /// <summary>
    ///   Gets the collection of <see cref="ICoreGenerateMethodDeclaration"/>
    ///   instances that represent the generated methods of the source code
    ///   generator.</summary>
    IReadOnlyList<ICoreGenerateMethodDeclaration> MethodDeclarations { get; }

    /// <summary>
    ///   Adds a new <see cref="AttributeSyntax"/> to the state.</summary>
    /// <typeparam name="TAttribute">
    ///   The type of parameterization to add.</typeparam>
    /// <param name="attribute">
    ///   The <see cref="AttributeSyntax"/> instance to add.</param>
    void AddDeclaredAttribute<TAttribute>(AttributeSyntax attribute)
       where TAttribute : Attribute;

    /// <summary>
    ///   Gets the sequence of <see cref="AttributeSyntax"/> instances referring to attributes
    ///   declared for this state exactly on the specified type.</summary>
    /// <typeparam name="TAttribute">
    ///   The kind of attribute definition to retrieve.</typeparam>
    /// <returns>
    ///   A sequence of <see cref="AttributeSyntax"/> instances belonging to the
    ///   specified type of parameterization.</returns>
    IEnumerable<AttributeSyntax> GetDeclaredAttributes<TAttribute>()
       where TAttribute : Attribute;

    /// <summary>
    ///   Adds an interface to implement to the state.</summary>
    /// <param name="targetInterface">
    ///   The interface to implement, given as <see cref="BaseTypeSyntax"/>.</param>
    void AddInterfaceToImplement(BaseTypeSyntax targetInterface);

    /// <summary>
    ///   Adds a contructor parameter declaration.</summary>
    /// <param name="parameterDeclaration">
    ///   The <see cref="ICoreConstructorParameterDeclaration"/> instance to add.</param>
    void AddConstructorParameterDeclaration(ICoreConstructorParameterDeclaration parameterDeclaration);

    /// <summary>
    ///   Adds a property declaration to the state.</summary>
    /// <param name="propertyDeclaration">
    ///   The <see cref="ICoreGeneratePropertyDeclaration"/> instance to add.</param>
    void AddPropertyDeclaration(ICoreGeneratePropertyDeclaration propertyDeclaration);

    /// <summary>
    ///   Adds a method declaration to the state.</summary>
    /// <param name="methodDeclaration">
    ///   The <see cref="ICoreGenerateMethodDeclaration"/> instance to add.</param>
    void AddMethodDeclaration(ICoreGenerateMethodDeclaration methodDeclaration);
}

/*
 * Collects what the generator gathers for one analyzed class: attribute syntax tagged with its CLR
 * attribute type, interfaces to implement, constructor parameters, properties and methods, plus
 * the class symbol and base type. Callers fill it through the Add methods and read it back through
 * read-only views that wrap the same backing lists, so every addition is visible through the views
 * at once. Adding the logger or injector attribute raises the matching flag. Cleanup resets the
 * flags and symbols and empties the lists, so one instance can be reused for another class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using quatelor.Framework.Components;
using quatelor.Framework.Attributes;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Implements <see cref="ICoreCodeGeneratorState"/>.
    /// </summary>
    internal sealed class CoreCodeGeneratorState : ICoreCodeGeneratorState
    {
        #region Instance image

        /// <summary>
        /// Pairs each attribute syntax with the type it was added under, so GetDeclaredAttributes
        /// can filter by type; duplicates are kept, and DeclaredAttributeCount counts every entry.
        /// </summary>
        private readonly List<(Type typeOfAttribute, AttributeSyntax attribute)> _declaredAttributes;
        /// <summary>
        /// The constructor wraps each of these lists once in a read-only view, which is why they
        /// are readonly and Cleanup clears them instead of assigning new lists.
        /// </summary>
        private readonly List<BaseTypeSyntax> _toImplementInterfaces;
        private readonly List<ICoreConstructorParameterDeclaration> _constructorParameterDeclarations;
        private readonly List<ICoreGeneratePropertyDeclaration> _propertyDeclarations;
        private readonly List<ICoreGenerateMethodDeclaration> _methodDeclarations;

        /// <summary>
        /// Resets the instance in place: afterwards both flags are false, ClassType and BaseType
        /// are null, and every list is empty, while the public read-only views remain bound to the
        /// same, now empty, lists.
        /// </summary>
        internal static void Cleanup(CoreCodeGeneratorState instance)
        {
            instance.IsLoggerDefinition = false;
            instance.IsInjectorDefinition = false;
            instance.ClassType = default;
            instance.BaseType = default;
            instance._declaredAttributes.Clear();
            instance._toImplementInterfaces.Clear();
            instance._constructorParameterDeclarations.Clear();
            instance._propertyDeclarations.Clear();
            instance._methodDeclarations.Clear();
        }

        #endregion
        #region ICoreCodeGeneratorState image

        ///<inheritdoc />
        public bool IsLoggerDefinition { get; private set; }

        ///<inheritdoc />
        public bool IsInjectorDefinition { get; private set; }

        ///<inheritdoc />
        public int DeclaredAttributeCount => _declaredAttributes.Count;

        ///<inheritdoc />
        public INamedTypeSymbol ClassType { get; set; }

        ///<inheritdoc />
        public BaseTypeSyntax BaseType { get; set; }

        ///<inheritdoc />
        public IReadOnlyList<BaseTypeSyntax> ToImplementInterfaces { get; }

        ///<inheritdoc />
        public IReadOnlyList<ICoreConstructorParameterDeclaration> ConstructorParameterDeclarations { get; }

        ///<inheritdoc />
        public IReadOnlyList<ICoreGeneratePropertyDeclaration> PropertyDeclarations { get; }

        ///<inheritdoc />
        public IReadOnlyList<ICoreGenerateMethodDeclaration> MethodDeclarations { get; }

        #endregion
        #region Framework-internal

        /// <summary>
        /// Instantiates a new, empty <see cref="CoreCodeGeneratorState"/> object.
        /// </summary>
        internal CoreCodeGeneratorState()
        {
            this._declaredAttributes = new List<(Type typeOfAttribute, AttributeSyntax attribute)>();
            // The parenthesized assignment yields the new list, so the field and the public view
            // share one list; the ReadOnlyCollection wrapper shows later additions but cannot
            // change the list.
            this.ToImplementInterfaces = (this._toImplementInterfaces = new List<BaseTypeSyntax>()).AsReadOnly();
            this.ConstructorParameterDeclarations = (this._constructorParameterDeclarations = new List<ICoreConstructorParameterDeclaration>()).AsReadOnly();
            this.PropertyDeclarations = (this._propertyDeclarations = new List<ICoreGeneratePropertyDeclaration>()).AsReadOnly();
            this.MethodDeclarations = (this._methodDeclarations = new List<ICoreGenerateMethodDeclaration>()).AsReadOnly();
        }

        #endregion
        #region ICoreCodeGeneratorStateWithWorkArea implementation

        ///<inheritdoc />
        public void AddDeclaredAttribute<TAttribute>(AttributeSyntax attribute)
            where TAttribute : Attribute
        {
            var typeOfAttribute = typeof(TAttribute);
            this._declaredAttributes.Add(
                (
                    typeOfAttribute: typeOfAttribute,
                    attribute: attribute
                )
            );
            // The type is compared with the one CoreDeclarationAnalyzer exposes for each
            // attribute; at most one flag is set per call, neither is ever cleared here, only by
            // Cleanup, and any other attribute type is recorded without setting a flag.
            if (typeOfAttribute == CoreDeclarationAnalyzer<CoreGenerateLoggerAttribute>.TypeOfAttribute)
            {
                this.IsLoggerDefinition = true;
            }
            else if (typeOfAttribute == CoreDeclarationAnalyzer<CoreGenerateInjectorAttribute>.TypeOfAttribute)
            {
                this.IsInjectorDefinition = true;
            }
        }

        ///<inheritdoc />
        public IEnumerable<AttributeSyntax> GetDeclaredAttributes<TAttribute>()
            where TAttribute : Attribute => this._declaredAttributes.Where(
                x => x.typeOfAttribute == typeof(TAttribute)
            ).Select(
                x => x.attribute
            );

        ///<inheritdoc />
        public void AddInterfaceToImplement(BaseTypeSyntax targetInterface)
        {
            // There is no duplicate check: the same interface added twice appears twice in
            // ToImplementInterfaces.
            this._toImplementInterfaces.Add(targetInterface);
        }

        ///<inheritdoc />
        public void AddConstructorParameterDeclaration(ICoreConstructorParameterDeclaration parameterDeclaration)
        {
            this._constructorParameterDeclarations.Add(parameterDeclaration);
        }

        ///<inheritdoc />
        public void AddPropertyDeclaration(ICoreGeneratePropertyDeclaration propertyDeclaration)
        {
            this._propertyDeclarations.Add(propertyDeclaration);
        }

        ///<inheritdoc />
        public void AddMethodDeclaration(ICoreGenerateMethodDeclaration methodDeclaration)
        {
            this._methodDeclarations.Add(methodDeclaration);
        }

        #endregion
    }
}

/*
 * Class attribute that records one bootstrapper module interface type. The constructor stores the
 * argument exactly as given.
 */
using System;
using System.Diagnostics.CodeAnalysis;


namespace quatelor.Framework.Attributes
{
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CoreImplicitBootstrapperModuleInterfaceAttribute : Attribute
    {
        public Type TypeOfBootstrapperModuleInterface { get; }


        public CoreImplicitBootstrapperModuleInterfaceAttribute(Type typeOfBootstrapperModuleInterface)
        {
            this.TypeOfBootstrapperModuleInterface = typeOfBootstrapperModuleInterface;
        }
    }
}

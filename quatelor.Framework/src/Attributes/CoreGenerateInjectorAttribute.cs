/*
 * Class attribute, repeatable and not inherited, that carries an optional, nullable declaration
 * type.
 */
using System;


namespace quatelor.Framework.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class CoreGenerateInjectorAttribute : Attribute
    {
        public Type? DeclarationType { get; set; }
    }
}

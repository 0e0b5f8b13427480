/*
 * Repeatable, non-inherited class attribute that carries a declaration type, a base type, a
 * product name and an optional product code.
 */
using System;
using quatelor.Framework.Enums;


namespace quatelor.Framework.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class CoreGenerateLoggerAttribute : Attribute
    {
        /// <summary>
        /// Null until ProductCode is set. HasProductCode tells an unset code apart from an explicit
        /// 0, since the getter returns 0 in both cases.
        /// </summary>
        private Int32? _productCode;


        public Type DeclarationType { get; set; }
        public Type BaseType { get; set; }
        public String ProductName { get; set; }

        public Boolean HasProductCode => (this._productCode != null);
        public Int32 ProductCode { get => (this._productCode ?? default(Int32)); set => this._productCode = value; }


        public CoreGenerateLoggerAttribute()
        {

            this._productCode = null;
        }
    }
}

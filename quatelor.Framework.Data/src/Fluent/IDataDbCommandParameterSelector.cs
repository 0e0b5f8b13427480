/*
 * Declares the command step that binds a parameter type; because it extends
 * IDataDbCommandResultSelector, a caller may skip UseParameter and pick the result directly. Each
 * UseParameter returns a parameterized result selector, typed to the parameter in the generic
 * forms, and accepts an optional procDataMemberMappingResolver.
 */
using System;
using System.Linq.Expressions;
using quatelor.Framework.Delegates;
using quatelor.Framework.Enums;

namespace quatelor.Framework.Fluent
{
    /// <summary>
    /// Represents the selector of the command parameter.
    /// </summary>
    [System.CLSCompliant(true)]
    public interface IDataDbCommandParameterSelector : IDataDbCommandResultSelector
    {
        IDataDbParameterizedCommandResultSelector<TParameter> UseParameter<TParameter>(
            Expression<Func<TParameter, object>> memberSelector = default,
            NCObject parameter = default,
            eCoreTriState bindToIOCType = default,
            procDataMemberMappingResolver mappingResolver = default)
            where TParameter : class;

        /// <summary>
        /// The class and interface pair returns a selector typed to TParameterInterface and has no
        /// bindToIOCType argument.
        /// </summary>
        IDataDbParameterizedCommandResultSelector<TParameterInterface> UseParameter<TParameterClass, TParameterInterface>(
            Expression<Func<TParameterClass, object>> memberSelector = default,
            NCObject parameter = default,
            procDataMemberMappingResolver mappingResolver = default)
            where TParameterClass : class, TParameterInterface
            where TParameterInterface : class;

        /// <summary>
        /// Untyped form for a parameter type known only at runtime; its selector is a
        /// LambdaExpression rather than an Expression&lt;Func&lt;TParameter, object&gt;&gt;.
        /// </summary>
        IDataDbParameterizedCommandResultSelector UseParameter(
            Type typeOfParameter,
            LambdaExpression memberSelector = default,
            NCObject parameter = default,
            eCoreTriState bindToIOCType = default,
            procDataMemberMappingResolver mappingResolver = default);

        IDataDbParameterizedCommandResultSelector UseParameter(
            Type typeOfParameterClass,
            Type typeOfParameterInterface,
            LambdaExpression memberSelector = default,
            NCObject parameter = default,
            procDataMemberMappingResolver mappingResolver = default);
    }
}

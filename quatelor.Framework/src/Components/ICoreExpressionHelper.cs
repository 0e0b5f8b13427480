/*
 * Declares helpers that operate on lambda expression trees. They turn a member-reading lambda into
 * a setter-shaped Action and reshape a lambda that returns a delegate into one that takes the
 * instance as an extra parameter. They also pull out the members a lambda refers to, as MemberInfo
 * values or names, and render an expression as text to a string, a TextWriter or a Stream. The
 * ConvertToStaticInvokeExpression overloads differ only by arity, from zero to fifteen parameters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;

namespace quatelor.Framework.Components;

public interface ICoreExpressionHelper
{
	/// <summary>
	/// The input is getter-shaped, Func&lt;TInstance, TValue&gt;. The result is an Action taking
	/// the instance first and a value second, using the same two types the input reads from and
	/// returns.
	/// </summary>
	Action<TInstance, TValue> ConvertToSetter<TInstance, TValue>(Expression<Func<TInstance, TValue>> expression);

	/// <summary>
	/// The constraints only require both type arguments to be delegate types, so the compiler does
	/// not tie TDelegateOut to TDelegateIn or to parameterTypes. Because parameterTypes is params,
	/// it may be passed as separate Type arguments or left out.
	/// </summary>
	Expression<TDelegateOut> ConvertToStaticInvokeExpressionExt<TInstance, TDelegateIn, TDelegateOut>(
		Expression<Func<TInstance, TDelegateIn>> expression,
		params Type[] parameterTypes
	)
		where TDelegateIn : Delegate
		where TDelegateOut : Delegate;

	/// <summary>
	/// Zero-parameter case: a lambda returning a plain Action yields a lambda typed
	/// Action&lt;TInstance&gt;, so the instance becomes the only argument.
	/// </summary>
	Expression<Action<TInstance>> ConvertToStaticInvokeExpression<TInstance>(Expression<Func<TInstance, Action>> expression);
	/// <summary>
	/// Example: an input typed Expression&lt;Func&lt;Foo, Action&lt;int&gt;&gt;&gt; gives a result
	/// typed Expression&lt;Action&lt;Foo, int&gt;&gt;. The instance moves into the parameter list
	/// ahead of the original parameters, and each later overload follows the same rule with one
	/// more parameter.
	/// </summary>
	Expression<Action<TInstance, TParameter>> ConvertToStaticInvokeExpression<TInstance, TParameter>(Expression<Func<TInstance, Action<TParameter>>> expression);

	Expression<Action<TInstance, TParameter1, TParameter2>> ConvertToStaticInvokeExpression<TInstance, TParameter1, TParameter2>(
		Expression<Func<TInstance, Action<TParameter1, TParameter2>>> expression
	);

	Expression<Action<TInstance, TParameter1, TParameter2, TParameter3>> ConvertToStaticInvokeExpression<TInstance, TParameter1, TParameter2, TParameter3>(
		Expression<Func<TInstance, Action<TParameter1, TParameter2, TParameter3>>> expression
	);

	/// <summary>
	/// From here on only the number of parameter types grows. An implementation has to honour the
	/// same instance-first rule at every arity.
	/// </summary>
	Expression<Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4>>
		ConvertToStaticInvokeExpression<TInstance, TParameter1, TParameter2, TParameter3, TParameter4>(
			Expression<Func<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4>>> expression
		);

	Expression<Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>
		ConvertToStaticInvokeExpression<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>(
			Expression<Func<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>> expression
		);

	Expression<Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>>
		ConvertToStaticInvokeExpression<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>(
			Expression<Func<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>>> expression
		);

	Expression<Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>>
		ConvertToStaticInvokeExpression<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>(
			Expression<Func<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>>> expression
		);

	Expression<Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>
		ConvertToStaticInvokeExpression<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>(
			Expression<Func<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>> expression
		);

	Expression<Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>
		ConvertToStaticInvokeExpression<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8,
			TParameter9>(
			Expression<Func<TInstance, Action<
				TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>> expression
		);

	Expression<Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
			TParameter10>>
		ConvertToStaticInvokeExpression<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8,
			TParameter9, TParameter10>(
			Expression<Func<
				TInstance,
				Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>>
				expression
		);

	Expression<Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
			TParameter10, TParameter11>>
		ConvertToStaticInvokeExpression<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8,
			TParameter9, TParameter10, TParameter11>(
			Expression<Func<TInstance,
				Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10,
					TParameter11>>> expression
		);

	Expression<Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
			TParameter10, TParameter11, TParameter12>>
		ConvertToStaticInvokeExpression<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8,
			TParameter9, TParameter10, TParameter11, TParameter12>(
			Expression<Func<TInstance,
				Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10,
					TParameter11, TParameter12>>> expression
		);

	Expression<Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
			TParameter10, TParameter11, TParameter12, TParameter13>>
		ConvertToStaticInvokeExpression<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8,
			TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>(
			Expression<Func<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8,
				TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>>> expression
		);

	Expression<Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
			TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>>
		ConvertToStaticInvokeExpression<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8,
			TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>(
			Expression<Func<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8,
				TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>>> expression
		);

	/// <summary>
	/// Fifteen parameters plus the instance make sixteen type arguments, the largest Action the
	/// base library defines. That makes this the widest overload the Action-based shape allows.
	/// </summary>
	Expression<Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
			TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15>>
		ConvertToStaticInvokeExpression<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8,
			TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15>(
			Expression<Func<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8,
				TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15>>> expression
		);

	/// <summary>
	/// Returns a sequence rather than a single member, so callers must not assume exactly one
	/// element.
	/// </summary>
	IEnumerable<MemberInfo> GetMemberInfos<TInstance, TValue>(Expression<Func<TInstance, TValue>> expression);
	/// <summary>
	/// Accepts the same lambda shape as the one-parameter ConvertToStaticInvokeExpression input,
	/// Func&lt;TInstance, Action&lt;TParameter&gt;&gt;. The members behind such a lambda can
	/// therefore be read from the very expression that is being converted.
	/// </summary>
	IEnumerable<MemberInfo> GetMemberInfos<TInstance, TParameter>(Expression<Func<TInstance, Action<TParameter>>> expression);
	/// <summary>
	/// The untyped LambdaExpression form accepts a lambda of any delegate type and pairs each
	/// member with an int parameterIndex.
	/// </summary>
	IEnumerable<(MemberInfo memberInfo, int parameterIndex)> GetMemberInfos(LambdaExpression expression);

	/// <summary>
	/// Single-member counterpart of GetMemberInfos. Its untyped sibling also returns the
	/// parameterIndex alongside the member.
	/// </summary>
	MemberInfo GetMemberInfo<TInstance, TParameter>(Expression<Func<TInstance, TParameter>> expression);
	(MemberInfo memberInfo, int parameterIndex) GetMemberInfo(LambdaExpression expression);

	/// <summary>
	/// String forms of the member lookups, plural and singular, for callers that need only names.
	/// </summary>
	IEnumerable<string> GetMemberNames<TInstance, TValue>(Expression<Func<TInstance, TValue>> expression);
	string GetMemberName<TInstance, TValue>(Expression<Func<TInstance, TValue>> expression);

	/// <summary>
	/// These overloads take an Expression argument, so they overload object.ToString() and do not
	/// override it. They write the same rendering to a returned string, a TextWriter or a Stream.
	/// </summary>
	string ToString(Expression expression);
	void ToString(Expression expression, TextWriter writer);
	void ToString(Expression expression, Stream stream);
}

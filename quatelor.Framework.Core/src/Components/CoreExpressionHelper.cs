/*
 * Extracts the properties, fields and methods that a lambda reaches through its own parameters,
 * builds setters and instance-call lambdas from member-selecting lambdas, and writes expression
 * trees out as indented JSON text. The member queries funnel into one lazy walker over the lambda
 * body. It dispatches by node type, tags each member with the position of the parameter it is read
 * from, and skips members already reported, using a set rented from a pool and returned when
 * enumeration ends. The call-building methods rely on that walker through GetMemberInfo, which
 * needs exactly one member, while ConvertToSetter analyses its lambda body on its own. The text
 * output shares one lazily built serializer setup across all instances and serializes into pooled
 * streams, each returned to its pool in a finally block.
 */
using quatelor.Framework.Exceptions;
using quatelor.Framework.Extensions;
using quatelor.Framework.Models;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using TypeInfo = System.Reflection.TypeInfo;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// The core (prirelin framework) generic expression helper component (provides methods to simplify the work with expressions).
    /// </summary>
    [SuppressMessage("Style", "IDE0032: Use auto-implemented property")]
    public sealed class CoreExpressionHelper : ICoreExpressionHelper
    {
        #region Constants and other static values

        /// <summary>
        /// Serializer metadata for Expression plus writer options, built once on first use and
        /// shared by every instance. The Lazy is created with only a factory, so concurrent first
        /// calls still build the pair just once.
        /// </summary>
        private static readonly Lazy<(JsonTypeInfo<Expression> TypeInfo, JsonWriterOptions WriterOptions)> ExpressionSerializerContext;

        #endregion

        #region Dependent components

        /// <summary>
        /// Supplies the scratch streams the ToString overloads serialize into; each rented stream
        /// goes back in a finally block, so an exception while serializing does not keep it out of
        /// the pool.
        /// </summary>
        private readonly ICoreHelperStreamInstancePool _helperStreamInstancePool;
        /// <summary>
        /// Supplies the sets the member walkers use to drop members already reported; one set is
        /// rented per enumeration and handed back when that enumeration finishes or is disposed.
        /// </summary>
        private readonly ICoreInstancePool<HashSet<MemberInfo>> _memberInfoSetInstancePool;

        #endregion

        #region Constructors and destructors

        /// <summary>
        /// Only wires the factory into the Lazy, so the JsonSerializerOptions and the expression
        /// converter are not created until the first ToString call asks for them.
        /// </summary>
        [SuppressMessage("Performance", "HAA0302:Display class allocation to capture closure")]
        static CoreExpressionHelper()
        {
            ExpressionSerializerContext = new Lazy<(JsonTypeInfo<Expression> TypeInfo, JsonWriterOptions WriterOptions)>(CreateExpressionSerializerContext);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CoreExpressionHelper">core generic expression helper component</see> type.
        /// </summary>
        /// <param name="helperStreamInstancePool">The <see cref="MemoryStream">helper stream</see> <see cref="CoreObjectInstancePool{TCoreMemoryStream}">instance pool</see> instance.</param>
        /// <param name="instancePoolFactory">The object instance pool factory instance.</param>
        [SuppressMessage("Performance", "HAA0302:Display class allocation to capture closure")]
        public CoreExpressionHelper(ICoreHelperStreamInstancePool helperStreamInstancePool, ICoreInstancePoolFactory instancePoolFactory)
        {
            // Both dependencies are checked up front so a missing one fails at construction rather
            // than at the first member query or ToString call.
            if (helperStreamInstancePool == null)
                throw new ArgumentNullException("helperStreamInstancePool");
            if (instancePoolFactory == null)
                throw new ArgumentNullException("instancePoolFactory");

            this._helperStreamInstancePool = helperStreamInstancePool;

            // The delegate handed to the factory empties a set. The walkers rely on starting from
            // an empty set, since Add returns false for a member already present and that member
            // is then not reported.
            this._memberInfoSetInstancePool = instancePoolFactory.CreateInstancePool<HashSet<MemberInfo>>(null, 0, null, null, x => x.Clear(), true);
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Single access point to the shared context; the first call runs
        /// CreateExpressionSerializerContext and every later call returns the same tuple.
        /// </summary>
        [UnconditionalSuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code", Justification = "The handling is in place for warning and error messages")]
        [UnconditionalSuppressMessage("AOT", "IL3050:Calling members annotated with 'RequiresDynamicCodeAttribute' may break functionality when AOT compiling.", Justification = "The handling is in place for warning and error messages")]
        [SuppressMessage("AOT", "IL3050:Calling members annotated with 'RequiresDynamicCodeAttribute' may break functionality when AOT compiling.", Justification = "The handling is in place for exception messages")]
        [UnconditionalSuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code", Justification = "Members required for serialization of expressions - should bre trimmed")]
        [UnconditionalSuppressMessage("AOT", "IL3050:Calling members annotated with 'RequiresDynamicCodeAttribute' may break functionality when AOT compiling.", Justification = "Members and types required for serialization of expressions")]
        [RequiresUnreferencedCode("Calls System.Text.Json.JsonSerializerOptions.Default")]
        private static (JsonTypeInfo<Expression> TypeInfo, JsonWriterOptions WriterOptions) GetExpressionSerializerContext() => ExpressionSerializerContext.Value;

        [UnconditionalSuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code", Justification = "Members required for serialization of expressions - should bre trimmed")]
        [UnconditionalSuppressMessage("AOT", "IL3050:Calling members annotated with 'RequiresDynamicCodeAttribute' may break functionality when AOT compiling.", Justification = "Members and types required for serialization of expressions")]
        [RequiresUnreferencedCode("Calls System.Text.Json.JsonSerializerOptions.Default")]
        private static (JsonTypeInfo<Expression> TypeInfo, JsonWriterOptions WriterOptions) CreateExpressionSerializerContext()
        {
            // Copies the default options, registers CoreJsonExpressionConverter and asks the
            // options for the metadata of Expression; the cast holds because
            // GetTypeInfo(typeof(Expression)) returns metadata typed for exactly that type.
            // AllowTrailingCommas only matters when reading, and DefaultIgnoreCondition.Never
            // keeps null-valued members in the output instead of dropping them.
            var typeInfo = (JsonTypeInfo<Expression>)new JsonSerializerOptions(JsonSerializerOptions.Default)
            {
                AllowTrailingCommas = true,
                WriteIndented = true,
                DefaultIgnoreCondition = JsonIgnoreCondition.Never,
                Converters = { new CoreJsonExpressionConverter() }
            }.GetTypeInfo(typeof(Expression));

            // Serialize formats through the Utf8JsonWriter it is given, and that writer takes its
            // indentation from these writer options rather than from WriteIndented on the
            // serializer options, so indentation must be switched on here too for the text to span
            // separate lines.
            var writerOptions = new JsonWriterOptions()
            {
                Indented = true
            };

            return (typeInfo, writerOptions);
        }

        /// <summary>
        /// Peels any stack of Convert and TypeAs nodes off an expression, e.g. (object)(IFoo)x
        /// returns x. ConvertChecked and every other node type are returned unchanged, and the
        /// caller in the member walker checks for a null target before calling.
        /// </summary>
        private static Expression RemoveConvertExpressions(Expression expression)
        {
            while (expression.NodeType is ExpressionType.Convert or ExpressionType.TypeAs)
                expression = ((UnaryExpression)expression).Operand;
            return expression;
        }

        /// <summary>
        /// Routes a node to the walker for its runtime type: each cast is tried in turn and a match
        /// is passed through Let to the matching overload. Node types not listed, such as
        /// parameters, constants, nested lambdas or member-init nodes, and a null node all produce
        /// an empty sequence.
        /// </summary>
        private static IEnumerable<(MemberInfo Member, int ParameterIndex)> GetMemberInfosInternal(Dictionary<ParameterExpression, int> parameters, HashSet<MemberInfo> visitedMembers, Expression body)
        {
            return (body as MemberExpression)?.Let(x => GetMemberInfosInternal(parameters, visitedMembers, x))
                ?? (body as MethodCallExpression)?.Let(x => GetMemberInfosInternal(parameters, visitedMembers, x))
                ?? (body as InvocationExpression)?.Let(x => GetMemberInfosInternal(parameters, visitedMembers, x))
                ?? (body as NewExpression)?.Let(x => GetMemberInfosInternal(parameters, visitedMembers, x))
                ?? (body as UnaryExpression)?.Let(x => GetMemberInfosInternal(parameters, visitedMembers, x))
                ?? (body as BinaryExpression)?.Let(x => GetMemberInfosInternal(parameters, visitedMembers, x))
                ?? (body as ConditionalExpression)?.Let(x => GetMemberInfosInternal(parameters, visitedMembers, x))
                ?? Enumerable.Empty<(MemberInfo Member, int ParameterIndex)>();
        }

        /// <summary>
        /// Reports a member only when it is read directly off a lambda parameter, looking through
        /// casts on that parameter; any other target is walked instead. For x =&gt; x.A.B the node
        /// for B sits on x.A, so the walk reports A with x's index and never reports B.
        /// </summary>
        private static IEnumerable<(MemberInfo Member, int ParameterIndex)> GetMemberInfosInternal(Dictionary<ParameterExpression, int> parameters, HashSet<MemberInfo> visitedMembers, MemberExpression memberExpression)
        {
            switch (memberExpression.Expression == null ? null : RemoveConvertExpressions(memberExpression.Expression))
            {
                case ParameterExpression parameter:
                    // A parameter that is not one of the lambda's own yields nothing. The set keys
                    // on the member alone, so for (a, b) => a.X + b.X with a and b of one type and
                    // the same PropertyInfo, X is reported once, with index 0 taken from the left
                    // operand.
                    if (parameters.TryGetValue(parameter, out var parameterIndex) && visitedMembers.Add(memberExpression.Member))
                        yield return (memberExpression.Member, (parameters[parameter]));
                    break;
                // Also reached for a static member, whose target is null; the dispatcher turns
                // that null into an empty sequence. Otherwise the target, e.g. another member
                // access or a method call, is walked for members of its own.
                default:
                    foreach (var memberInfo in GetMemberInfosInternal(parameters, visitedMembers, memberExpression.Expression))
                        yield return memberInfo;
                    break;
            }
        }

        /// <summary>
        /// Handles two shapes: a method group turned into a delegate, which appears as a constant
        /// MethodInfo calling CreateDelegate(delegateType, target), and an ordinary call. In both
        /// cases the call's arguments are walked afterwards.
        /// </summary>
        private static IEnumerable<(MemberInfo Member, int ParameterIndex)> GetMemberInfosInternal(Dictionary<ParameterExpression, int> parameters, HashSet<MemberInfo> visitedMembers, MethodCallExpression methodCallExpression)
        {
            var arguments = methodCallExpression.Arguments;

            // Matches only when the second CreateDelegate argument, once casts are stripped, is
            // one of the lambda's parameters; the constant MethodInfo is then reported with that
            // parameter's index. For x => x.Run typed as Func<T, Action> this yields Run with
            // index 0. If the method was already reported, the whole condition fails and the else
            // branch walks the constant, which adds nothing.
            if ((methodCallExpression.Object is ConstantExpression constantExpression1) &&
                constantExpression1.Value is MethodInfo methodInfo &&
                methodCallExpression.Method.DeclaringType == typeof(MethodInfo) &&
                methodCallExpression.Method.Name == nameof(MethodInfo.CreateDelegate) &&
                arguments.Count > 1 &&
                RemoveConvertExpressions(arguments[1]) is ParameterExpression parameter1 &&
                parameters.TryGetValue(parameter1, out var parameterIndex1) &&
                visitedMembers.Add(methodInfo))
            {
                yield return (methodInfo, (parameters[parameter1]));
            }
            else
            {
                // An instance call directly on a parameter reports the called method; casts are
                // not looked through here, so ((IFoo)x).Run() walks the cast and reports nothing
                // for Run. A call on another expression walks that expression, and a static call
                // has a null target that matches neither case, so only its arguments count.
                switch (methodCallExpression.Object)
                {
                    case ParameterExpression parameter2:
                        if (parameters.TryGetValue(parameter2, out var parameterIndex2) && visitedMembers.Add(methodCallExpression.Method))
                            yield return (methodCallExpression.Method, (parameters[parameter2]));
                        break;
                    case Expression expression:
                        foreach (var memberInfo in GetMemberInfosInternal(parameters, visitedMembers, expression))
                            yield return memberInfo;
                        break;
                }
            }

            // Arguments are walked for every call, including the CreateDelegate shape, where the
            // delegate-type constant and the bare parameter contribute nothing.
            foreach (var memberInfo in GetMemberInfosInternal(parameters, visitedMembers, arguments))
                yield return memberInfo;
        }

        /// <summary>
        /// Only the arguments are walked; the expression producing the invoked delegate is not, so
        /// members used to obtain that delegate are not reported.
        /// </summary>
        private static IEnumerable<(MemberInfo Member, int ParameterIndex)> GetMemberInfosInternal(Dictionary<ParameterExpression, int> parameters, HashSet<MemberInfo> visitedMembers, InvocationExpression invocationExpression)
        {
            foreach (var memberInfo in GetMemberInfosInternal(parameters, visitedMembers, invocationExpression.Arguments))
                yield return memberInfo;
        }

        /// <summary>
        /// Only the constructor arguments are walked; member bindings live on MemberInit nodes,
        /// which the dispatcher does not handle.
        /// </summary>
        private static IEnumerable<(MemberInfo Member, int ParameterIndex)> GetMemberInfosInternal(Dictionary<ParameterExpression, int> parameters, HashSet<MemberInfo> visitedMembers, NewExpression newExpression)
        {
            foreach (var memberInfo in GetMemberInfosInternal(parameters, visitedMembers, newExpression.Arguments))
                yield return memberInfo;
        }

        /// <summary>
        /// Covers every unary node, such as casts, negation, Not, ArrayLength or Quote, by walking
        /// its single operand.
        /// </summary>
        private static IEnumerable<(MemberInfo Member, int ParameterIndex)> GetMemberInfosInternal(Dictionary<ParameterExpression, int> parameters, HashSet<MemberInfo> visitedMembers, UnaryExpression unaryExpression)
        {
            foreach (var memberInfo in GetMemberInfosInternal(parameters, visitedMembers, unaryExpression.Operand))
                yield return memberInfo;
        }

        /// <summary>
        /// The left side is walked before the right, so when a member repeats it keeps the
        /// parameter index from its left-hand occurrence.
        /// </summary>
        private static IEnumerable<(MemberInfo Member, int ParameterIndex)> GetMemberInfosInternal(Dictionary<ParameterExpression, int> parameters, HashSet<MemberInfo> visitedMembers, BinaryExpression binaryExpression)
        {
            foreach (var memberInfo in GetMemberInfosInternal(parameters, visitedMembers, binaryExpression.Left))
                yield return memberInfo;
            foreach (var memberInfo in GetMemberInfosInternal(parameters, visitedMembers, binaryExpression.Right))
                yield return memberInfo;
        }

        /// <summary>
        /// Walks the test, then the true branch, then the false branch; that order decides which
        /// occurrence of a repeated member is the one reported.
        /// </summary>
        private static IEnumerable<(MemberInfo Member, int ParameterIndex)> GetMemberInfosInternal(Dictionary<ParameterExpression, int> parameters, HashSet<MemberInfo> visitedMembers, ConditionalExpression conditionalExpression)
        {
            foreach (var memberInfo in GetMemberInfosInternal(parameters, visitedMembers, conditionalExpression.Test))
                yield return memberInfo;
            foreach (var memberInfo in GetMemberInfosInternal(parameters, visitedMembers, conditionalExpression.IfTrue))
                yield return memberInfo;
            foreach (var memberInfo in GetMemberInfosInternal(parameters, visitedMembers, conditionalExpression.IfFalse))
                yield return memberInfo;
        }

        /// <summary>
        /// Walks the arguments in order, so reported members follow their argument positions; an
        /// empty collection yields nothing.
        /// </summary>
        private static IEnumerable<(MemberInfo Member, int ParameterIndex)> GetMemberInfosInternal(Dictionary<ParameterExpression, int> parameters, HashSet<MemberInfo> visitedMembers, ReadOnlyCollection<Expression> arguments)
        {
            var numberOfArguments = arguments.Count;

            for (var argumentIndex = 0; argumentIndex < numberOfArguments; argumentIndex++)
            {
                foreach (var memberInfo in GetMemberInfosInternal(parameters, visitedMembers, arguments[argumentIndex]))
                    yield return memberInfo;
            }
        }

        #endregion

        #region ICoreExpressionHelper Members

        /// <summary>
        /// Builds an Action(target, value) that stores into the member picked by a lambda such as x
        /// =&gt; x.Name. The body may be wrapped in Convert or TypeAs, and the member's target may
        /// only be the lambda parameter, possibly behind such casts; other shapes, e.g. x =&gt;
        /// x.A.B or x =&gt; x.Method(), raise CoreFailedToAnalyzeExpressionException.
        /// </summary>
        public Action<TKey, TValue> ConvertToSetter<TKey, TValue>(Expression<Func<TKey, TValue>> expression)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");

            // Expression Refinement

            var originalBody = expression.Body;
            // Strips the casts added around the body, e.g. x => (object)x.Count for Func<T,
            // object>, so the member access underneath can be found.
            var originalBodyProcessed = RemoveConvertExpressions(originalBody);

            // Getting the memberExpression and operand

            if (originalBodyProcessed.NodeType != ExpressionType.MemberAccess)
                throw new CoreFailedToAnalyzeExpressionException("expression");

            var memberExpression = (MemberExpression)originalBodyProcessed;
            // operand keeps the member's target as written, casts included, while
            // originalBodyProcessed is walked down through those casts below and must end on a
            // parameter.
            var operand = originalBodyProcessed = memberExpression.Expression;

            // Checking if the operand is correct

            while (originalBodyProcessed.NodeType != ExpressionType.Parameter)
            {
                // Any node other than Convert or TypeAs on the way down to the parameter stops the
                // analysis with an exception.
                switch (originalBodyProcessed.NodeType)
                {
                    case ExpressionType.Convert:
                    case ExpressionType.TypeAs:
                        originalBodyProcessed = ((UnaryExpression)originalBodyProcessed).Operand;
                        break;
                    default:
                        throw new CoreFailedToAnalyzeExpressionException("expression");
                }
            }

            // The loop only exits on a Parameter node, so this cast holds; it is the very node
            // referenced inside memberExpression, which lets it serve as the lambda's first
            // parameter below.
            var parameterExpression = (ParameterExpression)originalBodyProcessed;

            // Building the setter

            if ((memberExpression.Member is PropertyInfo propertyInfo) && (parameterExpression == operand) && propertyInfo.PropertyType.IsAssignableFrom(typeof(TValue)))
                return (Action<TKey, TValue>)propertyInfo.SetMethod!.CreateDelegate(typeof(Action<TKey, TValue>));

            // Reached when the fast path above does not apply: the member is a field, the target
            // is cast, or the property type cannot take a TValue. That fast path binds the
            // property's set accessor straight to Action<TKey, TValue> without compiling anything.
            var valueParameterExpression = Expression.Parameter(typeof(TValue), "value");
            // A member access holds a property or a field, so memberType is that member's declared
            // type.
            var memberType = (memberExpression.Member as PropertyInfo)?.PropertyType
                ?? (memberExpression.Member as FieldInfo)?.FieldType;
            Expression statement;

            // When TValue fits the member the value is assigned as is; otherwise a Convert is
            // inserted, e.g. an int property with TValue object unboxes the value before storing
            // it. Expression.Convert throws if no conversion exists between the two types.
            if ((memberType == null) || memberType.IsAssignableFrom(typeof(TValue)))
                statement = Expression.Assign(memberExpression, valueParameterExpression);
            else
            {
                var convertExpression = Expression.Convert(valueParameterExpression, memberType);
                statement = Expression.Assign(memberExpression, convertExpression);
            }

            // The original parameter node is reused as the first parameter so the member access,
            // which still refers to it, binds to the target argument; a fresh ParameterExpression
            // would leave that reference unbound and Compile would fail.
            var lambdaExpression = Expression.Lambda<Action<TKey, TValue>>(statement, parameterExpression, valueParameterExpression);
            // Each call compiles a new delegate; nothing is cached here.
            return lambdaExpression.Compile();
        }

        /// <summary>
        /// Turns a method selected as x =&gt; x.Method into a lambda (instance, p1, ..., pn) =&gt;
        /// instance.Method(p1, ..., pn) of type TDelegateOut. parameterTypes gives the argument
        /// types in order and must match the method for Expression.Call to succeed, and
        /// TDelegateOut must take TInstance followed by those types for Expression.Lambda to accept
        /// it.
        /// </summary>
        public Expression<TDelegateOut> ConvertToStaticInvokeExpressionExt<TInstance, TDelegateIn, TDelegateOut>(Expression<Func<TInstance, TDelegateIn>> expression, params Type[] parameterTypes)
            where TDelegateIn : Delegate
            where TDelegateOut : Delegate
        {
            if (expression == null)
                throw new ArgumentNullException("expression");
            if (parameterTypes == null)
                throw new ArgumentNullException("parameterTypes");

            // GetMemberInfo needs exactly one member from the lambda, otherwise Single throws; the
            // cast then requires that member to be a method, which the CreateDelegate shape
            // yields.
            var method = (MethodInfo)GetMemberInfo(expression);

            var originalParameterCount = parameterTypes.Length;
            var originalParameterExpressions = new Expression[originalParameterCount];
            // One slot more than the method has parameters: index 0 is the instance and index i +
            // 1 holds the node passed as argument i, so both arrays share the same
            // ParameterExpression objects.
            var parameterExpressions = new ParameterExpression[originalParameterCount + 1];
            var instanceParameterExpression = parameterExpressions[0] = Expression.Parameter(typeof(TInstance), "instance");

            // Affects naming only: a single parameter is called "parameter", several are numbered
            // from 1, so three types give the lambda parameters instance, parameter1, parameter2
            // and parameter3. With no types the call has no arguments and the lambda takes just
            // the instance.
            if (originalParameterCount != 0)
            {
                if (originalParameterCount == 1)
                    originalParameterExpressions[0] = parameterExpressions[1] = Expression.Parameter(parameterTypes[0], "parameter");
                else
                {
                    for (var parameterIndex = 0; parameterIndex < originalParameterCount; parameterIndex++)
                        originalParameterExpressions[parameterIndex] = parameterExpressions[parameterIndex + 1] = Expression.Parameter(parameterTypes[parameterIndex], $"parameter{parameterIndex + 1:0}");
                }
            }

            // A call on the instance parameter; Expression.Call checks that TInstance fits the
            // method's declaring type and that the argument types fit its parameters, throwing
            // ArgumentException otherwise.
            var statement = Expression.Call(instanceParameterExpression, method, originalParameterExpressions);
            return Expression.Lambda<TDelegateOut>(statement, parameterExpressions);
        }

        /// <summary>
        /// Zero-argument case: x =&gt; x.Run becomes instance =&gt; instance.Run().
        /// </summary>
        public Expression<Action<TInstance>> ConvertToStaticInvokeExpression<TInstance>(Expression<Func<TInstance, Action>> expression)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");

            return ConvertToStaticInvokeExpressionExt<TInstance, Action, Action<TInstance>>(expression);
        }

        public Expression<Action<TInstance, TParameter>> ConvertToStaticInvokeExpression<TInstance, TParameter>(Expression<Func<TInstance, Action<TParameter>>> expression)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");

            // One-argument case; its only parameter is named "parameter".
            return ConvertToStaticInvokeExpressionExt<TInstance, Action<TParameter>, Action<TInstance, TParameter>>(expression, typeof(TParameter));
        }

        public Expression<Action<TInstance, TParameter1, TParameter2>> ConvertToStaticInvokeExpression<TInstance, TParameter1, TParameter2>(Expression<Func<TInstance, Action<TParameter1, TParameter2>>> expression)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");

            // From two arguments on, the lambda parameters are named parameter1, parameter2 and so
            // on, in the order of the type arguments.
            return ConvertToStaticInvokeExpressionExt<TInstance, Action<TParameter1, TParameter2>, Action<TInstance, TParameter1, TParameter2>>(expression, typeof(TParameter1), typeof(TParameter2));
        }

        public Expression<Action<TInstance, TParameter1, TParameter2, TParameter3>> ConvertToStaticInvokeExpression<TInstance, TParameter1, TParameter2, TParameter3>(Expression<Func<TInstance, Action<TParameter1, TParameter2, TParameter3>>> expression)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");

            return ConvertToStaticInvokeExpressionExt<TInstance, Action<TParameter1, TParameter2, TParameter3>, Action<TInstance, TParameter1, TParameter2, TParameter3>>(expression, typeof(TParameter1), typeof(TParameter2), typeof(TParameter3));
        }

        public Expression<Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4>> ConvertToStaticInvokeExpression<TInstance, TParameter1, TParameter2, TParameter3, TParameter4>(Expression<Func<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4>>> expression)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");

            return ConvertToStaticInvokeExpressionExt<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4>, Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4>>(expression, typeof(TParameter1), typeof(TParameter2), typeof(TParameter3), typeof(TParameter4));
        }

        public Expression<Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>> ConvertToStaticInvokeExpression<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>(Expression<Func<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>> expression)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");

            return ConvertToStaticInvokeExpressionExt<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>, Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>(expression, typeof(TParameter1), typeof(TParameter2), typeof(TParameter3), typeof(TParameter4), typeof(TParameter5));
        }

        public Expression<Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>> ConvertToStaticInvokeExpression<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>(Expression<Func<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>>> expression)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");

            return ConvertToStaticInvokeExpressionExt<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>, Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>>(expression, typeof(TParameter1), typeof(TParameter2), typeof(TParameter3), typeof(TParameter4), typeof(TParameter5), typeof(TParameter6));
        }

        public Expression<Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>> ConvertToStaticInvokeExpression<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>(Expression<Func<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>>> expression)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");

            return ConvertToStaticInvokeExpressionExt<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>, Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>>(expression, typeof(TParameter1), typeof(TParameter2), typeof(TParameter3), typeof(TParameter4), typeof(TParameter5), typeof(TParameter6), typeof(TParameter7));
        }

        public Expression<Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>> ConvertToStaticInvokeExpression<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>(Expression<Func<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>> expression)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");

            return ConvertToStaticInvokeExpressionExt<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>, Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>(expression, typeof(TParameter1), typeof(TParameter2), typeof(TParameter3), typeof(TParameter4), typeof(TParameter5), typeof(TParameter6), typeof(TParameter7), typeof(TParameter8));
        }

        public Expression<Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>> ConvertToStaticInvokeExpression<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>(Expression<Func<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>> expression)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");

            return ConvertToStaticInvokeExpressionExt<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>, Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>(expression, typeof(TParameter1), typeof(TParameter2), typeof(TParameter3), typeof(TParameter4), typeof(TParameter5), typeof(TParameter6), typeof(TParameter7), typeof(TParameter8), typeof(TParameter9));
        }

        public Expression<Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>> ConvertToStaticInvokeExpression<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>(Expression<Func<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>> expression)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");

            return ConvertToStaticInvokeExpressionExt<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>, Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>(expression, typeof(TParameter1), typeof(TParameter2), typeof(TParameter3), typeof(TParameter4), typeof(TParameter5), typeof(TParameter6), typeof(TParameter7), typeof(TParameter8), typeof(TParameter9), typeof(TParameter10));
        }

        public Expression<Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>> ConvertToStaticInvokeExpression<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>(Expression<Func<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>> expression)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");

            return ConvertToStaticInvokeExpressionExt<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>, Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>(expression, typeof(TParameter1), typeof(TParameter2), typeof(TParameter3), typeof(TParameter4), typeof(TParameter5), typeof(TParameter6), typeof(TParameter7), typeof(TParameter8), typeof(TParameter9), typeof(TParameter10), typeof(TParameter11));
        }

        public Expression<Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>> ConvertToStaticInvokeExpression<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>(Expression<Func<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>>> expression)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");

            return ConvertToStaticInvokeExpressionExt<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>, Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>>(expression, typeof(TParameter1), typeof(TParameter2), typeof(TParameter3), typeof(TParameter4), typeof(TParameter5), typeof(TParameter6), typeof(TParameter7), typeof(TParameter8), typeof(TParameter9), typeof(TParameter10), typeof(TParameter11), typeof(TParameter12));
        }

        public Expression<Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>> ConvertToStaticInvokeExpression<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>(Expression<Func<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>>> expression)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");

            return ConvertToStaticInvokeExpressionExt<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>, Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>>(expression, typeof(TParameter1), typeof(TParameter2), typeof(TParameter3), typeof(TParameter4), typeof(TParameter5), typeof(TParameter6), typeof(TParameter7), typeof(TParameter8), typeof(TParameter9), typeof(TParameter10), typeof(TParameter11), typeof(TParameter12), typeof(TParameter13));
        }

        public Expression<Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>> ConvertToStaticInvokeExpression<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>(Expression<Func<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>>> expression)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");

            return ConvertToStaticInvokeExpressionExt<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>, Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>>(expression, typeof(TParameter1), typeof(TParameter2), typeof(TParameter3), typeof(TParameter4), typeof(TParameter5), typeof(TParameter6), typeof(TParameter7), typeof(TParameter8), typeof(TParameter9), typeof(TParameter10), typeof(TParameter11), typeof(TParameter12), typeof(TParameter13), typeof(TParameter14));
        }

        public Expression<Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15>> ConvertToStaticInvokeExpression<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15>(Expression<Func<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15>>> expression)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");

            // Fifteen call arguments plus the instance give sixteen lambda parameters, the most an
            // Action delegate type takes.
            return ConvertToStaticInvokeExpressionExt<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15>, Action<TInstance, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15>>(expression, typeof(TParameter1), typeof(TParameter2), typeof(TParameter3), typeof(TParameter4), typeof(TParameter5), typeof(TParameter6), typeof(TParameter7), typeof(TParameter8), typeof(TParameter9), typeof(TParameter10), typeof(TParameter11), typeof(TParameter12), typeof(TParameter13), typeof(TParameter14), typeof(TParameter15));
        }

        /// <summary>
        /// Iterator shared by all member queries. Nothing runs until enumeration starts, so a set
        /// is rented per enumeration and returned in the finally block when the loop completes or
        /// the enumerator is disposed, for example when Single or an early exit from foreach ends
        /// it.
        /// </summary>
        private IEnumerable<(MemberInfo Member, int ParameterIndex)> GetMemberInfosInternal(LambdaExpression expression)
        {
            var visitedMembers = _memberInfoSetInstancePool.GetInstance();

            try
            {
                // Maps each lambda parameter node to its position, e.g. for (a, b) => ... a gets 0
                // and b gets 1; the walkers look nodes up here by reference.
                var parameters = expression.Parameters
                    .Select((parameter, index) => (Parameter: parameter, Index: index))
                    .ToDictionary(x => x.Parameter, x => x.Index);

                foreach (var memberInfo in GetMemberInfosInternal(parameters, visitedMembers, expression.Body))
                    yield return memberInfo;
            }
            finally
            {
                _memberInfoSetInstancePool.Recycle(visitedMembers);
            }
        }

        /// <summary>
        /// Null is checked here, eagerly, because the walker is lazy; the result drops the
        /// parameter positions, and enumerating it twice walks the tree twice.
        /// </summary>
        public IEnumerable<MemberInfo> GetMemberInfos<TInstance, TValue>(Expression<Func<TInstance, TValue>> expression)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");

            return GetMemberInfosInternal(expression).Select(x => x.Member);
        }

        /// <summary>
        /// For a lambda selecting a method group such as x =&gt; x.Run, the CreateDelegate shape
        /// makes the walker report that method.
        /// </summary>
        public IEnumerable<MemberInfo> GetMemberInfos<TInstance, TParameter>(Expression<Func<TInstance, Action<TParameter>>> expression)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");

            return GetMemberInfosInternal(expression).Select(x => x.Member);
        }

        /// <summary>
        /// Keeps the index of the parameter each member is read from, and accepts lambdas of any
        /// arity.
        /// </summary>
        public IEnumerable<(MemberInfo memberInfo, int parameterIndex)> GetMemberInfos(LambdaExpression expression)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");

            return GetMemberInfosInternal(expression);
        }

        /// <summary>
        /// Single throws InvalidOperationException when the lambda yields no member, e.g. x =&gt;
        /// x, or more than one, e.g. x =&gt; x.A + x.B; for x =&gt; x.A.B it returns A.
        /// </summary>
        public MemberInfo GetMemberInfo<TInstance, TParameter>(Expression<Func<TInstance, TParameter>> expression)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");

            return GetMemberInfosInternal(expression).Single().Member;
        }

        /// <summary>
        /// Same single-member rule as above, keeping the parameter index with the member.
        /// </summary>
        public (MemberInfo memberInfo, int parameterIndex) GetMemberInfo(LambdaExpression expression)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");

            return GetMemberInfosInternal(expression).Single();
        }

        /// <summary>
        /// Names only; two parameters of different types that both expose X give two different
        /// MemberInfo objects, so the name X appears twice.
        /// </summary>
        public IEnumerable<string> GetMemberNames<TInstance, TValue>(Expression<Func<TInstance, TValue>> expression)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");

            return GetMemberInfosInternal(expression).Select(x => x.Member.Name);
        }

        /// <summary>
        /// Single runs on the MemberInfo sequence before the name is taken, so two different
        /// members sharing a name still throw.
        /// </summary>
        public string GetMemberName<TInstance, TValue>(Expression<Func<TInstance, TValue>> expression)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");

            return GetMemberInfosInternal(expression).Single().Member.Name;
        }

        /// <summary>
        /// Serializes into a rented stream and decodes its bytes. GetBuffer exposes the stream's
        /// internal array without copying, and that array may be longer than the data, so only the
        /// first Length bytes are decoded.
        /// </summary>
        [UnconditionalSuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code", Justification = "The handling is in place for warning and error messages - can only be serialized expressions")]
        [UnconditionalSuppressMessage("AOT", "IL3050", Justification = "The handling is in place for warning and error messages - can only be serialized expressions")]
        [RequiresUnreferencedCode("Calls System.Text.Json.JsonSerializerOptions.Default")]
        public string ToString(Expression expression)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");

            // The decode reads from offset 0 up to Length, so it assumes the rented stream starts
            // out empty and positioned at its start.
            var stream = this._helperStreamInstancePool.GetInstance();
            try
            {
                ToString(expression, stream);
                return Encoding.UTF8.GetString(stream.GetBuffer(), 0, (int)stream.Length);
            }
            finally
            {
                _helperStreamInstancePool.Recycle(stream);
            }
        }

        /// <summary>
        /// Writes the same JSON to a TextWriter without a trailing line break; lines are separated
        /// by the writer's own WriteLine, so line endings follow writer.NewLine rather than those
        /// in the JSON.
        /// </summary>
        [UnconditionalSuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code", Justification = "The handling is in place for warning and error messages - can only be serialized expressions")]
        [UnconditionalSuppressMessage("AOT", "IL3050", Justification = "The handling is in place for warning and error messages - can only be serialized expressions")]
        [RequiresUnreferencedCode("Calls System.Text.Json.JsonSerializerOptions.Default")]
        public void ToString(Expression expression, TextWriter writer)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");
            if (writer == null)
                throw new ArgumentNullException("writer");

            var stream = this._helperStreamInstancePool.GetInstance();
            try
            {
                // Serializing leaves the position at the end of the data, hence the rewind below
                // before reading it back.
                ToString(expression, stream);

                // Copying just line by line, so that indentation can be adjusted, adapted to calling context
                stream.Position = 0;

                // leaveOpen keeps the pooled stream usable after the reader is disposed at the end
                // of the try block, which happens before the finally block returns the stream;
                // UTF-8 matches what Utf8JsonWriter writes.
                using var streamReader = new StreamReader(stream, Encoding.UTF8, leaveOpen: true);
                // firstLine puts the break before every line but the first: three lines give
                // Write(l1), WriteLine(), Write(l2), WriteLine(), Write(l3), and empty output
                // writes nothing.
                var firstLine = true;
                var line = streamReader.ReadLine();

                while (line != null)
                {
                    if (!firstLine)
                        writer.WriteLine();

                    firstLine = false;
                    writer.Write(line);
                    line = streamReader.ReadLine();
                }
            }
            finally
            {
                this._helperStreamInstancePool.Recycle(stream);
            }
        }

        /// <summary>
        /// Writes the JSON as UTF-8 bytes at the stream's current position, using the shared
        /// metadata whose options carry the registered expression converter.
        /// </summary>
        [UnconditionalSuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code", Justification = "The handling is in place for warning and error messages - can only be serialized expressions")]
        [UnconditionalSuppressMessage("AOT", "IL3050", Justification = "The handling is in place for warning and error messages - can only be serialized expressions")]
        [UnconditionalSuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code", Justification = "Members required for serialization of expressions - should bre trimmed")]
        [UnconditionalSuppressMessage("AOT", "IL3050:Calling members annotated with 'RequiresDynamicCodeAttribute' may break functionality when AOT compiling.", Justification = "Members and types required for serialization of expressions")]
        [RequiresUnreferencedCode("Calls System.Text.Json.JsonSerializerOptions.Default")]
        public void ToString(Expression expression, Stream stream)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");
            if (stream == null)
                throw new ArgumentNullException("stream");

            // The first call anywhere builds the shared context and later calls reuse it, so a
            // change to CreateExpressionSerializerContext affects every instance.
            var expressionSerializerContext = GetExpressionSerializerContext();

            var typeInfo = expressionSerializerContext.TypeInfo;
            var writerOptions = expressionSerializerContext.WriterOptions;

            // Disposing the writer when the method ends flushes anything it still buffers into the
            // stream, which the other ToString overloads read right after this returns; the stream
            // itself stays open.
            using var writer = new Utf8JsonWriter(stream, writerOptions);

            // The value is written through the metadata for Expression itself, whatever derived
            // node type it actually is.
            JsonSerializer.Serialize(writer, expression, typeInfo);
        }

        #endregion
    }
}

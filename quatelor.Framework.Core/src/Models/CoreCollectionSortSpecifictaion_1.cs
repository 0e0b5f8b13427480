/*
 * Turns LINQ sorting lambdas over TItem into sort steps, and reduces property selectors to names,
 * so the non-generic base only ever sees names and CoreCollectionSortDirection steps. Each public
 * overload checks its arguments, resolves the property name through the expression helper or
 * translates the sort lambda, and then calls the matching base member. Sort lambdas such as x =>
 * x.OrderBy(a => a.A).ThenBy(a => a.B) are walked from the outermost call inward, and each
 * recognised call yields a property, a direction and an optional comparer.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace quatelor.Framework.Models
{
    internal sealed class CoreCollectionSortSpecifictaion<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TItem>
        : CoreCollectionSortSpecifictaion,
        ICoreCollectionSortSpecifictaion<TItem>
    {
        /// <summary>
        /// Cached once per closed generic type. The DynamicallyAccessedMembers annotation tells the
        /// trimmer to keep TItem's public and non-public properties, which the base reaches through
        /// TypeOfItem.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)]
        private static readonly Type _typeOfItem = typeof(TItem);

        /// <summary>
        /// Turns a selector such as a =&gt; a.Name into its member name before the string-based
        /// base overloads are called.
        /// </summary>
        private readonly ICoreExpressionHelper _expressionHelper;

        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)]
        protected override Type TypeOfItem => _typeOfItem;


        internal CoreCollectionSortSpecifictaion(ICoreEventFactory eventFactory, ICoreSuspendableRelayFactory suspendableRelayFactory, ICoreExpressionHelper expressionHelper)
            : base(eventFactory, suspendableRelayFactory)
        {
            _expressionHelper = expressionHelper;
        }

        /// <summary>
        /// A negative group index is rejected before the selector is read, and the answer comes
        /// from the base overload once the selector has been reduced to a property name.
        /// </summary>
        public eCoreTriState IsSortingAscending<TValue>(int groupIndex, Expression<Func<TItem, TValue>> propertySelector, bool checkOnlyPrimaryCriterion = true)
        {
            if (groupIndex < 0)
                throw new CoreArgumentValueTooLowException(nameof(groupIndex), groupIndex, 0);

            if (propertySelector == null)
                throw new ArgumentNullException(nameof(propertySelector));

            string propertyName = _expressionHelper.GetMemberName(propertySelector);
            return base.IsSortingAscending(groupIndex, propertyName, checkOnlyPrimaryCriterion);
        }

        public eCoreTriState IsSortingAscending<TValue>(Expression<Func<TItem, TValue>> propertySelector, bool checkOnlyPrimaryCriterion = true)
        {
            if (propertySelector == null)
                throw new ArgumentNullException(nameof(propertySelector));

            string propertyName = _expressionHelper.GetMemberName(propertySelector);
            return base.IsSortingAscending(propertyName, checkOnlyPrimaryCriterion);
        }

        /// <summary>
        /// Translates one sort lambda and replaces the steps of a single group. A malformed lambda
        /// throws CoreInvalidOrderExpressionException from TranslateSortExpression before the base
        /// is touched.
        /// </summary>
        public void SetSortDirections(int groupIndex, Expression<Func<IEnumerable<TItem>, IOrderedEnumerable<TItem>>> sortExpression)
        {
            if (groupIndex < 0)
                throw new CoreArgumentValueTooLowException(nameof(groupIndex), groupIndex, 0);

            if (sortExpression == null)
                throw new ArgumentNullException(nameof(sortExpression));

            IEnumerable<CoreCollectionSortDirection> steps = TranslateSortExpression(sortExpression) ?? throw new CoreInvalidOperationException(this, nameof(SetSortDirections));
            base.SetSortDirections(groupIndex, steps);
        }

        public void SetSortDirections(params Expression<Func<IEnumerable<TItem>, IOrderedEnumerable<TItem>>>[] sortExpressions)
        {
            if (sortExpressions == null)
                throw new ArgumentNullException(nameof(sortExpressions));

            // Select is lazy, so each lambda is translated only when SetSortDirectionsInternal
            // enumerates the result. A null element becomes a null inner sequence instead of
            // throwing here, and translation errors surface during that enumeration.
            IEnumerable<IEnumerable<CoreCollectionSortDirection>> sortDirections = sortExpressions.Select(TranslateSortExpression);

            SetSortDirectionsInternal(sortDirections);
        }

        public void SetSortDirections(IEnumerable<Expression<Func<IEnumerable<TItem>, IOrderedEnumerable<TItem>>>> sortExpressions)
        {
            if (sortExpressions == null)
                throw new ArgumentNullException(nameof(sortExpressions));

            // The translation is deferred in the same way as in the params overload, and the
            // source sequence is read again each time the result is enumerated.
            IEnumerable<IEnumerable<CoreCollectionSortDirection>> sortDirections = sortExpressions.Select(TranslateSortExpression);

            SetSortDirectionsInternal(sortDirections);
        }

        /// <summary>
        /// For x =&gt; x.OrderBy(a =&gt; a.A).ThenBy(a =&gt; a.B), the walk first pushes B
        /// ascending, then moves to OrderBy, pushes A and sets firstChange, and stops at the
        /// parameter x. A Stack enumerates the last pushed item first, so the result reads A then
        /// B, the order in which the calls were applied.
        /// </summary>
        private static IEnumerable<CoreCollectionSortDirection>? TranslateSortExpression(Expression<Func<IEnumerable<TItem>, IOrderedEnumerable<TItem>>> sortExpression)
        {
            if (sortExpression == null)
                return null;

            Stack<CoreCollectionSortDirection> steps = new Stack<CoreCollectionSortDirection>();
            // Set once an OrderBy or OrderByDescending has been recorded. Calls further inward are
            // still checked but dropped, because that OrderBy re-sorts everything before it; in
            // x.OrderBy(a => a.A).OrderBy(a => a.B) only B is kept.
            bool firstChange = false;

            Expression? currentExpression = sortExpression.Body;
            while (currentExpression != null)
            {
                // A nested lambda discards every step collected so far and restarts the walk
                // inside its body.
                if (currentExpression is LambdaExpression l)
                {
                    steps.Clear();
                    firstChange = false;
                    currentExpression = l.Body;
                    continue;
                }

                if (currentExpression is MethodCallExpression callExpression)
                {
                    ReadOnlyCollection<Expression> args = callExpression.Arguments;
                    // The first two arguments are the source and the key selector; a third one is
                    // taken as the comparer.
                    if (args.Count != 2 && args.Count != 3)
                        throw CoreInvalidOrderExpressionException.ExpectingCallUsingTwoOrThreeArguments();

                    LambdaExpression? lambdaExpression = args[1] as LambdaExpression;
                    if (lambdaExpression == null)
                        throw CoreInvalidOrderExpressionException.ExpectingLambdaAsSecondArgumentOfCall();

                    // The comparer argument is compiled and run to obtain its instance. It is null
                    // when there is no third argument or when evaluation fails.
                    object? comparer = args.Count == 3 ? Evaluate(args[2]) : null;

                    // The key selector must be a direct member access. For example, a =>
                    // (object)a.Id is rejected because its body is a conversion node.
                    MemberExpression? memberExpression = lambdaExpression.Body as MemberExpression;
                    if (memberExpression == null)
                        throw CoreInvalidOrderExpressionException.ExpectingMemberExpressionAsBodyOfCall();

                    // A field access fails here, since only properties are accepted as sort keys.
                    PropertyInfo? propertyInfo = memberExpression.Member as PropertyInfo;
                    if (propertyInfo == null)
                        throw CoreInvalidOrderExpressionException.ExpectingPropertiesAsMembersOfMemberExpression();

                    string methodName = callExpression.Method.Name;

                    // Calls are matched by method name through MethodNameComparer, and the
                    // method's declaring type is not looked at.
                    if (MethodNameComparer.Equals(methodName, "ThenBy"))
                    {
                        if (!firstChange)
                        {
                            steps.Push(new CoreCollectionSortDirection(propertyInfo, ListSortDirection.Ascending, comparer));
                        }
                    }
                    else if (MethodNameComparer.Equals(methodName, "ThenByDescending"))
                    {
                        if (!firstChange)
                        {
                            steps.Push(new CoreCollectionSortDirection(propertyInfo, ListSortDirection.Descending, comparer));
                        }
                    }
                    else if (MethodNameComparer.Equals(methodName, "OrderBy"))
                    {
                        if (!firstChange)
                        {
                            steps.Push(new CoreCollectionSortDirection(propertyInfo, ListSortDirection.Ascending, comparer));
                            firstChange = true;
                        }
                    }
                    else if (MethodNameComparer.Equals(methodName, "OrderByDescending"))
                    {
                        if (!firstChange)
                        {
                            steps.Push(new CoreCollectionSortDirection(propertyInfo, ListSortDirection.Descending, comparer));
                            firstChange = true;
                        }
                    }
                    else
                    {
                        throw CoreInvalidOrderExpressionException.MethodNotSupported(methodName);
                    }

                    // Argument 0 is the source the call was applied to: either the next call
                    // inward or the lambda parameter.
                    currentExpression = args[0];
                    continue;
                }

                // Reaching the parameter means the whole chain has been consumed. Any other node,
                // such as a constant source, throws below.
                if (currentExpression is ParameterExpression)
                    break;

                throw CoreInvalidOrderExpressionException.ExpectingCallExpression(currentExpression.NodeType);
            }

            return steps;
        }

        /// <summary>
        /// Compiles the expression as a parameterless lambda and invokes it. Any exception from
        /// compiling or invoking is dropped and null is returned, which leaves the step without a
        /// comparer.
        /// </summary>
        private static object? Evaluate(Expression? expression)
        {
            if (expression == null)
                return null;

            try
            {
                return Expression.Lambda(expression).Compile().DynamicInvoke();
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Checks the group index and the selector, then passes the property name, the sort
        /// preference and the typed comparer to the grouped base overload.
        /// </summary>
        public void PushOrToggle<TValue>(int groupIndex, Expression<Func<TItem, TValue>> propertySelector, NCObject? nc = null, eCoreTriState sortAscending = eCoreTriState.UseDefault, IComparer<TValue>? comparer = null)
        {
            if (groupIndex < 0)
                throw new CoreArgumentValueTooLowException(nameof(groupIndex), groupIndex, 0);

            if (propertySelector == null)
                throw new ArgumentNullException(nameof(propertySelector));

            string propertyName = _expressionHelper.GetMemberName(propertySelector);
            base.PushOrToggle(groupIndex, propertyName, nc, sortAscending, comparer);
        }

        /// <summary>
        /// Works like the grouped overload but calls the base overload that takes no group index.
        /// </summary>
        public void PushOrToggle<TValue>(Expression<Func<TItem, TValue>> propertySelector, NCObject? nc = null, eCoreTriState sortAscending = eCoreTriState.UseDefault, IComparer<TValue>? comparer = null)
        {
            if (propertySelector == null)
                throw new ArgumentNullException(nameof(propertySelector));

            string propertyName = _expressionHelper.GetMemberName(propertySelector);
            base.PushOrToggle(propertyName, nc, sortAscending, comparer);
        }
    }
}

/*
 * Builds sort specifications for an item type, giving each new specification the three services
 * this factory received at construction. The parameterless overload returns the specification as
 * constructed. The other overload also passes a sort expression to SetSortDirections before
 * returning it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using quatelor.Framework.Attributes;
using quatelor.Framework.Interfaces;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
	/// <summary>
	/// Provides a default implementation of <see cref="ICoreCollectionSortSpecifictaionFactory"/>.
	/// </summary>
	public sealed class CoreCollectionSortSpecifictaionFactory : ICoreCollectionSortSpecifictaionFactory
	{
		/// <summary>
		/// These three services are shared by every specification this factory creates; each one is
		/// passed on as it stands.
		/// </summary>
		private readonly ICoreEventFactory _eventFactory;
		private readonly ICoreSuspendableRelayFactory _suspendableRelayFactory;
		private readonly ICoreExpressionHelper _expressionHelper;

		/// <summary>
		/// Initializes a new instance of the <see cref="CoreCollectionSortSpecifictaionFactory"/> class.
		/// </summary>
		public CoreCollectionSortSpecifictaionFactory(ICoreEventFactory eventFactory, ICoreSuspendableRelayFactory suspendableRelayFactory, ICoreExpressionHelper expressionHelper)
		{
			// All three arguments are checked before any field is set, so a null one fails here
			// rather than later, when a specification is created.
			_ = eventFactory ?? throw new ArgumentNullException(nameof(eventFactory));
			_ = suspendableRelayFactory ?? throw new ArgumentNullException(nameof(suspendableRelayFactory));
			_ = expressionHelper ?? throw new ArgumentNullException(nameof(expressionHelper));

			_eventFactory = eventFactory;
			_suspendableRelayFactory = suspendableRelayFactory;
			_expressionHelper = expressionHelper;
		}

		/// <inheritdoc />
		public ICoreCollectionSortSpecifictaion<TItem> CreateSortSpecificationOf<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TItem>()
			=> new CoreCollectionSortSpecifictaion<TItem>(_eventFactory, _suspendableRelayFactory, _expressionHelper);

		/// <inheritdoc />
		public ICoreCollectionSortSpecifictaion<TItem> CreateSortSpecificationOf<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TItem>(Expression<Func<IEnumerable<TItem>, IOrderedEnumerable<TItem>>> sortExpression)
		{
			// A null expression is rejected before any specification is built.
			_ = sortExpression ?? throw new ArgumentNullException(nameof(sortExpression));

			ICoreCollectionSortSpecifictaion<TItem> result = new CoreCollectionSortSpecifictaion<TItem>(_eventFactory, _suspendableRelayFactory, _expressionHelper);

			// The expression is applied after construction and before the caller receives the
			// specification.
			result.SetSortDirections(sortExpression);

			return result;
		}
	}
}

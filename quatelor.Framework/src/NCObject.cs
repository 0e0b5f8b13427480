/*
 * Cannot be instantiated because the private constructor throws; Null is never assigned and so
 * holds null.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework
{
	public sealed class NCObject
	{
		[ExcludeFromCodeCoverage]
		private NCObject() => throw new TypeInitializationException(GetType().FullName, null);

		public static readonly NCObject Null;
	}
}

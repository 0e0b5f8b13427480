using System;
using System.Reflection;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of an invocator of an event (i.e. an observer which intercepts each event invocation and which is responsible for performing the actual event invocation).
	/// </para>
	/// </summary>
	public interface ICoreEventInvocator : MemberTemplates.ICoreEventInvocatorInvokeMethodProperty
	{
		#region Properties

		/// <summary>
		/// The target type this invocator handles, for matching against untyped calls.
		/// </summary>
		Type TypeOfTarget
		{
			get;
		}

		Type TypeOfEventArgs
		{
			get;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Gives the reflected method that the invocator wraps.
		/// </summary>
		MethodInfo GetBaseMethod();

		#endregion
	}
}

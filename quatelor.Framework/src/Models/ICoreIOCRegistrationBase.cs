using quatelor.Framework.Enums;
using System;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of a base (i.e. not polymorphic) registration.
	/// </para>
	/// </summary>
	public interface ICoreIOCRegistrationBase
	{
		#region Properties

		/// <summary>
		/// The concrete type that is built on resolution.
		/// </summary>
		Type TypeOfInstance
		{
			get;
		}

		/// <summary>
		/// Separates several registrations of the same type.
		/// </summary>
		string InstanceName
		{
			get;
		}

		eCoreIOCMappingFilter Filter
		{
			get;
		}
		
		/// <summary>
		/// Sets how long resolved instances are reused.
		/// </summary>
		eCoreIOCLifetime Lifetime
		{
			get;
		}
		
		/// <summary>
		/// True when the registration covers an open generic type.
		/// </summary>
		bool IsGenericRegistration
		{
			get;
		}

		#endregion
	}
}

/*
 * Base for every non-generic registration: IsGenericRegistration is sealed to false, and the
 * instance name goes unchanged to CoreIOCRegistrationBase.
 */
using System;
using quatelor.Framework.Enums;

// ReSharper disable once CheckNamespace
namespace quatelor.Framework.Models
{
	internal abstract class CoreIOCRegistration : CoreIOCRegistrationBase, ICoreIOCRegistration
	{
		#region [Properties: Public]
		public sealed override Boolean IsGenericRegistration => false;
		#endregion
		
		#region [C'tor/D'tor]
		protected CoreIOCRegistration(String instanceName) : base(instanceName)
		{
			// Intentionally left empty.
		}
		#endregion
	}
}

/*
 * Base for generic registrations: IsGenericRegistration is sealed to true, so no subclass can
 * report otherwise.
 */
using quatelor.Framework.Enums;

namespace quatelor.Framework.Models;



internal abstract class CoreIOCGenericRegistration : CoreIOCRegistrationBase, ICoreIOCGenericRegistration
{
	public sealed override Boolean IsGenericRegistration => true;

	protected CoreIOCGenericRegistration(String? instanceName)
		: base(instanceName)
	{
	}
}

/*
 * Creates fluent registration initiators, with one overload for plain adapters and one for generic
 * ones.
 */
using quatelor.Framework.Fluent;

namespace quatelor.Framework.Components
{
	public interface ICoreIOCRegistrationFactory
	{
		ICoreIOCRegistrationInitiator CreateInitiator(ICoreIOCRegistrationAdapter adapter);
    ICoreIOCGenericRegistrationInitiator CreateInitiator(ICoreIOCGenericRegistrationAdapter adapter);
  }
}

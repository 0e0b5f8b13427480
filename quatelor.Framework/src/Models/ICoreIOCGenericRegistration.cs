namespace quatelor.Framework.Models
{
	/// <summary>
	/// A registration that covers an open generic type.
	/// </summary>
	public interface ICoreIOCGenericRegistration : ICoreIOCRegistrationBase
	{
	}
}

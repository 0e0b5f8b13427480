namespace quatelor.Framework.Models
{
	/// <summary>
	/// A registration bound to one concrete type.
	/// </summary>
	public interface ICoreIOCRegistration : ICoreIOCRegistrationBase
	{
	}
}

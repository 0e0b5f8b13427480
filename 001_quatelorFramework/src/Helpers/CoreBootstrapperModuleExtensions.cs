using quatelor.Framework.Components;
using quatelor.Framework.Delegates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Helpers;

/// <summary>
/// Wraps a module's methods into register and initialize steps.
/// </summary>
public static class CoreBootstrapperModuleExtensions
{
	public static ICoreIOCRegisterStep Step(this ICoreBootstrapperModule module, procBootstrapperRegister register)
		=> new CoreIOCRegisterStep(register);

	public static ICoreIOCInitializeStep Step(this ICoreBootstrapperModule module, procBootstrapperInitialize initialize)
		=> new CoreIOCInitializeStep(initialize);

	public static ICoreIOCInitializeStep Step(this ICoreBootstrapperModule module, procBootstrapperInitialize2 initialize)
		=> new CoreIOCInitializeStep(initialize);
}

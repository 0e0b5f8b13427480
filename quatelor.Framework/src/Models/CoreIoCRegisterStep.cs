/*
 * Registration step that keeps a non-null procBootstrapperRegister. It exposes that delegate as
 * the Callback used for step equality and calls it with the registry passed to Invoke.
 */
using System;
using quatelor.Framework.Components;
using quatelor.Framework.Delegates;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models;

public sealed class CoreIOCRegisterStep
    : CoreIOCConfigureStep,
      ICoreIOCRegisterStep
{
    private readonly procBootstrapperRegister _register;

    public override Delegate Callback => _register;

    public CoreIOCRegisterStep(procBootstrapperRegister register)
    {
        if (register is null)
            throw new ArgumentNullException(nameof(register));

        _register = register;
    }

    public void Invoke(ICoreIOCRegistry registry)
    {
        _register(registry);
    }
}

/*
 * Freeze returns an ICoreOwnerToken, and the generic form hides it with a token typed for
 * TInstance.
 */
using quatelor.Framework.Models;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreFreezable {
    ICoreOwnerToken Freeze();
}

public interface ICoreFreezable<out TInstance> : ICoreFreezable {
    new ICoreOwnerToken<TInstance> Freeze();
}

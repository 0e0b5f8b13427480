/*
 * Declares instance lookup by Type and by generic argument. The generic
 * ICoreGetInstanceOfMethods<TInstance> limits requests to reference types derived from TInstance.
 */
using System;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreGetInstanceMethods {
    object GetInstance( Type typeOfInstance );
}

public interface ICoreGetInstanceOfMethods {
    TInstance GetInstanceOf<TInstance>()
       where TInstance : class;
}

public interface ICoreGetInstanceOfMethods<in TInstance>
   where TInstance : class {
    TDerivedInstance GetInstanceOf<TDerivedInstance>()
       where TDerivedInstance : class, TInstance;
}

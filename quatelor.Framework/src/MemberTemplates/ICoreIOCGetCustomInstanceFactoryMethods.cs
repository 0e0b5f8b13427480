/*
 * Returns an ICoreIOCInstanceFactory for a given Type through GetCustomInstanceFactory.
 */
using System;
using quatelor.Framework.Components;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreIOCGetCustomInstanceFactoryMethods {
    ICoreIOCInstanceFactory GetCustomInstanceFactory( Type typeOfInstance );
}

/*
 * Generic form that returns an ICoreIOCInstanceFactory<TClass> for a reference type TClass.
 */
using quatelor.Framework.Components;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreIOCGetCustomInstanceFactoryOfMethods {
    ICoreIOCInstanceFactory<TClass> GetCustomInstanceFactoryOf<TClass>()
       where TClass : class;
}

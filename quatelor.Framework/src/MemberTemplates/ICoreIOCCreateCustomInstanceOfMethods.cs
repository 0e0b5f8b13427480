/*
 * Generic form of CreateCustomInstance for reference types, optionally passing CoreIOCParameter
 * values as params.
 */
using quatelor.Framework.Models;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreIOCCreateCustomInstanceOfMethods {
    TClass CreateCustomInstanceOf<TClass>()
       where TClass : class;

    TClass CreateCustomInstanceOf<TClass>( params CoreIOCParameter[] parameters )
       where TClass : class;
}

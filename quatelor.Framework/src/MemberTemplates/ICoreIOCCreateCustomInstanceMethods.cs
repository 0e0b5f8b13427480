/*
 * Creates an instance of a given class Type, either without extra input or with a params array of
 * CoreIOCParameter values.
 */
using System;
using quatelor.Framework.Models;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreIOCCreateCustomInstanceMethods {
    object CreateCustomInstance( Type typeOfClass );

    object CreateCustomInstance( Type typeOfClass
                               , params CoreIOCParameter[] parameters );
}

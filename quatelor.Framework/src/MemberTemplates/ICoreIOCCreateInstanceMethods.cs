/*
 * Creates instances by Type through six overloads built from three shapes: type alone, with an
 * instance name, and with a name plus an eCoreIOCNameResolving mode. Each shape comes with and
 * without a params array of CoreIOCParameter values.
 */
using System;
using quatelor.Framework.Enums;
using quatelor.Framework.Models;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreIOCCreateInstanceMethods {

   object CreateInstance( Type typeOfInstance );

   /// <summary>
   /// A call with only the Type still binds to the first overload, because C# prefers a normal-form
   /// match over an empty expanded params form.
   /// </summary>
   object CreateInstance( Type typeOfInstance
                        , params CoreIOCParameter[] parameters );

   object CreateInstance( Type typeOfInstance
                        , string instanceName );

   object CreateInstance( Type typeOfInstance
                        , string instanceName
                        , params CoreIOCParameter[] parameters );

   object CreateInstance( Type typeOfInstance
                        , string instanceName
                        , eCoreIOCNameResolving nameResolving );

   object CreateInstance( Type typeOfInstance
                        , string instanceName
                        , eCoreIOCNameResolving nameResolving
                        , params CoreIOCParameter[] parameters );
}

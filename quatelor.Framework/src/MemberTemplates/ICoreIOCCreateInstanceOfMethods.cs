/*
 * Generic counterpart of CreateInstance for reference types, with the same six overloads: no name,
 * a name, or a name with a resolving mode, each with or without params CoreIOCParameter values.
 */
using quatelor.Framework.Enums;
using quatelor.Framework.Models;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreIOCCreateInstanceOfMethods {

   TInstance CreateInstanceOf<TInstance>()
      where TInstance : class;

   TInstance CreateInstanceOf<TInstance>( params CoreIOCParameter[] parameters )
      where TInstance : class;

   TInstance CreateInstanceOf<TInstance>( string instanceName )
      where TInstance : class;

   TInstance CreateInstanceOf<TInstance>( string instanceName
                                        , params CoreIOCParameter[] parameters )
      where TInstance : class;

   TInstance CreateInstanceOf<TInstance>( string instanceName
                                        , eCoreIOCNameResolving nameResolving )
      where TInstance : class;

   /// <summary>
   /// Parameters follow the resolving mode and, because of params, can be listed directly or passed
   /// as one array.
   /// </summary>
   TInstance CreateInstanceOf<TInstance>( string instanceName
                                        , eCoreIOCNameResolving nameResolving
                                        , params CoreIOCParameter[] parameters )
      where TInstance : class;
}

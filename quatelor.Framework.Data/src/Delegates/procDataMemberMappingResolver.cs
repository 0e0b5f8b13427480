using System;
using System.Reflection;
using quatelor.Framework.Models;

namespace quatelor.Framework.Delegates
{
    /// <summary>
    /// Resolves the mapping information of a member.
    /// </summary>
    [System.CLSCompliant(true)]
    public delegate IDataMemberMappingInfo procDataMemberMappingResolver(Type typeOfConnection, MemberInfo member);
}

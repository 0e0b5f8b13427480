/*
 * Declares overloads that return a read-only list of ICoreIOCRegistration values for a reference
 * type given as TInstance. The overloads differ only in which of three optional inputs they take:
 * an instance name string, an eCoreIOCNameResolving mode and an eCoreIOCMappingFilter. Together
 * they cover all eight combinations of those inputs.
 */
using quatelor.Framework.Enums;
using quatelor.Framework.Models;

using System.Collections.Generic;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreIOCGetRegistrationsOfMethods {

        IReadOnlyList<ICoreIOCRegistration> GetRegistrationsOf<TInstance>() where TInstance : class;
        IReadOnlyList<ICoreIOCRegistration> GetRegistrationsOf<TInstance>(eCoreIOCMappingFilter filter) where TInstance : class;
        IReadOnlyList<ICoreIOCRegistration> GetRegistrationsOf<TInstance>(eCoreIOCNameResolving nameResolving) where TInstance : class;
        IReadOnlyList<ICoreIOCRegistration> GetRegistrationsOf<TInstance>(eCoreIOCNameResolving nameResolving, eCoreIOCMappingFilter filter) where TInstance : class;
        IReadOnlyList<ICoreIOCRegistration> GetRegistrationsOf<TInstance>(string instanceName) where TInstance : class;
        IReadOnlyList<ICoreIOCRegistration> GetRegistrationsOf<TInstance>(string instanceName, eCoreIOCMappingFilter filter) where TInstance : class;
        IReadOnlyList<ICoreIOCRegistration> GetRegistrationsOf<TInstance>(string instanceName, eCoreIOCNameResolving nameResolving) where TInstance : class;
        /// <summary>
        /// Takes all three optional inputs; each shorter overload leaves out some subset of them.
        /// </summary>
        IReadOnlyList<ICoreIOCRegistration> GetRegistrationsOf<TInstance>(string instanceName, eCoreIOCNameResolving nameResolving, eCoreIOCMappingFilter filter) where TInstance : class;
    }
}

/*
 * Describes what a container registry exposes: plain and generic registration initiators, a
 * factory lookup, checks on whether an instance can be created or obtained by type and name, a
 * lifetime lookup, and creation of an overlay registry.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Components
{
  public interface ICoreIOCRegistryAdapter : ICoreContainerVersionProperty, ICoreIOCIsScopeProperty, ICoreIOCTryGetContainerServiceMethods
  {
    ICoreIOCRegistrationInitiator RegistrationInitiator { get; }
    ICoreIOCGenericRegistrationInitiator GenericRegistrationInitiator { get; }
    /// <summary>
    /// Returns false when no factory is available, and the out value may then be null.
    /// </summary>
    bool TryGetFactory([MaybeNullWhen(false)] out ICoreIOCFactory factory);
    bool CanCreateInstance(Type typeOfInstance, string instanceName, eCoreIOCNameResolving nameResolving);
    bool CanGetInstance(Type typeOfInstance, string instanceName, eCoreIOCNameResolving nameResolving, bool fromScope);
    bool TryGetLifetime(Type typeOfInstance, string instanceName, eCoreIOCNameResolving nameResolving, out eCoreIOCLifetime lifetime);
    CoreIOCRegistry CreateOverlayRegistry();
  }
}

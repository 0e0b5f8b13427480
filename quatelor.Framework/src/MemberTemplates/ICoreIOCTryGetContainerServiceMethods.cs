/*
 * Offers a generic and a Type-based way to try to get a container service; on false the out
 * service may be null.
 */
using System;

using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreIOCTryGetContainerServiceMethods {
        bool TryGetContainerService<TService>([MaybeNullWhen(false)] out TService service) where TService : class;
        bool TryGetContainerService(Type typeOfService, [MaybeNullWhen(false)] out object service);
    }
}

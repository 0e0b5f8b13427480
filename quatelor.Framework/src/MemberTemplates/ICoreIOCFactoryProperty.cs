/*
 * Exposes an ICoreIOCFactory through a read-only Factory property.
 */
using quatelor.Framework.Components;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreIOCFactoryProperty {
   ICoreIOCFactory Factory { get; }
}

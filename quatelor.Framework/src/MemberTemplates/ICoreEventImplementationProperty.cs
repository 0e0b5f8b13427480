/*
 * Exposes which eCoreEventImplementation value an implementer reports, read-only.
 */
using quatelor.Framework.Enums;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreEventImplementationProperty {
   eCoreEventImplementation EventImplementation { get; }
}

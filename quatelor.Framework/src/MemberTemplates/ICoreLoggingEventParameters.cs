/*
 * Groups the read-only settings of a logging event: a numeric code and a name, a level, an
 * eCorePriority5 priority, a Uri link, an enabled flag, and a dictionary of string properties.
 */
using quatelor.Framework.Enums;

using System;
using System.Collections.Generic;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreLoggingEventParameters {
        int EventCode { get; }
        string EventName { get; }
        eCoreLoggingLevel Level { get; }
        eCorePriority5 Priority { get; }
        Uri EventLink { get; }
        bool IsEnabled { get; }
        IReadOnlyDictionary<string, string> Properties { get; }
    }
}

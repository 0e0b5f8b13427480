/*
 * Exposes a get-only Exception, declared non-nullable here.
 */
using System;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreLoggingEntryExceptionProperty {
        Exception Exception { get; }
    }
}

/*
 * Attaches string key/value properties. A property can be given as two strings, a tuple or a
 * KeyValuePair, as one pair plus a params array of extra pairs, or as a sequence of either kind.
 * Every overload returns ICoreLoggingLogMethods, which extends this interface, so calls can be
 * chained.
 */
using System.Collections.Generic;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreLoggingWithPropertyMethods {
        ICoreLoggingLogMethods WithProperty(string key, string value);
        ICoreLoggingLogMethods WithProperty((string, string) property);
        ICoreLoggingLogMethods WithProperty(KeyValuePair<string, string> property);
        ICoreLoggingLogMethods WithProperty((string, string) property, params (string, string)[] extraProperties);
        ICoreLoggingLogMethods WithProperty(KeyValuePair<string, string> property, params KeyValuePair<string, string>[] extraProperties);
        ICoreLoggingLogMethods WithProperty(IEnumerable<(string, string)> properties);
        ICoreLoggingLogMethods WithProperty(IEnumerable<KeyValuePair<string, string>> properties);
    }
}

/*
 * TestNotDisposed returns a nullable Exception rather than throwing one itself.
 */
using System;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreTestNotDisposedMethod {
        Exception? TestNotDisposed();
    }
}

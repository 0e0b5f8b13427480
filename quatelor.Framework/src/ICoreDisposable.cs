/*
 * Disposal contract that combines IDisposable with the disposed and disposing state members and
 * TryDispose, which returns a bool.
 */
using System;

using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework
{
  public interface ICoreDisposable : IDisposable, ICoreIsDisposedProperty, ICoreIsDisposingProperty, ICoreIsDisposedOrDisposingMethod, ICoreIsNotDisposedOrDisposingMethod, ICoreTestNotDisposedMethod
  {
    bool TryDispose();
  }
}

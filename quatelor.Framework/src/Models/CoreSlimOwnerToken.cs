/*
 * Holds a token source and the long id it issued, and forwards each dispose call to that source
 * with that id. The default value has a null source, which makes it empty, so its dispose calls do
 * nothing.
 */
using quatelor.Framework.Components;
using quatelor.Framework.MemberTemplates;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace quatelor.Framework.Models;

/// <summary>
/// Owner token without an instance: a token source and the id it gave out. The default value is
/// empty and disposes nothing.
/// </summary>
public readonly struct CoreSlimOwnerToken : ICoreOwnerToken, IEquatable<CoreSlimOwnerToken>, ICoreIsEmpty
{
   public static CoreSlimOwnerToken Empty { get; } = default;

   public bool IsEmpty => _tokenSource is null;

   private readonly ICoreOwnerTokenSource? _tokenSource;
   private readonly long _token;

   public CoreSlimOwnerToken(ICoreOwnerTokenSource tokenSource, long token)
   {
      // Rejecting null means only the default value can have a null source, which IsEmpty relies
      // on.
      _tokenSource = tokenSource ?? throw new ArgumentNullException(nameof(tokenSource));
      _token = token;
   }

   public void Deconstruct(out ICoreOwnerTokenSource? tokenSource, out long token)
   {
      tokenSource = _tokenSource;
      token = _token;
   }

   public static bool operator ==(CoreSlimOwnerToken left, CoreSlimOwnerToken right) => left.Equals(right);

   public static bool operator !=(CoreSlimOwnerToken left, CoreSlimOwnerToken right) => !left.Equals(right);

   public void Dispose() => _tokenSource?.Dispose(_token);

   /// <summary>
   /// An empty token returns a default ValueTask, which is already completed.
   /// </summary>
   public ValueTask DisposeAsync() => _tokenSource?.DisposeAsync(_token) ?? default;

   public void Dispose(NCObject? parent = null, bool suppressExceptions = true) => _tokenSource?.Dispose(_token, suppressExceptions);

   public ValueTask DisposeAsync(NCObject? parent = null, bool suppressExceptions = true) => _tokenSource?.DisposeAsync(_token, suppressExceptions) ?? default;

   void ICoreOwnerToken.SkipDisposeOnFinalize()
   { // must not be removed.
   }

   /// <summary>
   /// Sources are compared by reference, so equal ids from different sources are unequal.
   /// </summary>
   public bool Equals(CoreSlimOwnerToken other) => _tokenSource == other._tokenSource && _token == other._token;

   public override bool Equals([NotNullWhen(true)] object? obj) => obj is CoreSlimOwnerToken other && Equals(other);

   /// <summary>
   /// Empty tokens hash to 0, which is consistent with equality because every empty token is the
   /// default value.
   /// </summary>
   public override int GetHashCode() => _tokenSource is null ? 0 : CoreHashCode.New.AppendItem(_tokenSource).AppendItem(_token).GetHashCode();
}

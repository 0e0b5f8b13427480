using quatelor.Framework.Components;
using quatelor.Framework.MemberTemplates;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime;
using System.Threading.Tasks;

namespace quatelor.Framework.Models;

/// <summary>
/// A generic struct that provides a token for managing ownership of an instance
/// of type <typeparamref name="TInstance"/>. This token ensures proper disposal of
/// the instance when it is disposed explicit via <see cref="Dispose(NCObject?, bool)"/>. If the token is not disposed explicit, the instance will be
/// disposed via finalizer. Use the <see cref="SkipDisposeOnFinalize()"/> to get the instance without disposing.
/// </summary>
/// <typeparam name="TInstance">
/// The type of the instance managed by the ownership token.
/// </typeparam>
public readonly struct CoreSlimOwnerToken<TInstance> : ICoreOwnerToken<TInstance>, IEquatable<CoreSlimOwnerToken>, IEquatable<CoreSlimOwnerToken<TInstance>>, ICoreIsEmpty
{
   /// <summary>
   /// Gets an empty instance of <see cref="CoreSlimOwnerToken{TInstance}"/>.
   /// </summary>
   /// <remarks>
   /// The <see cref="Empty"/> property represents an empty token and <see cref="IsEmpty"/> returns <see langword="true"/> for this token.
   /// Disposing an empty token has no effect.
   /// </remarks>
   public static CoreSlimOwnerToken<TInstance> Empty { get; } = default;

   /// <summary>
   /// Gets a value indicates whether the token is empty. Empty tokens are instances where
   /// <see cref="Empty"/> is used as the <see cref="CoreSlimOwnerToken{TInstance}"/> value.
   /// </summary>
   public bool IsEmpty => !_isNotEmpty;

   /// <summary>
   /// Gets the instance of <typeparamref name="TInstance"/> associated with this token.
   /// </summary>
   public TInstance Instance => _tokenSource is null ? _instance : _tokenSource.GetInstance(_token);

   /// <summary>
   /// The instance managed by the ownership token when no token source is used.
   /// </summary>
   private readonly TInstance _instance;

   /// <summary>
   /// Flag indicating whether the token holds a valid instance.
   /// </summary>
   private readonly bool _isNotEmpty;

   /// <summary>
   /// The token source managing the instance's lifetime.
   /// </summary>
   private readonly ICoreOwnerTokenSource<TInstance>? _tokenSource;

   /// <summary>
   /// The token identifying the specific instance within the token source.
   /// </summary>
   private readonly long _token;

   /// <summary>
   /// Initializes a new instance of the <see cref="CoreSlimOwnerToken{TInstance}"/> struct
   /// with the specified token source and token identifier.
   /// </summary>
   /// <param name="tokenSource">
   /// The token source managing the instance.
   /// </param>
   /// <param name="token">
   /// The token identifying the specific instance.
   /// </param>
   /// <exception cref="ArgumentNullException">
   /// Thrown when <paramref name="tokenSource"/> is null.
   /// </exception>
   [TargetedPatchingOptOut("Inlining across NGen image boundaries would strengthen the dependency on the exact version.")]
   public CoreSlimOwnerToken(ICoreOwnerTokenSource<TInstance> tokenSource, long token)
   {
      // Every other member tells the two modes apart only by whether _tokenSource is null. A null
      // source here would quietly produce a token whose Instance is default and whose Dispose does
      // nothing, so it is rejected up front.
      if (tokenSource == null)
         throw new ArgumentNullException(nameof(tokenSource));
      // This flag is the only thing that separates a constructed token from
      // default(CoreSlimOwnerToken<TInstance>). The default value leaves it false, which is why
      // Empty and an uninitialised field both report IsEmpty.
      _isNotEmpty = true;
      // A non-null source selects source mode. Instance, Dispose and DisposeAsync are all
      // forwarded to it together with _token.
      _tokenSource = tokenSource;
      // The id is passed to the source on every Instance read and on disposal. Equality and
      // hashing compare it together with the source reference.
      _token = token;
      // This field is unused in source mode, because Instance asks the source through
      // GetInstance(_token) on each read.
      _instance = default;
   }

   /// <summary>
   /// Initializes a new instance of the <see cref="CoreSlimOwnerToken{TInstance}"/> struct
   /// with the specified instance.
   /// </summary>
   /// <param name="instance">
   /// The instance of <typeparamref name="TInstance"/> to be managed by this token.
   /// </param>
   /// <remarks>
   /// Use this constructor when the instance does not have a token source. That means
   /// that <see cref="Dispose()"/> has no effect.
   /// </remarks>
   [TargetedPatchingOptOut("Inlining across NGen image boundaries would strengthen the dependency on the exact version.")]
   public CoreSlimOwnerToken(TInstance instance)
   {
      // An instance-only token counts as non-empty even when instance is null, so IsEmpty is false
      // here.
      _isNotEmpty = true;
      // A null source makes Dispose and DisposeAsync do nothing, and makes Instance return
      // _instance. Nothing is released for this instance.
      _tokenSource = null;
      // The id is fixed at 0 in this mode. GetHashCode and Equals(CoreSlimOwnerToken<TInstance>)
      // ignore it whenever the source is null.
      _token = 0;
      _instance = instance;
   }

   /// <summary>
   /// Deconstructs the token into its constituent parts.
   /// </summary>
   /// <param name="token">
   /// The <see cref="CoreSlimOwnerToken{TInstance}"/>
   /// The token is empty if the token source is <see langword="null"/>.
   /// In this case the token has no effect on <see cref="Dispose()"/>.
   /// </param>
   /// <param name="instance">
   /// The <see cref="Instance"/>
   /// </param>
   [TargetedPatchingOptOut("Inlining across NGen image boundaries would strengthen the dependency on the exact version.")]
   public void Deconstruct(out CoreSlimOwnerToken token, out TInstance instance)
   {
      // Instance is read before the bare token is built. In source mode this goes through the
      // source, and the bare token keeps the same source and id, so ownership moves to it and the
      // instance comes out as a plain value.
      instance = Instance;
      // A token without a source has nothing to release, so the bare token is the default value.
      // This also covers an empty token, whose source is null too.
      token = _tokenSource is null
         ? default
         : new CoreSlimOwnerToken(_tokenSource, _token);
   }

   /// <summary>
   /// Deconstructs the token into its constituent parts.
   /// </summary>
   /// <param name="instance">
   /// The <see cref="Instance"/>
   /// </param>
   /// <returns>
   /// The new <see cref="CoreSlimOwnerToken"/>
   /// The token is empty if the token source is <see langword="null"/>.
   /// In this case the token has no effect on <see cref="Dispose()"/>.
   /// </returns>
   [TargetedPatchingOptOut("Inlining across NGen image boundaries would strengthen the dependency on the exact version.")]
   public CoreSlimOwnerToken Deconstruct(out TInstance instance)
   {
      // Same split as the two-out overload, but the bare token is returned. In source mode it
      // carries the same source and id, so disposing it affects the same instance as disposing
      // this token.
      instance = Instance;
      return _tokenSource is null ? default : new CoreSlimOwnerToken(_tokenSource, _token);
   }

   /// <summary>
   /// Tests whether two <see cref="CoreSlimOwnerToken{TInstance}"/> structs are equal by comparing
   /// their underlying <see cref="TokenSource"/> and <see cref="Token"/> fields.
   /// </summary>
   /// <param name="left">The token source and token of the first <see cref="CoreSlimOwnerToken{TInstance}"/> to compare.</param>
   /// <param name="right">The token and token source of the second <see cref="CoreSlimOwnerToken{TInstance}"/> to compare.</param>
   /// <returns>
   /// <c>true</c> if the <see cref="TokenSource"/> and <see cref="Token"/> fields are equal; otherwise, <c>false</c>.
   /// </returns>
   /// <remarks>
   /// Tow empty token are always equal. An empty token and a non-empty token are never equal.
   /// Tow non-empty tokens are equal, if their internal <see cref="TokenSource"/> and
   /// <see cref="Token"/> values are equal.
   /// </remarks>
   public static bool operator ==(CoreSlimOwnerToken<TInstance> left, CoreSlimOwnerToken<TInstance> right)
      => left.Equals(right);

   /// <summary>
   /// Tests whether two <see cref="CoreSlimOwnerToken{TInstance}"/> structs are not equal.
   /// </summary>
   /// <param name="left">The first <see cref="CoreSlimOwnerToken{TInstance}"/> to compare.</param>
   /// <param name="right">The second <see cref="CoreSlimOwnerToken{TInstance}"/> to compare.</param>
   /// <returns><c>true</c> if the structs are not equal; otherwise, <c>false</c>.</returns>
   public static bool operator !=(CoreSlimOwnerToken<TInstance> left, CoreSlimOwnerToken<TInstance> right)
      => !left.Equals(right);

   /// <summary>
   /// Tests whether two tokens are equal by comparing
   /// their underlying <see cref="TokenSource"/> and <see cref="Token"/> fields.
   /// </summary>
   /// <param name="left">The token source and token of the first token to compare.</param>
   /// <param name="right">The token and token source of the second token to compare.</param>
   /// <returns>
   /// <c>true</c> if the <see cref="TokenSource"/> and <see cref="Token"/> fields are equal; otherwise, <c>false</c>.
   /// </returns>
   /// <remarks>
   /// Tow empty token are always equal. An empty token and a non-empty token are never equal.
   /// Tow non-empty tokens are equal, if their internal <see cref="TokenSource"/> and
   /// <see cref="Token"/> values are equal.
   /// </remarks>
   public static bool operator ==(CoreSlimOwnerToken left, CoreSlimOwnerToken<TInstance> right)
      => right.Equals(left);

   /// <summary>
   /// Tests whether two tokens are not equal.
   /// </summary>
   /// <param name="left">The first <see cref="CoreSlimOwnerToken{TInstance}"/> to compare.</param>
   /// <param name="right">The second token to compare.</param>
   /// <returns><c>true</c> if the structs are not equal; otherwise, <c>false</c>.</returns>
   public static bool operator !=(CoreSlimOwnerToken left, CoreSlimOwnerToken<TInstance> right)
      => !right.Equals(left);

   /// <summary>
   /// Tests whether two tokens are equal by comparing
   /// their underlying <see cref="TokenSource"/> and <see cref="Token"/> fields.
   /// </summary>
   /// <param name="left">The token source and token of the first token to compare.</param>
   /// <param name="right">The token and token source of the second token to compare.</param>
   /// <returns>
   /// <c>true</c> if the <see cref="TokenSource"/> and <see cref="Token"/> fields are equal; otherwise, <c>false</c>.
   /// </returns>
   /// <remarks>
   /// Tow empty token are always equal. An empty token and a non-empty token are never equal.
   /// Tow non-empty tokens are equal, if their internal <see cref="TokenSource"/> and
   /// <see cref="Token"/> values are equal.
   /// </remarks>
   public static bool operator ==(CoreSlimOwnerToken<TInstance> left, CoreSlimOwnerToken right)
      => left.Equals(right);

   /// <summary>
   /// Tests whether two tokens are not equal.
   /// </summary>
   /// <param name="left">The first <see cref="CoreSlimOwnerToken{TInstance}"/> to compare.</param>
   /// <param name="right">The second token to compare.</param>
   /// <returns><c>true</c> if the structs are not equal; otherwise, <c>false</c>.</returns>
   public static bool operator !=(CoreSlimOwnerToken<TInstance> left, CoreSlimOwnerToken right)
      => !left.Equals(right);

   /// <summary>
   /// Dispose the underlying instance once a <see cref="CoreSlimOwnerToken{TInstance}"/> that was not explicitly disposed
   /// is garbage collected.
   /// If it was explicitly disposed, it has no effect.
   /// <br></br>
   /// An empty token (<see cref="IsEmpty" /> is <see langword="true"/>) has no effect
   /// On this method.
   /// </summary>
   /// <remarks>
   /// An instance must not be disposed manually. Use <see cref="SkipDisposeOnFinalize()"/> to get the instance without disposing.
   /// </remarks>
   [TargetedPatchingOptOut("Inlining across NGen image boundaries would strengthen the dependency on the exact version.")]
   public void Dispose() => _tokenSource?.Dispose(_token);

   /// <inheritdoc/>
   [TargetedPatchingOptOut("Inlining across NGen image boundaries would strengthen the dependency on the exact version.")]
   public ValueTask DisposeAsync() => _tokenSource?.DisposeAsync(_token) ?? default;

   /// <summary>
   /// Disposes the underlying instance and suppresses finalization if the token is valid.
   /// If the token is empty (<see cref="IsEmpty" /> is equal <see langword="true"/>),
   /// the call has no effect.
   /// </summary>
   /// <param name="parent">
   /// The parent of the calling <see cref="CoreSlimOwnerToken{TInstance}"/> if the <see cref="CoreSlimOwnerToken{TInstance}"/> is embedded
   /// in an <see cref="NCObject"/>
   /// </param>
   /// <param name="suppressExceptions">
   /// A flag indicating whether <see cref="ObjectDisposedException"/> will be suppressed.
   /// </param>
   [TargetedPatchingOptOut("Inlining across NGen image boundaries would strengthen the dependency on the exact version.")]
   public void Dispose(NCObject? parent = null, bool suppressExceptions = true) => _tokenSource?.Dispose(_token, suppressExceptions);

   /// <inheritdoc/>
   [TargetedPatchingOptOut("Inlining across NGen image boundaries would strengthen the dependency on the exact version.")]
   public ValueTask DisposeAsync(NCObject? parent = null, bool suppressExceptions = true) => _tokenSource?.DisposeAsync(_token, suppressExceptions) ?? default;

   /// <inheritdoc/>
   [TargetedPatchingOptOut("Inlining across NGen image boundaries would strengthen the dependency on the exact version.")]
   void ICoreOwnerToken.SkipDisposeOnFinalize()
   { // must not be removed.
   }

   /// <inheritdoc/>
   [TargetedPatchingOptOut("Inlining across NGen image boundaries would strengthen the dependency on the exact version.")]
   TInstance ICoreOwnerToken<TInstance>.SkipDisposeOnFinalize() => Instance;

   /// <summary>
   /// Determines whether the specified <see cref="CoreSlimOwnerToken{TInstance}"/> is equal to the current instance.
   /// </summary>
   /// <param name="other">The other <see cref="CoreSlimOwnerToken{TInstance}"/> to compare with the current instance.</param>
   /// <returns>
   /// <c>true</c> if the specified <see cref="CoreSlimOwnerToken{TInstance}"/> is equal to the current instance; otherwise, <c>false</c>.
   /// </returns>
   /// <remarks>
   /// An empty token (<see cref="IsEmpty" /> is <see langword="true"/>) is
   /// only equal to another empty token. A non empty token is only equal to another token
   /// if their underlying fields (<see cref="_tokenSource" /> and <see cref="_token" />)
   /// are equal, or if their token sources are <see langword="null"/> and their <see cref="Instance" />
   /// values are the same reference.
   /// </remarks>
   public bool Equals(CoreSlimOwnerToken<TInstance> other) => IsEmpty
           ? other.IsEmpty
           : _tokenSource is null
              ? other._tokenSource is null && ReferenceEquals(Instance, other.Instance)
              : _tokenSource == other._tokenSource && _token == other._token;

   /// <summary>
   /// Determines whether the specified <see cref="CoreSlimOwnerToken"/> is equal to the current instance.
   /// </summary>
   /// <param name="other">The other <see cref="CoreSlimOwnerToken"/> to compare with the current instance.</param>
   /// <returns>
   /// <c>true</c> if the specified <see cref="CoreSlimOwnerToken{TInstance}"/> is equal to the current instance; otherwise, <c>false</c>.
   /// </returns>
   /// <remarks>
   /// An empty token (<see cref="IsEmpty" /> is <see langword="true"/>) is
   /// only equal to another empty token. A non empty token is only equal to another token
   /// if their underlying fields (<see cref="_tokenSource" /> and <see cref="_token" />)
   /// are equal.
   /// </remarks>
   public bool Equals(CoreSlimOwnerToken other)
   {
      // The empty case is checked first, so an empty token matches only an empty bare token. A
      // default token has a null source and an id of 0, and without this check the field
      // comparison would run on those.
      if (IsEmpty)
         return other.IsEmpty;
      // The bare token is split into its source and id so they can be compared field by field with
      // this token.
      var (ts, t) = other;
      // Interface-typed == here compares references. Two tokens match only if they come from the
      // same source object and carry the same id.
      return _tokenSource == ts && _token == t;
   }

   /// <summary>
   /// Determines whether the specified object is equal to the current instance.
   /// </summary>
   /// <param name="obj">The object to compare with the current instance.</param>
   /// <returns>
   /// <c>true</c> if the specified object is equal to the current instance; otherwise, <c>false</c>.
   /// </returns>
   /// <remarks>
   /// An empty token (<see cref="IsEmpty" /> is <see langword="true"/>) is
   /// only equal to another empty token. A non empty token is only equal to another token
   /// if their underlying fields (<see cref="_tokenSource" /> and <see cref="_token" />)
   /// are equal.
   /// </remarks>
   public override bool Equals([NotNullWhen(true)] object? obj) => obj is CoreSlimOwnerToken<TInstance> ost
           ? Equals(ost)
           : obj is CoreSlimOwnerToken ost1 && Equals(ost1);

   /// <summary>
   /// Returns the hash code for this instance.
   /// </summary>
   /// <returns>
   /// A 32-bit signed integer that is the hash code for this instance.
   /// </returns>
   /// <remarks>
   /// If the underlying token is not empty and the underlying token source is not <see langword="null"/>,
   /// the hash code is composed of the hash codes of those value. Otherwise,
   /// the hash code of <see cref="Instance"/> is used.
   /// </remarks>
   public override int GetHashCode()
   {
      // The result of each AppendItem is assigned back to builder, and the final builder produces
      // the hash.
      var builder = CoreHashCode.New;
      // The hash follows the same split by mode as Equals. An instance-only token hashes its
      // Instance, and a source token hashes the source and the id, so the unused field of each
      // mode never affects the result. A default token also takes this branch and hashes
      // default(TInstance).
      if (_tokenSource is null)
         builder = builder.AppendItem(Instance);
      else
         builder = builder.AppendItem(_tokenSource).AppendItem(_token);
      // The hash is taken from the fully built builder, so every item appended above is included.
      return builder.GetHashCode();
   }

}

using System.Collections.Generic;

namespace quatelor.Framework.Models;

/// <summary>
/// Immutable hash code builder: each Append returns a new builder, so the result must be assigned
/// back. Null items hash as 0.
/// </summary>
public readonly struct CoreHashCode
{
   private readonly int _hashCode;

   private CoreHashCode(int hashCode)
   {
      _hashCode = hashCode;
   }

   public static CoreHashCode New => new(17);

   public CoreHashCode AppendItem<TItem>(TItem item)
      => Append(item is null ? 0 : EqualityComparer<TItem>.Default.GetHashCode(item));

   public CoreHashCode AppendItem<TItem>(TItem item, IEqualityComparer<TItem>? equalityComparer)
      => Append(item is null ? 0 : (equalityComparer ?? EqualityComparer<TItem>.Default).GetHashCode(item));

   public CoreHashCode AppendEmpty() => Append(0);

   private CoreHashCode Append(int itemHashCode) => new(unchecked(_hashCode * 31 + itemHashCode));

   public override int GetHashCode() => _hashCode;
}

/*
 * Lets a property read through a delegate be retrieved either untyped or typed. The sealed
 * subclass wraps a Func and implements both protected hooks by casting the object source to
 * TSoure, which throws InvalidCastException for an unrelated type. Because GetValue is hidden with
 * new rather than overridden, the compile-time type of the reference decides which GetValue runs.
 */
namespace quatelor.Framework.Models;

internal abstract class CorePropertyValueGetter
{
   protected abstract object? GetValue1(object source);

   internal object? GetValue(object source)
   {
      return GetValue1(source);
   }
}

internal abstract class CorePropertyValueGetter<TValue> : CorePropertyValueGetter
{
   protected abstract TValue? GetValue2(object source);

   internal new TValue? GetValue(object source)
   {
      return GetValue2(source);
   }
}

internal sealed class CorePropertyValueGetter<TSoure, TValue> : CorePropertyValueGetter<TValue>
{
   private readonly Func<TSoure, TValue?> _propertyGetter;

   internal CorePropertyValueGetter(Func<TSoure, TValue?> propertyGetter)
   {
      _propertyGetter = propertyGetter;
   }

   internal TValue? GetValue(TSoure source)
   {
      return _propertyGetter(source);
   }

   protected override object? GetValue1(object source)
   {
      return _propertyGetter((TSoure)source);
   }

   protected override TValue? GetValue2(object source)
   {
      return _propertyGetter((TSoure)source);
   }
}

/*
 * Forwards property-change notifications from one source object, and from the
 * INotifyPropertyChanged items that a collection observer finds in it, but only for property names
 * that currently have subscriptions. Setting Source moves the handler from the old object to the
 * new one and points a lazily created collection observer at the new value. That observer's add
 * and remove notices attach or detach a per-item handler. Subscribe counts subscriptions per name
 * in two dictionaries, one for the source level and one for the child level, and returns a token
 * wired to Unsubscribe, which decrements them. Both handlers check those dictionaries before
 * raising PropertyChanged with the original sender.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Fluent;
using quatelor.Framework.MemberTemplates;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using CorePropertyChangedObserverType = quatelor.Framework.Models.CorePropertyChangedObserver;

namespace quatelor.Framework.Models;

internal sealed class CorePropertyChangedObserver : ICorePropertyChangedObserver, INotifyPropertyChanged
{
   private readonly ICoreEvent<PropertyChangedEventArgs> _propertyChanged;
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] private object? _source;

   private readonly ICoreOwnerTokenFactory _tokenFactory;
   private readonly ICoreCollectionObserverFactory _collectionObserverFactory;

   /// <summary>
   /// Counts per property name. A key exists only while its count is at least 1, because Decrement
   /// removes it at 1, so ContainsKey alone means the name has a subscriber.
   /// </summary>
   private readonly Dictionary<PropertyNameKey, int> _sourceLevelSubscriptionCounterByPropertyName;
   private readonly Dictionary<PropertyNameKey, int> _childLevelSubscriptionCounterByPropertyName;

   /// <summary>
   /// Created on the first non-null Source and kept for later sources, so its CollectionChanged
   /// handler is attached only once.
   /// </summary>
   private ICoreCollectionObserver<INotifyPropertyChanged>? _sourceCollectionObserver;

   public event PropertyChangedEventHandler? PropertyChanged
   {
      // A null handler throws ArgumentNullException rather than being ignored. Whether handlers
      // are held weakly follows the useWeakEvents flag given to the constructor.
      add => _propertyChanged.NonGeneric.AddHandler(value ?? throw new ArgumentNullException(nameof(value)));
      remove => _propertyChanged.NonGeneric.RemoveHandler(value ?? throw new ArgumentNullException(nameof(value)));
   }

   public object? Source
   {
      get => _source;
      set
      {
         var oldValue = _source;
         // Reference equality on object operands, so assigning the same instance again skips the
         // resubscription.
         if (oldValue == value)
         {
            return;
         }

         _source = value;
         OnSourceChanged(oldValue, value);
      }
   }

   internal CorePropertyChangedObserver(ICoreEventFactory eventFactory,
      ICoreOwnerTokenFactory tokenFactory, ICoreCollectionObserverFactory collectionObserverFactory,
      bool useWeakEvents)
   {
      var opts = CoreEventOptions.Default.Weak(useWeakEvents);
      _propertyChanged = eventFactory.CreateEvent<PropertyChangedEventArgs>(opts);
      _tokenFactory = tokenFactory;
      _collectionObserverFactory = collectionObserverFactory;
      _sourceLevelSubscriptionCounterByPropertyName = [];
      _childLevelSubscriptionCounterByPropertyName = [];
      _sourceCollectionObserver = null;
   }

   private void OnPropertyChanged(object? sender, PropertyChangedEventArgs e)
   {
      _propertyChanged.Invoke(sender, e);
   }

   private void OnSourceChanged(object? oldValue, object? newValue)
   {
      if (oldValue != null)
      {
         if (oldValue is INotifyPropertyChanged sourceNotifyPropertyChanged)
         {
            sourceNotifyPropertyChanged.PropertyChanged -= Source_PropertyChanged;
         }

         if (_sourceCollectionObserver != null)
         {
            // Detaches the collection observer from the old value. If the new value is non-null it
            // is reassigned below; otherwise ItemsSource stays null.
            _sourceCollectionObserver.ItemsSource = null;
         }
      }

      if (newValue != null)
      {
         if (newValue is INotifyPropertyChanged sourceNotifyPropertyChanged)
         {
            sourceNotifyPropertyChanged.PropertyChanged += Source_PropertyChanged;
         }

         if (_sourceCollectionObserver == null)
         {
            _sourceCollectionObserver =
               _collectionObserverFactory.CreateCollectionObserver<INotifyPropertyChanged>();
            _sourceCollectionObserver.CollectionChanged += Source_CollectionChanged;
         }

         // Assigned for any non-null value, not only INotifyPropertyChanged ones; which items get
         // reported is up to the collection observer.
         _sourceCollectionObserver.ItemsSource = newValue;
      }
   }

   private void Source_PropertyChanged(object? sender, PropertyChangedEventArgs e)
   {
      var key = new PropertyNameKey(e.PropertyName);
      if (_sourceLevelSubscriptionCounterByPropertyName.ContainsKey(key))
      {
         // The sender is passed through unchanged, so listeners receive the source object itself.
         OnPropertyChanged(sender, e);
      }
   }

   private void Source_CollectionChanged(object? sender, CoreNotifyCollectionChangedEventArgs<INotifyPropertyChanged> e)
   {
      var removedItems = e.RemovedItems;
      var removedItemCount = removedItems.Count;
      if (removedItemCount != 0)
      {
         // Removed items are unhooked before added ones are hooked, so an item that appears in
         // both lists ends up hooked rather than unhooked.
         for (var index = 0; index < removedItemCount; index++)
         {
            removedItems[index].PropertyChanged -= Child_PropertyChanged;
         }
      }

      var addedItems = e.AddedItems;
      // The count variable is reused here to hold the number of added items.
      if ((removedItemCount = addedItems.Count) != 0)
      {
         for (var index = 0; index < removedItemCount; index++)
         {
            addedItems[index].PropertyChanged += Child_PropertyChanged;
         }
      }
   }

   private void Child_PropertyChanged(object? sender, PropertyChangedEventArgs e)
   {
      var key = new PropertyNameKey(e.PropertyName);
      if (_childLevelSubscriptionCounterByPropertyName.ContainsKey(key))
      {
         // Here the sender is the child item, not Source, so listeners can tell which element
         // changed.
         OnPropertyChanged(sender, e);
      }
   }

   /// <summary>
   /// Both levels are UseDefault here, which GetLevel turns into All, so this returns true only
   /// when the name has both a source-level and a child-level subscription.
   /// </summary>
   public bool IsSubscribed(string propertyName)
   {
      var key = new PropertyNameKey(propertyName);
      return IsSubscribed(key, eCoreTriState.UseDefault, eCoreTriState.UseDefault);
   }

   public bool IsSubscribed(string propertyName, NCObject? _1 = null, eCoreTriState sourceLevel = eCoreTriState.UseDefault,
      eCoreTriState childLevel = eCoreTriState.UseDefault)
   {
      var key = new PropertyNameKey(propertyName);
      return IsSubscribed(key, sourceLevel, childLevel);
   }

   /// <summary>
   /// Each switch returns false in three cases: an explicit True lacks that level, an explicit
   /// False has it, or GetLevel implies the level but it is missing. Example: after Subscribe(name,
   /// sourceLevel: True), only the source counter holds the key. Asking with sourceLevel True and
   /// childLevel UseDefault gives level Source, so the child switch matches nothing and the result
   /// is true. The one-argument overload also needs Child and returns false.
   /// </summary>
   private bool IsSubscribed(PropertyNameKey key, eCoreTriState sourceLevel, eCoreTriState childLevel)
   {
      var level = GetLevel(sourceLevel, childLevel);
      var subscribedLevel = eLevel.None;
      if (_sourceLevelSubscriptionCounterByPropertyName.ContainsKey(key))
      {
         subscribedLevel |= eLevel.Source;
      }

      if (_childLevelSubscriptionCounterByPropertyName.ContainsKey(key))
      {
         subscribedLevel |= eLevel.Child;
      }

      switch (sourceLevel)
      {
         case eCoreTriState.True when (subscribedLevel & eLevel.Source) != eLevel.Source:
         case eCoreTriState.False when (subscribedLevel & eLevel.Source) == eLevel.Source:
         case (eCoreTriState.UseDefault or eCoreTriState.True)
            when (level & eLevel.Source) == eLevel.Source
                 && (subscribedLevel & eLevel.Source) != eLevel.Source:
            return false;
      }

      switch (childLevel)
      {
         case eCoreTriState.True when (subscribedLevel & eLevel.Child) != eLevel.Child:
         case eCoreTriState.False when (subscribedLevel & eLevel.Child) == eLevel.Child:
         case (eCoreTriState.UseDefault or eCoreTriState.True)
            when (level & eLevel.Child) == eLevel.Child
                 && (subscribedLevel & eLevel.Child) != eLevel.Child:
            return false;
      }

      return true;
   }

   public ICoreOwnerToken Subscribe(string propertyName)
   {
      return Subscribe(propertyName, eLevel.All);
   }

   public ICoreOwnerToken Subscribe(string propertyName, NCObject? _1 = null,
      eCoreTriState sourceLevel = eCoreTriState.UseDefault, eCoreTriState childLevel = eCoreTriState.UseDefault)
   {
      return Subscribe(propertyName, GetLevel(sourceLevel, childLevel));
   }

   /// <summary>
   /// Each call adds one count per selected level. With level None neither dictionary changes, but
   /// a token is still created.
   /// </summary>
   private ICoreOwnerToken Subscribe(string propertyName, CorePropertyChangedObserverType.eLevel level)
   {
      var key = new PropertyNameKey(propertyName);
      if ((level & eLevel.Source) == eLevel.Source)
      {
         Increment(_sourceLevelSubscriptionCounterByPropertyName, key);
      }

      if ((level & eLevel.Child) == eLevel.Child)
      {
         Increment(_childLevelSubscriptionCounterByPropertyName, key);
      }

      // The token carries the same level and key and is built to call Unsubscribe with them,
      // undoing exactly this call's increments.
      return _tokenFactory
         .RelayToken
         .WithKeyAndInstance(level, key)
         .Call(Unsubscribe)
         .Create();
   }

   private void Unsubscribe(CorePropertyChangedObserverType.eLevel level, PropertyNameKey key)
   {
      if ((level & eLevel.Source) == eLevel.Source)
      {
         Decrement(_sourceLevelSubscriptionCounterByPropertyName, key);
      }

      if ((level & eLevel.Child) == eLevel.Child)
      {
         Decrement(_childLevelSubscriptionCounterByPropertyName, key);
      }
   }

   /// <summary>
   /// If both arguments are UseDefault the result is All; otherwise only the levels marked True are
   /// included. Example: source True and child UseDefault give Source, while source False and child
   /// UseDefault give None.
   /// </summary>
   private static eLevel GetLevel(eCoreTriState sourceLevel, eCoreTriState childLevel)
   {
      var level = eLevel.None;

      var tmpValue = eLevel.None;
      if (sourceLevel == eCoreTriState.False)
      {
         tmpValue |= eLevel.Source;
      }
      else if (sourceLevel == eCoreTriState.True)
      {
         level |= eLevel.Source;
         tmpValue |= eLevel.Source;
      }

      if (childLevel == eCoreTriState.False)
      {
         tmpValue |= eLevel.Child;
      }
      else if (childLevel == eCoreTriState.True)
      {
         level |= eLevel.Child;
         tmpValue |= eLevel.Child;
      }

      return tmpValue != eLevel.None ? level : eLevel.All;
   }

   private static void Increment(Dictionary<PropertyNameKey, int> subscriptionCounterByPropertyName,
      PropertyNameKey key)
   {
      // A missing key starts at 1; an existing count is incremented by one.
      var subscriptionCounter = subscriptionCounterByPropertyName.TryGetValue(key, out var value) ? ++value : 1;
      subscriptionCounterByPropertyName[key] = subscriptionCounter;
   }

   private static void Decrement(Dictionary<PropertyNameKey, int> subscriptionCounterByPropertyName,
      PropertyNameKey key)
   {
      // Decrementing a name that has no count at this level throws, for example when Unsubscribe
      // runs more often for a name and level than Subscribe did.
      if (!subscriptionCounterByPropertyName.TryGetValue(key, out var subscriptionCounter))
      {
         throw new CoreInvalidOperationException(typeof(CorePropertyChangedObserver), nameof(Decrement));
      }

      // Removing the key at 1 instead of storing 0 keeps the ContainsKey checks in the handlers
      // and in IsSubscribed accurate.
      if (subscriptionCounter == 1)
      {
         subscriptionCounterByPropertyName.Remove(key);
      }
      else
      {
         subscriptionCounterByPropertyName[key] = subscriptionCounter - 1;
      }
   }

   [Flags]
   private enum eLevel
   {
      None = 0b00,
      Source = 0b01,
      Child = 0b10,
      All = Source | Child
   }

   /// <summary>
   /// Wraps a possibly null property name and compares it ordinally and case-sensitively. All null
   /// names are equal and hash to 0, so an event with a null PropertyName is forwarded only if a
   /// null name was subscribed.
   /// </summary>
   private readonly struct PropertyNameKey : IEquatable<PropertyNameKey>
   {
      private string? PropertyName { get; }

      internal PropertyNameKey(string? propertyName)
      {
         PropertyName = propertyName;
      }

      public override string ToString()
      {
         return PropertyName != null ? $"\"{PropertyName}\"" : "null";
      }

      public bool Equals(PropertyNameKey other)
      {
         return StringComparer.Ordinal.Equals(PropertyName, other.PropertyName);
      }

      public override bool Equals([NotNullWhen(true)] object? obj)
      {
         return obj is PropertyNameKey propertyNameKey && Equals(propertyNameKey);
      }

      public override int GetHashCode()
      {
         return PropertyName != null
            ? StringComparer.Ordinal.GetHashCode(PropertyName)
            : 0;
      }
   }
}

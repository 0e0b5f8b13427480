/*
 * Holds values shared by property value observers. A flags enum gives one bit per observable
 * property, so several changed properties can be combined into one mask. One
 * PropertyChangedEventArgs per property name is created once, when the class is first used, and
 * can be reused for every notification.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;
using System.ComponentModel;

namespace quatelor.Framework.Models;

internal static class CorePropertyValueObserver
{
   [Flags]
   internal enum eProperty
   {
      /// <summary>
      /// Each member is a distinct power of two, so IsBound | Value, for example, gives 0b1001.
      /// </summary>
      IsBound = 0b0001,
      Source = 0b0010,
      PropertyName = 0b0100,
      Value = 0b1000
   }

   internal static readonly PropertyChangedEventArgs IsBoundPropertyChangedEventArgs;
   internal static readonly PropertyChangedEventArgs SourcePropertyChangedEventArgs;
   internal static readonly PropertyChangedEventArgs PropertyNamePropertyChangedEventArgs;
   internal static readonly PropertyChangedEventArgs ValuePropertyChangedEventArgs;

   static CorePropertyValueObserver()
   {
      IsBoundPropertyChangedEventArgs = CorePropertyChangedEventArgsHelper.GetShared("IsBound");
      SourcePropertyChangedEventArgs = CorePropertyChangedEventArgsHelper.GetShared("Source");
      PropertyNamePropertyChangedEventArgs =
         CorePropertyChangedEventArgsHelper.GetShared("PropertyName");
      ValuePropertyChangedEventArgs = CorePropertyChangedEventArgsHelper.GetShared("Value");
   }
}

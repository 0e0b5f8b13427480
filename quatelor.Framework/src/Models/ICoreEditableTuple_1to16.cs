using System.Runtime.CompilerServices;

using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models
{
    #region Editable

    /// <summary>
    /// Defines the public contract of ICoreEditableTuple TItem.
    /// </summary>
    public interface ICoreEditableTuple<TItem> : ICoreEditableTuple, ICoreTuple<TItem?>
    {
        /// <summary>
        /// Gets the Item.
        /// </summary>
        new TItem? Item { get; set; }
    }

    /// <summary>
    /// Defines the public contract of ICoreEditableTuple TItem1, TItem2.
    /// </summary>
    public interface ICoreEditableTuple<TItem1, TItem2> : ICoreEditableTuple, ICoreTuple<TItem1?, TItem2?>
    {
        /// <summary>
        /// Stores the Item1 value.
        /// </summary>
        new TItem1? Item1 { get; set; }

        /// <summary>
        /// Stores the Item2 value.
        /// </summary>
        new TItem2? Item2 { get; set; }
    }

    /// <summary>
    /// Defines the public contract of ICoreEditableTuple TItem1, TItem2, TItem3.
    /// </summary>
    public interface ICoreEditableTuple<TItem1, TItem2, TItem3> : ICoreEditableTuple, ICoreTuple<TItem1?, TItem2?, TItem3?>
    {
        /// <summary>
        /// Stores the Item1 value.
        /// </summary>
        new TItem1? Item1 { get; set; }

        /// <summary>
        /// Stores the Item2 value.
        /// </summary>
        new TItem2? Item2 { get; set; }

        /// <summary>
        /// Stores the Item3 value.
        /// </summary>
        new TItem3? Item3 { get; set; }
    }

    /// <summary>
    /// Defines the public contract of ICoreEditableTuple TItem1, TItem2, TItem3, TItem4.
    /// </summary>
    public interface ICoreEditableTuple<TItem1, TItem2, TItem3, TItem4> : ICoreEditableTuple, ICoreTuple<TItem1?, TItem2?, TItem3?, TItem4?>
    {
        /// <summary>
        /// Stores the Item1 value.
        /// </summary>
        new TItem1? Item1 { get; set; }

        /// <summary>
        /// Stores the Item2 value.
        /// </summary>
        new TItem2? Item2 { get; set; }

        /// <summary>
        /// Stores the Item3 value.
        /// </summary>
        new TItem3? Item3 { get; set; }

        /// <summary>
        /// Stores the Item4 value.
        /// </summary>
        new TItem4? Item4 { get; set; }
    }

    /// <summary>
    /// Defines the public contract of ICoreEditableTuple TItem1, TItem2, TItem3, TItem4, TItem5.
    /// </summary>
    public interface ICoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5> : ICoreEditableTuple, ICoreTuple<TItem1?, TItem2?, TItem3?, TItem4?, TItem5?>
    {
        /// <summary>
        /// Stores the Item1 value.
        /// </summary>
        new TItem1? Item1 { get; set; }

        /// <summary>
        /// Stores the Item2 value.
        /// </summary>
        new TItem2? Item2 { get; set; }

        /// <summary>
        /// Stores the Item3 value.
        /// </summary>
        new TItem3? Item3 { get; set; }

        /// <summary>
        /// Stores the Item4 value.
        /// </summary>
        new TItem4? Item4 { get; set; }

        /// <summary>
        /// Stores the Item5 value.
        /// </summary>
        new TItem5? Item5 { get; set; }
    }

    /// <summary>
    /// Defines the public contract of ICoreEditableTuple TItem1, TItem2, TItem3, TItem4, TItem5, TItem6.
    /// </summary>
    public interface ICoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6> : ICoreEditableTuple, ICoreTuple<TItem1?, TItem2?, TItem3?, TItem4?, TItem5?, TItem6?>
    {
        /// <summary>
        /// Stores the Item1 value.
        /// </summary>
        new TItem1? Item1 { get; set; }

        /// <summary>
        /// Stores the Item2 value.
        /// </summary>
        new TItem2? Item2 { get; set; }

        /// <summary>
        /// Stores the Item3 value.
        /// </summary>
        new TItem3? Item3 { get; set; }

        /// <summary>
        /// Stores the Item4 value.
        /// </summary>
        new TItem4? Item4 { get; set; }

        /// <summary>
        /// Stores the Item5 value.
        /// </summary>
        new TItem5? Item5 { get; set; }

        /// <summary>
        /// Stores the Item6 value.
        /// </summary>
        new TItem6? Item6 { get; set; }
    }

    /// <summary>
    /// Defines the public contract of ICoreEditableTuple TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7.
    /// </summary>
    public interface ICoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7> : ICoreEditableTuple, ICoreTuple<TItem1?, TItem2?, TItem3?, TItem4?, TItem5?, TItem6?, TItem7?>
    {
        /// <summary>
        /// Stores the Item1 value.
        /// </summary>
        new TItem1? Item1 { get; set; }

        /// <summary>
        /// Stores the Item2 value.
        /// </summary>
        new TItem2? Item2 { get; set; }

        /// <summary>
        /// Stores the Item3 value.
        /// </summary>
        new TItem3? Item3 { get; set; }

        /// <summary>
        /// Stores the Item4 value.
        /// </summary>
        new TItem4? Item4 { get; set; }

        /// <summary>
        /// Stores the Item5 value.
        /// </summary>
        new TItem5? Item5 { get; set; }

        /// <summary>
        /// Stores the Item6 value.
        /// </summary>
        new TItem6? Item6 { get; set; }

        /// <summary>
        /// Stores the Item7 value.
        /// </summary>
        new TItem7? Item7 { get; set; }
    }

    /// <summary>
    /// Defines the public contract of ICoreEditableTuple TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8.
    /// </summary>
    public interface ICoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8> : ICoreEditableTuple, ICoreTuple<TItem1?, TItem2?, TItem3?, TItem4?, TItem5?, TItem6?, TItem7?, TItem8?>
    {
        /// <summary>
        /// Stores the Item1 value.
        /// </summary>
        new TItem1? Item1 { get; set; }

        /// <summary>
        /// Stores the Item2 value.
        /// </summary>
        new TItem2? Item2 { get; set; }

        /// <summary>
        /// Stores the Item3 value.
        /// </summary>
        new TItem3? Item3 { get; set; }

        /// <summary>
        /// Stores the Item4 value.
        /// </summary>
        new TItem4? Item4 { get; set; }

        /// <summary>
        /// Stores the Item5 value.
        /// </summary>
        new TItem5? Item5 { get; set; }

        /// <summary>
        /// Stores the Item6 value.
        /// </summary>
        new TItem6? Item6 { get; set; }

        /// <summary>
        /// Stores the Item7 value.
        /// </summary>
        new TItem7? Item7 { get; set; }

        /// <summary>
        /// Stores the Item8 value.
        /// </summary>
        new TItem8? Item8 { get; set; }
    }

    /// <summary>
    /// Defines the public contract of ICoreEditableTuple TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9.
    /// </summary>
    public interface ICoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9> : ICoreEditableTuple, ICoreTuple<TItem1?, TItem2?, TItem3?, TItem4?, TItem5?, TItem6?, TItem7?, TItem8?, TItem9?>
    {
        /// <summary>
        /// Stores the Item1 value.
        /// </summary>
        new TItem1? Item1 { get; set; }

        /// <summary>
        /// Stores the Item2 value.
        /// </summary>
        new TItem2? Item2 { get; set; }

        /// <summary>
        /// Stores the Item3 value.
        /// </summary>
        new TItem3? Item3 { get; set; }

        /// <summary>
        /// Stores the Item4 value.
        /// </summary>
        new TItem4? Item4 { get; set; }

        /// <summary>
        /// Stores the Item5 value.
        /// </summary>
        new TItem5? Item5 { get; set; }

        /// <summary>
        /// Stores the Item6 value.
        /// </summary>
        new TItem6? Item6 { get; set; }

        /// <summary>
        /// Stores the Item7 value.
        /// </summary>
        new TItem7? Item7 { get; set; }

        /// <summary>
        /// Stores the Item8 value.
        /// </summary>
        new TItem8? Item8 { get; set; }

        /// <summary>
        /// Stores the Item9 value.
        /// </summary>
        new TItem9? Item9 { get; set; }
    }

    /// <summary>
    /// Defines the public contract of ICoreEditableTuple TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10.
    /// </summary>
    public interface ICoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10> : ICoreEditableTuple, ICoreTuple<TItem1?, TItem2?, TItem3?, TItem4?, TItem5?, TItem6?, TItem7?, TItem8?, TItem9?, TItem10?>
    {
        /// <summary>
        /// Stores the Item1 value.
        /// </summary>
        new TItem1? Item1 { get; set; }

        /// <summary>
        /// Stores the Item2 value.
        /// </summary>
        new TItem2? Item2 { get; set; }

        /// <summary>
        /// Stores the Item3 value.
        /// </summary>
        new TItem3? Item3 { get; set; }

        /// <summary>
        /// Stores the Item4 value.
        /// </summary>
        new TItem4? Item4 { get; set; }

        /// <summary>
        /// Stores the Item5 value.
        /// </summary>
        new TItem5? Item5 { get; set; }

        /// <summary>
        /// Stores the Item6 value.
        /// </summary>
        new TItem6? Item6 { get; set; }

        /// <summary>
        /// Stores the Item7 value.
        /// </summary>
        new TItem7? Item7 { get; set; }

        /// <summary>
        /// Stores the Item8 value.
        /// </summary>
        new TItem8? Item8 { get; set; }

        /// <summary>
        /// Stores the Item9 value.
        /// </summary>
        new TItem9? Item9 { get; set; }

        /// <summary>
        /// Stores the Item10 value.
        /// </summary>
        new TItem10? Item10 { get; set; }
    }

    /// <summary>
    /// Defines the public contract of ICoreEditableTuple TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11.
    /// </summary>
    public interface ICoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11> : ICoreEditableTuple, ICoreTuple<TItem1?, TItem2?, TItem3?, TItem4?, TItem5?, TItem6?, TItem7?, TItem8?, TItem9?, TItem10?, TItem11?>
    {
        /// <summary>
        /// Stores the Item1 value.
        /// </summary>
        new TItem1? Item1 { get; set; }

        /// <summary>
        /// Stores the Item2 value.
        /// </summary>
        new TItem2? Item2 { get; set; }

        /// <summary>
        /// Stores the Item3 value.
        /// </summary>
        new TItem3? Item3 { get; set; }

        /// <summary>
        /// Stores the Item4 value.
        /// </summary>
        new TItem4? Item4 { get; set; }

        /// <summary>
        /// Stores the Item5 value.
        /// </summary>
        new TItem5? Item5 { get; set; }

        /// <summary>
        /// Stores the Item6 value.
        /// </summary>
        new TItem6? Item6 { get; set; }

        /// <summary>
        /// Stores the Item7 value.
        /// </summary>
        new TItem7? Item7 { get; set; }

        /// <summary>
        /// Stores the Item8 value.
        /// </summary>
        new TItem8? Item8 { get; set; }

        /// <summary>
        /// Stores the Item9 value.
        /// </summary>
        new TItem9? Item9 { get; set; }

        /// <summary>
        /// Stores the Item10 value.
        /// </summary>
        new TItem10? Item10 { get; set; }

        /// <summary>
        /// Stores the Item11 value.
        /// </summary>
        new TItem11? Item11 { get; set; }
    }

    /// <summary>
    /// Defines the public contract of ICoreEditableTuple TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12.
    /// </summary>
    public interface ICoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12> : ICoreEditableTuple, ICoreTuple<TItem1?, TItem2?, TItem3?, TItem4?, TItem5?, TItem6?, TItem7?, TItem8?, TItem9?, TItem10?, TItem11?, TItem12?>
    {
        /// <summary>
        /// Stores the Item1 value.
        /// </summary>
        new TItem1? Item1 { get; set; }

        /// <summary>
        /// Stores the Item2 value.
        /// </summary>
        new TItem2? Item2 { get; set; }

        /// <summary>
        /// Stores the Item3 value.
        /// </summary>
        new TItem3? Item3 { get; set; }

        /// <summary>
        /// Stores the Item4 value.
        /// </summary>
        new TItem4? Item4 { get; set; }

        /// <summary>
        /// Stores the Item5 value.
        /// </summary>
        new TItem5? Item5 { get; set; }

        /// <summary>
        /// Stores the Item6 value.
        /// </summary>
        new TItem6? Item6 { get; set; }

        /// <summary>
        /// Stores the Item7 value.
        /// </summary>
        new TItem7? Item7 { get; set; }

        /// <summary>
        /// Stores the Item8 value.
        /// </summary>
        new TItem8? Item8 { get; set; }

        /// <summary>
        /// Stores the Item9 value.
        /// </summary>
        new TItem9? Item9 { get; set; }

        /// <summary>
        /// Stores the Item10 value.
        /// </summary>
        new TItem10? Item10 { get; set; }

        /// <summary>
        /// Stores the Item11 value.
        /// </summary>
        new TItem11? Item11 { get; set; }

        /// <summary>
        /// Stores the Item12 value.
        /// </summary>
        new TItem12? Item12 { get; set; }
    }

    /// <summary>
    /// Defines the public contract of ICoreEditableTuple TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13.
    /// </summary>
    public interface ICoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13> : ICoreEditableTuple, ICoreTuple<TItem1?, TItem2?, TItem3?, TItem4?, TItem5?, TItem6?, TItem7?, TItem8?, TItem9?, TItem10?, TItem11?, TItem12?, TItem13?>
    {
        /// <summary>
        /// Stores the Item1 value.
        /// </summary>
        new TItem1? Item1 { get; set; }

        /// <summary>
        /// Stores the Item2 value.
        /// </summary>
        new TItem2? Item2 { get; set; }

        /// <summary>
        /// Stores the Item3 value.
        /// </summary>
        new TItem3? Item3 { get; set; }

        /// <summary>
        /// Stores the Item4 value.
        /// </summary>
        new TItem4? Item4 { get; set; }

        /// <summary>
        /// Stores the Item5 value.
        /// </summary>
        new TItem5? Item5 { get; set; }

        /// <summary>
        /// Stores the Item6 value.
        /// </summary>
        new TItem6? Item6 { get; set; }

        /// <summary>
        /// Stores the Item7 value.
        /// </summary>
        new TItem7? Item7 { get; set; }

        /// <summary>
        /// Stores the Item8 value.
        /// </summary>
        new TItem8? Item8 { get; set; }

        /// <summary>
        /// Stores the Item9 value.
        /// </summary>
        new TItem9? Item9 { get; set; }

        /// <summary>
        /// Stores the Item10 value.
        /// </summary>
        new TItem10? Item10 { get; set; }

        /// <summary>
        /// Stores the Item11 value.
        /// </summary>
        new TItem11? Item11 { get; set; }

        /// <summary>
        /// Stores the Item12 value.
        /// </summary>
        new TItem12? Item12 { get; set; }

        /// <summary>
        /// Stores the Item13 value.
        /// </summary>
        new TItem13? Item13 { get; set; }
    }

    /// <summary>
    /// Defines the public contract of ICoreEditableTuple TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13, TItem14.
    /// </summary>
    public interface ICoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13, TItem14> : ICoreEditableTuple, ICoreTuple<TItem1?, TItem2?, TItem3?, TItem4?, TItem5?, TItem6?, TItem7?, TItem8?, TItem9?, TItem10?, TItem11?, TItem12?, TItem13?, TItem14?>
    {
        /// <summary>
        /// Stores the Item1 value.
        /// </summary>
        new TItem1? Item1 { get; set; }

        /// <summary>
        /// Stores the Item2 value.
        /// </summary>
        new TItem2? Item2 { get; set; }

        /// <summary>
        /// Stores the Item3 value.
        /// </summary>
        new TItem3? Item3 { get; set; }

        /// <summary>
        /// Stores the Item4 value.
        /// </summary>
        new TItem4? Item4 { get; set; }

        /// <summary>
        /// Stores the Item5 value.
        /// </summary>
        new TItem5? Item5 { get; set; }

        /// <summary>
        /// Stores the Item6 value.
        /// </summary>
        new TItem6? Item6 { get; set; }

        /// <summary>
        /// Stores the Item7 value.
        /// </summary>
        new TItem7? Item7 { get; set; }

        /// <summary>
        /// Stores the Item8 value.
        /// </summary>
        new TItem8? Item8 { get; set; }

        /// <summary>
        /// Stores the Item9 value.
        /// </summary>
        new TItem9? Item9 { get; set; }

        /// <summary>
        /// Stores the Item10 value.
        /// </summary>
        new TItem10? Item10 { get; set; }

        /// <summary>
        /// Stores the Item11 value.
        /// </summary>
        new TItem11? Item11 { get; set; }

        /// <summary>
        /// Stores the Item12 value.
        /// </summary>
        new TItem12? Item12 { get; set; }

        /// <summary>
        /// Stores the Item13 value.
        /// </summary>
        new TItem13? Item13 { get; set; }

        /// <summary>
        /// Stores the Item14 value.
        /// </summary>
        new TItem14? Item14 { get; set; }
    }

    /// <summary>
    /// Defines the public contract of ICoreEditableTuple TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13, TItem14, TItem15.
    /// </summary>
    public interface ICoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13, TItem14, TItem15> : ICoreEditableTuple, ICoreTuple<TItem1?, TItem2?, TItem3?, TItem4?, TItem5?, TItem6?, TItem7?, TItem8?, TItem9?, TItem10?, TItem11?, TItem12?, TItem13?, TItem14?, TItem15?>
    {
        /// <summary>
        /// Stores the Item1 value.
        /// </summary>
        new TItem1? Item1 { get; set; }

        /// <summary>
        /// Stores the Item2 value.
        /// </summary>
        new TItem2? Item2 { get; set; }

        /// <summary>
        /// Stores the Item3 value.
        /// </summary>
        new TItem3? Item3 { get; set; }

        /// <summary>
        /// Stores the Item4 value.
        /// </summary>
        new TItem4? Item4 { get; set; }

        /// <summary>
        /// Stores the Item5 value.
        /// </summary>
        new TItem5? Item5 { get; set; }

        /// <summary>
        /// Stores the Item6 value.
        /// </summary>
        new TItem6? Item6 { get; set; }

        /// <summary>
        /// Stores the Item7 value.
        /// </summary>
        new TItem7? Item7 { get; set; }

        /// <summary>
        /// Stores the Item8 value.
        /// </summary>
        new TItem8? Item8 { get; set; }

        /// <summary>
        /// Stores the Item9 value.
        /// </summary>
        new TItem9? Item9 { get; set; }

        /// <summary>
        /// Stores the Item10 value.
        /// </summary>
        new TItem10? Item10 { get; set; }

        /// <summary>
        /// Stores the Item11 value.
        /// </summary>
        new TItem11? Item11 { get; set; }

        /// <summary>
        /// Stores the Item12 value.
        /// </summary>
        new TItem12? Item12 { get; set; }

        /// <summary>
        /// Stores the Item13 value.
        /// </summary>
        new TItem13? Item13 { get; set; }

        /// <summary>
        /// Stores the Item14 value.
        /// </summary>
        new TItem14? Item14 { get; set; }

        /// <summary>
        /// Stores the Item15 value.
        /// </summary>
        new TItem15? Item15 { get; set; }
    }

    /// <summary>
    /// Defines the public contract of ICoreEditableTuple TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13, TItem14, TItem15, TItem16.
    /// </summary>
    public interface ICoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13, TItem14, TItem15, TItem16> : ICoreEditableTuple, ICoreTuple<TItem1?, TItem2?, TItem3?, TItem4?, TItem5?, TItem6?, TItem7?, TItem8?, TItem9?, TItem10?, TItem11?, TItem12?, TItem13?, TItem14?, TItem15?, TItem16?>
    {
        /// <summary>
        /// Stores the Item1 value.
        /// </summary>
        new TItem1? Item1 { get; set; }

        /// <summary>
        /// Stores the Item2 value.
        /// </summary>
        new TItem2? Item2 { get; set; }

        /// <summary>
        /// Stores the Item3 value.
        /// </summary>
        new TItem3? Item3 { get; set; }

        /// <summary>
        /// Stores the Item4 value.
        /// </summary>
        new TItem4? Item4 { get; set; }

        /// <summary>
        /// Stores the Item5 value.
        /// </summary>
        new TItem5? Item5 { get; set; }

        /// <summary>
        /// Stores the Item6 value.
        /// </summary>
        new TItem6? Item6 { get; set; }

        /// <summary>
        /// Stores the Item7 value.
        /// </summary>
        new TItem7? Item7 { get; set; }

        /// <summary>
        /// Stores the Item8 value.
        /// </summary>
        new TItem8? Item8 { get; set; }

        /// <summary>
        /// Stores the Item9 value.
        /// </summary>
        new TItem9? Item9 { get; set; }

        /// <summary>
        /// Stores the Item10 value.
        /// </summary>
        new TItem10? Item10 { get; set; }

        /// <summary>
        /// Stores the Item11 value.
        /// </summary>
        new TItem11? Item11 { get; set; }

        /// <summary>
        /// Stores the Item12 value.
        /// </summary>
        new TItem12? Item12 { get; set; }

        /// <summary>
        /// Stores the Item13 value.
        /// </summary>
        new TItem13? Item13 { get; set; }

        /// <summary>
        /// Stores the Item14 value.
        /// </summary>
        new TItem14? Item14 { get; set; }

        /// <summary>
        /// Stores the Item15 value.
        /// </summary>
        new TItem15? Item15 { get; set; }

        /// <summary>
        /// Stores the Item16 value.
        /// </summary>
        new TItem16? Item16 { get; set; }
    }

    #endregion Editable
}

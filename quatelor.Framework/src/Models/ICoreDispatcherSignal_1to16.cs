using quatelor.Framework.Enums;
namespace quatelor.Framework.Models
{
    /// <summary>
    /// Defines the public contract of ICoreDispatcherSignal TParameter.
    /// </summary>
    public interface ICoreDispatcherSignal<in TParameter> : ICoreDispatcherSignalBase
    {
        /// <summary>
        /// Executes typed signal parameter logic.
        /// </summary>
        void Invoke(TParameter parameter);
    }

    /// <summary>
    /// Defines the public contract of ICoreDispatcherSignal TParameter1, TParameter2.
    /// </summary>
    public interface ICoreDispatcherSignal<in TParameter1, in TParameter2> : ICoreDispatcherSignalBase
    {
        /// <summary>
        /// The parameters are declared with "in", so they are contravariant. A signal typed for
        /// base parameter types can stand where one typed for derived types is expected, and the
        /// compiler checks both arguments at the call site.
        /// </summary>
        void Invoke(TParameter1 parameter1, TParameter2 parameter2);
    }

    /// <summary>
    /// Defines the public contract of ICoreDispatcherSignal TParameter1, TParameter2, TParameter3.
    /// </summary>
    public interface ICoreDispatcherSignal<in TParameter1, in TParameter2, in TParameter3> : ICoreDispatcherSignalBase
    {
        /// <summary>
        /// This is the typed counterpart of DynamicInvoke on the base contract. Arguments go in
        /// declaration order, so swapping two parameters of the same type compiles but passes the
        /// values in the wrong positions.
        /// </summary>
        void Invoke(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3);
    }

    /// <summary>
    /// Defines the public contract of ICoreDispatcherSignal TParameter1, TParameter2, TParameter3, TParameter4.
    /// </summary>
    public interface ICoreDispatcherSignal<in TParameter1, in TParameter2, in TParameter3, in TParameter4> : ICoreDispatcherSignalBase
    {
        /// <summary>
        /// Because of contravariance, one signal with object parameters can serve any four-value
        /// signal type. Only reference type arguments take part in the variance; value types like
        /// Int32 must match exactly.
        /// </summary>
        void Invoke(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3, TParameter4 parameter4);
    }

    /// <summary>
    /// Defines the public contract of ICoreDispatcherSignal TParameter1, TParameter2, TParameter3, TParameter4, TParameter5.
    /// </summary>
    public interface ICoreDispatcherSignal<in TParameter1, in TParameter2, in TParameter3, in TParameter4, in TParameter5> : ICoreDispatcherSignalBase
    {
        /// <summary>
        /// Five values are passed positionally with no names carried at runtime. Callers that need
        /// the declared types should read ParameterTypes or ParameterTypeInfos from the base
        /// contract rather than inspect the arguments.
        /// </summary>
        void Invoke(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3, TParameter4 parameter4, TParameter5 parameter5);
    }

    /// <summary>
    /// Defines the public contract of ICoreDispatcherSignal TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6.
    /// </summary>
    public interface ICoreDispatcherSignal<in TParameter1, in TParameter2, in TParameter3, in TParameter4, in TParameter5, in TParameter6> : ICoreDispatcherSignalBase
    {
        /// <summary>
        /// Six-value form. Its type parameters are contravariant like the smaller forms, so
        /// reference typed arguments may be narrower than the declared types.
        /// </summary>
        void Invoke(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3, TParameter4 parameter4, TParameter5 parameter5, TParameter6 parameter6);
    }

    /// <summary>
    /// Defines the public contract of ICoreDispatcherSignal TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7.
    /// </summary>
    public interface ICoreDispatcherSignal<in TParameter1, in TParameter2, in TParameter3, in TParameter4, in TParameter5, in TParameter6, in TParameter7> : ICoreDispatcherSignalBase
    {
        /// <summary>
        /// Seven-value form. Adding or reordering type parameters here breaks every existing
        /// implementation and call site of this arity, because generic arity is part of the type
        /// identity.
        /// </summary>
        void Invoke(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3, TParameter4 parameter4, TParameter5 parameter5, TParameter6 parameter6, TParameter7 parameter7);
    }

    /// <summary>
    /// Defines the public contract of ICoreDispatcherSignal TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8.
    /// </summary>
    public interface ICoreDispatcherSignal<in TParameter1, in TParameter2, in TParameter3, in TParameter4, in TParameter5, in TParameter6, in TParameter7, in TParameter8> : ICoreDispatcherSignalBase
    {
        /// <summary>
        /// Eight-value form. The arity is fixed by the type, unlike DynamicInvoke, which takes any
        /// array length.
        /// </summary>
        void Invoke(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3, TParameter4 parameter4, TParameter5 parameter5, TParameter6 parameter6, TParameter7 parameter7, TParameter8 parameter8);
    }

    /// <summary>
    /// Defines the public contract of ICoreDispatcherSignal TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9.
    /// </summary>
    public interface ICoreDispatcherSignal<in TParameter1, in TParameter2, in TParameter3, in TParameter4, in TParameter5, in TParameter6, in TParameter7, in TParameter8, in TParameter9> : ICoreDispatcherSignalBase
    {
        /// <summary>
        /// Nine-value form, using the same positional, contravariant rules as the smaller arities.
        /// </summary>
        void Invoke(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3, TParameter4 parameter4, TParameter5 parameter5, TParameter6 parameter6, TParameter7 parameter7, TParameter8 parameter8, TParameter9 parameter9);
    }

    /// <summary>
    /// Defines the public contract of ICoreDispatcherSignal TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10.
    /// </summary>
    public interface ICoreDispatcherSignal<in TParameter1, in TParameter2, in TParameter3, in TParameter4, in TParameter5, in TParameter6, in TParameter7, in TParameter8, in TParameter9, in TParameter10> : ICoreDispatcherSignalBase
    {
        /// <summary>
        /// Ten-value form. Every argument must be supplied; the interface declares no optional
        /// parameters.
        /// </summary>
        void Invoke(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3, TParameter4 parameter4, TParameter5 parameter5, TParameter6 parameter6, TParameter7 parameter7, TParameter8 parameter8, TParameter9 parameter9, TParameter10 parameter10);
    }

    /// <summary>
    /// Defines the public contract of ICoreDispatcherSignal TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11.
    /// </summary>
    public interface ICoreDispatcherSignal<in TParameter1, in TParameter2, in TParameter3, in TParameter4, in TParameter5, in TParameter6, in TParameter7, in TParameter8, in TParameter9, in TParameter10, in TParameter11> : ICoreDispatcherSignalBase
    {
        /// <summary>
        /// Eleven-value form. Value type arguments are copied on the call, while reference types
        /// pass the reference.
        /// </summary>
        void Invoke(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3, TParameter4 parameter4, TParameter5 parameter5, TParameter6 parameter6, TParameter7 parameter7, TParameter8 parameter8, TParameter9 parameter9, TParameter10 parameter10, TParameter11 parameter11);
    }

    /// <summary>
    /// Defines the public contract of ICoreDispatcherSignal TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12.
    /// </summary>
    public interface ICoreDispatcherSignal<in TParameter1, in TParameter2, in TParameter3, in TParameter4, in TParameter5, in TParameter6, in TParameter7, in TParameter8, in TParameter9, in TParameter10, in TParameter11, in TParameter12> : ICoreDispatcherSignalBase
    {
        /// <summary>
        /// Twelve-value form, with the same ordering rule as the other arities.
        /// </summary>
        void Invoke(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3, TParameter4 parameter4, TParameter5 parameter5, TParameter6 parameter6, TParameter7 parameter7, TParameter8 parameter8, TParameter9 parameter9, TParameter10 parameter10, TParameter11 parameter11, TParameter12 parameter12);
    }

    /// <summary>
    /// Defines the public contract of ICoreDispatcherSignal TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13.
    /// </summary>
    public interface ICoreDispatcherSignal<in TParameter1, in TParameter2, in TParameter3, in TParameter4, in TParameter5, in TParameter6, in TParameter7, in TParameter8, in TParameter9, in TParameter10, in TParameter11, in TParameter12, in TParameter13> : ICoreDispatcherSignalBase
    {
        /// <summary>
        /// Thirteen-value form. Variance applies only to reference type arguments.
        /// </summary>
        void Invoke(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3, TParameter4 parameter4, TParameter5 parameter5, TParameter6 parameter6, TParameter7 parameter7, TParameter8 parameter8, TParameter9 parameter9, TParameter10 parameter10, TParameter11 parameter11, TParameter12 parameter12, TParameter13 parameter13);
    }

    /// <summary>
    /// Defines the public contract of ICoreDispatcherSignal TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14.
    /// </summary>
    public interface ICoreDispatcherSignal<in TParameter1, in TParameter2, in TParameter3, in TParameter4, in TParameter5, in TParameter6, in TParameter7, in TParameter8, in TParameter9, in TParameter10, in TParameter11, in TParameter12, in TParameter13, in TParameter14> : ICoreDispatcherSignalBase
    {
        /// <summary>
        /// Fourteen-value form. The positional order must match the type parameter list.
        /// </summary>
        void Invoke(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3, TParameter4 parameter4, TParameter5 parameter5, TParameter6 parameter6, TParameter7 parameter7, TParameter8 parameter8, TParameter9 parameter9, TParameter10 parameter10, TParameter11 parameter11, TParameter12 parameter12, TParameter13 parameter13, TParameter14 parameter14);
    }

    /// <summary>
    /// Defines the public contract of ICoreDispatcherSignal TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15.
    /// </summary>
    public interface ICoreDispatcherSignal<in TParameter1, in TParameter2, in TParameter3, in TParameter4, in TParameter5, in TParameter6, in TParameter7, in TParameter8, in TParameter9, in TParameter10, in TParameter11, in TParameter12, in TParameter13, in TParameter14, in TParameter15> : ICoreDispatcherSignalBase
    {
        /// <summary>
        /// Fifteen-value form, one below the largest arity in the series.
        /// </summary>
        void Invoke(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3, TParameter4 parameter4, TParameter5 parameter5, TParameter6 parameter6, TParameter7 parameter7, TParameter8 parameter8, TParameter9 parameter9, TParameter10 parameter10, TParameter11 parameter11, TParameter12 parameter12, TParameter13 parameter13, TParameter14 parameter14, TParameter15 parameter15);
    }

    /// <summary>
    /// Defines the public contract of ICoreDispatcherSignal TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16.
    /// </summary>
    public interface ICoreDispatcherSignal<in TParameter1, in TParameter2, in TParameter3, in TParameter4, in TParameter5, in TParameter6, in TParameter7, in TParameter8, in TParameter9, in TParameter10, in TParameter11, in TParameter12, in TParameter13, in TParameter14, in TParameter15, in TParameter16> : ICoreDispatcherSignalBase
    {
        /// <summary>
        /// This is the widest arity in the series, sixteen typed values. A signal with more values
        /// has no typed Invoke and can only be raised through DynamicInvoke on the base contract,
        /// with an untyped object array.
        /// </summary>
        void Invoke(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3, TParameter4 parameter4, TParameter5 parameter5, TParameter6 parameter6, TParameter7 parameter7, TParameter8 parameter8, TParameter9 parameter9, TParameter10 parameter10, TParameter11 parameter11, TParameter12 parameter12, TParameter13 parameter13, TParameter14 parameter14, TParameter15 parameter15, TParameter16 parameter16);
    }
}

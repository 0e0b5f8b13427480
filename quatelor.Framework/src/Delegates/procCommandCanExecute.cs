/*
 * Command can-execute delegates, either parameterless or taking TParameter, each in a sync form
 * and an async form with a CancellationToken. The 1 forms return a bool; the 2 forms return a
 * success flag together with an object value.
 */
namespace quatelor.Framework.Delegates
{
    using System.Threading;
    using System.Threading.Tasks;

    public delegate bool procCommandCanExecute1();
    public delegate Task<bool> procCommandCanExecute1Async(CancellationToken cancellationToken);

    /// <summary>
    /// The in modifier lets a check written for a base parameter type be assigned where a derived
    /// one is expected.
    /// </summary>
    public delegate bool procCommandCanExecute1<in TParameter>(TParameter parameter);
    public delegate Task<bool> procCommandCanExecute1Async<in TParameter>(TParameter parameter, CancellationToken cancellationToken);

    public delegate (bool success, object value) procCommandCanExecute2();
    public delegate Task<(bool success, object value)> procCommandCanExecute2Async(CancellationToken cancellationToken);

    public delegate (bool success, object value) procCommandCanExecute2<in TParameter>(TParameter parameter);
    public delegate Task<(bool success, object value)> procCommandCanExecute2Async<in TParameter>(TParameter parameter,
        CancellationToken cancellationToken);
}

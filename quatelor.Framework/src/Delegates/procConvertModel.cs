/*
 * Delegates that convert a model using a parameter: untyped with a target Type, same-type, or from
 * an interface to a class.
 */
namespace quatelor.Framework.Delegates
{
    using System;

    public delegate object procConvertModel(object model, System.Type targetType, object parameter);

    public delegate TModel procConvertModel<TModel>(TModel model, object parameter);

    public delegate TModelClass procConvertModel<in TModelInterface, out TModelClass>(TModelInterface model, object parameter);
}

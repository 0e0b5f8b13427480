using quatelor.Framework.Delegates;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// Options whose model types are chosen at run time.
	/// </summary>
	public interface ICoreSerializerOptions : ICoreSerializerOptionsBase<ICoreSerializerOptions, procConvertModel>
	{
		ICoreSerializerOptions UseModel(Type typeOfModel);

		/// <summary>
		/// The serializer reads and writes the interface type and builds instances of the class type.
		/// </summary>
		ICoreSerializerOptions UseModel(Type typeOfModelInterface, Type typeOfModelClass);
	}

	public interface ICoreSerializerOptions<TModel> : ICoreSerializerOptionsBase<ICoreSerializerOptions<TModel>, procConvertModel<TModel>>
		where TModel : class
	{
	}

	public interface ICoreSerializerOptions<TModelInterface, TModelClass> : ICoreSerializerOptionsBase<ICoreSerializerOptions<TModelInterface, TModelClass>, procConvertModel<TModelInterface, TModelClass>>
		where TModelInterface : class
		where TModelClass : class, TModelInterface
	{
	}
}

using System.Reflection;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// Options that a serializer format reads when it builds a serializer.
	/// </summary>
	public interface ICoreSerializerOptionsBase
	{
		Type TypeOfModelInterface { get; }

		TypeInfo TypeInfoOfModelInterface { get; }

		Type TypeOfModelClass { get; }

		TypeInfo TypeInfoOfModelClass { get; }

		/// <summary>
		/// Format specific parameters, e.g. settings of the underlying serializer.
		/// </summary>
		object[]? Parameters { get; }

		/// <summary>
		/// Converts each deserialized model; null for none.
		/// </summary>
		Delegate? ConvertModel { get; }

		object? ConvertParameter { get; }
	}

	/// <summary>
	/// Immutable options: each Use method returns a changed copy.
	/// </summary>
	public interface ICoreSerializerOptionsBase<out TOptionsInterface, TConvertModelCallback> : ICoreSerializerOptionsBase
		where TOptionsInterface : class, ICoreSerializerOptionsBase<TOptionsInterface, TConvertModelCallback>
		where TConvertModelCallback : Delegate
	{
		new TConvertModelCallback? ConvertModel { get; }

		TOptionsInterface UseParameters(params object[] parameters);

		TOptionsInterface UseConverter(TConvertModelCallback convertModel, object? parameter = null);
	}
}

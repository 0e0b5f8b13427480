using System.Text;
using quatelor.Framework.Enums;

namespace quatelor.Framework.Models;

/// <summary>
/// How one member maps to a database field for a connection type.
/// </summary>
[CLSCompliant(true)]
public interface IDataMemberMappingInfo
{
	/// <summary>
	/// Gets the ordinal of the field, or <see langword="null"/> when none was set.
	/// </summary>
	public int? Ordinal { get; }

	/// <summary>
	/// Gets the name of the field.
	/// </summary>
	public string FieldName { get; }

	/// <summary>
	/// Gets the direction the member value is mapped in.
	/// </summary>
	public eDataMemberMappingDirection Direction { get; }

	/// <summary>
	/// Gets the SQL type of the field, or <see langword="null"/> for the default one.
	/// </summary>
	public Type? SqlType { get; }

	/// <summary>
	/// Gets the serializer format the value is stored in, or <see langword="null"/> when it is not serialized.
	/// </summary>
	public string? SerializerFormat { get; }

	/// <summary>
	/// Gets the text encoding of the value, or <see langword="null"/> for the default one.
	/// </summary>
	public Encoding? Encoding { get; }

	/// <summary>
	/// Gets the size of the field, or <see langword="null"/> when none was set.
	/// </summary>
	public int? Size { get; }

	/// <summary>
	/// Gets the precision of the field, or <see langword="null"/> when none was set.
	/// </summary>
	public byte? Precision { get; }

	/// <summary>
	/// Gets the scale of the field, or <see langword="null"/> when none was set.
	/// </summary>
	public byte? Scale { get; }
}

using System;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Attributes
{
	/// <summary>
	/// Assigns mapping behavior to contracts.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
	[CLSCompliant(true)]
	public sealed class DataMemberMappingAttribute : Attribute
	{
//instance fields

		private int _ordinal;
		/// <summary>
		/// Size, precision and scale each track whether they were set, so an explicit 0 can be told
		/// apart from the default 0.
		/// </summary>
		private int _size;
		private byte _precision;
		private byte _scale;

		//initialization

		/// <summary>
		/// Initializes the attribute without the connection type.
		/// </summary>
		public DataMemberMappingAttribute()
		{
			TypeOfConnection = null;
			SetDefaultValues();
		}

		/// <summary>
		/// Initializes the attribute using the connection type <paramref name="typeOfConnection"/>.
		/// </summary>
		public DataMemberMappingAttribute(Type typeOfConnection)
		{
			TypeOfConnection = typeOfConnection;
			SetDefaultValues();
		}

		/// <summary>
		/// Initializes the attribute properties.
		/// </summary>
		private void SetDefaultValues() {
			// -1 marks an ordinal that was not set; the setter rejects only negatives, so -1 can
			// come only from this default.
			_ordinal = -1;
			FieldName = null;
			// Default is kept as given here; the effective direction is worked out later by
			// GetEffectiveDirection.
			Direction = eDataMemberMappingDirection.Default;
			SqlType = null;
			SerializerFormat = null;
			Encoding = null;
			_size = 0;
			SizeIsSetExplicitly = false;
			_precision = 0;
			PrecisionIsSetExplicitly = false;
			_scale = 0;
			ScaleIsSetExplicitly = false;
		}

		//properties

		/// <summary>
		/// Gets the type of connection.
		/// </summary>
		public Type TypeOfConnection { get; }

		/// <summary>
		/// Gets or sets the optional ordinal position of the data (1 = first). Ranges from 1 to number of members of the model.
		/// </summary>
		public int Ordinal
		{
			get => _ordinal;
			// Negative values throw; 0 is accepted even though ordinals are described as starting
			// at 1.
			set =>
				_ordinal = value < 0 ? throw new CoreArgumentValueTooLowException(nameof(value), value, 0) : value;
		}

		/// <summary>
		/// Gets or sets the optional column name in the database / file.
		/// </summary>
		public string FieldName
		{ get; set; }

		/// <summary>
		/// Gets or sets the data member mapping direction.
		/// </summary>
		public eDataMemberMappingDirection Direction
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the database / output type of the data member (<see langword="null"/> for using value converters).
		/// </summary>
		public Type SqlType
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets an optional string format for serializing the data (e.g. date formats).
		/// </summary>
		public string SerializerFormat
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets an optional encoding for converting string data to byte[] data.
		/// </summary>
		public string Encoding
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the size of the data (0 for unlimited size).
		/// </summary>
		public int Size
		{
			get => _size;
			set {
				// A negative size throws before the explicit flag is set, so a rejected value
				// leaves the flag unchanged.
				_size = value < 0 ? throw new CoreArgumentValueTooLowException(nameof(value), value, 0) : value;
				SizeIsSetExplicitly = true;
			}
		}

		/// <summary>
		/// Indicates if <see cref="Size"/> is set explicitly.
		/// </summary>
		public bool SizeIsSetExplicitly { get; private set; }

		/// <summary>
		/// Gets or sets the precision of the data (0 for any precision).
		/// </summary>
		public byte Precision
		{
			get => _precision;
			set {
				// Any byte is accepted here; setting 0 still marks the precision as explicit.
				_precision = value;
				PrecisionIsSetExplicitly = true;
			}
		}

		/// <summary>
		/// Indicates if <see cref="Precision"/> is set explicitly.
		/// </summary>
		public bool PrecisionIsSetExplicitly { get; private set; }

		/// <summary>
		/// Gets or sets the scale of the data (0 for any scale).
		/// </summary>
		public byte Scale
		{
			get => _scale;
			set {
				// Any byte is accepted here; setting 0 still marks the scale as explicit.
				_scale = value;
				ScaleIsSetExplicitly = true;
			}
		}

		/// <summary>
		/// Indicates if <see cref="Scale"/> is set explicitly.
		/// </summary>
		public bool ScaleIsSetExplicitly { get; private set; }

	}
}

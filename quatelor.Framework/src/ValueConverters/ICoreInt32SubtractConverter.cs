/*
 * Declares an int-to-int value converter with a settable Subtrahend.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreInt32SubtractConverter : ICoreValueConverter<int, int>
	{
		int Subtrahend { get; set; }
	}
}

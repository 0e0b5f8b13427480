/*
 * Declares an int-to-int converter configured by an integer Multiplier.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreInt32MultiplyConverter : ICoreValueConverter<int, int>
    {
        int Multiplier
        {
            get;
            set;
        }
    }
}

/*
 * Declares a string-to-object converter with three bool filter settings and an object Replacement.
 * Because the output type is object, the replacement need not be a string.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreFilterNullStringConverter : ICoreValueConverter<string, object>
    {
        bool FilterIsNull
        {
            get;
            set;
        }

        bool FilterIsNullOrEmpty
        {
            get;
            set;
        }

        bool FilterIsNullOrWhiteSpace
        {
            get;
            set;
        }

        object Replacement
        {
            get;
            set;
        }
    }
}

/*
 * Declares an object-to-object converter that holds another, untyped ICoreValueConverter as its
 * Condition, with a ReplaceMatchingValues flag and an object Replacement.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreFilterConverter : ICoreValueConverter<object, object>
    {
        ICoreValueConverter Condition
        {
            get;
            set;
        }

        bool ReplaceMatchingValues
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

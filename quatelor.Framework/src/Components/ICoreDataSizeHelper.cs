/*
 * Declares conversions between a long data size and a value paired with an eCoreDataSizeUnit and
 * eCoreDataSizeFormat. GetDataSize goes one way, GetUnit goes the other and returns a named tuple,
 * and the ToString and TryParse families turn sizes into text and back under an optional
 * CultureInfo.
 */
using quatelor.Framework.Enums;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace quatelor.Framework.Components
{
    public interface ICoreDataSizeHelper
    {
        /// <summary>
        /// Overloads without a format argument leave the format to the implementation; GetUnit and
        /// the string methods split the same way.
        /// </summary>
        long GetDataSize(double value, eCoreDataSizeUnit unit);
        long GetDataSize(double value, eCoreDataSizeUnit unit, eCoreDataSizeFormat format);
        (double value, eCoreDataSizeUnit unit, eCoreDataSizeFormat format) GetUnit(long dataSize);
        (double value, eCoreDataSizeUnit unit, eCoreDataSizeFormat format) GetUnit(long dataSize, eCoreDataSizeFormat format);
        string ToString(long dataSize, CultureInfo cultureInfo = null);
        string ToString(long dataSize, eCoreDataSizeFormat format, CultureInfo cultureInfo = null);
        string ToBinaryString(long dataSize, CultureInfo cultureInfo = null);
        string ToBinaryString(long dataSize, eCoreDataSizeFormat format, CultureInfo cultureInfo = null);
        string ToSIString(long dataSize, CultureInfo cultureInfo = null);
        string ToSIString(long dataSize, eCoreDataSizeFormat format, CultureInfo cultureInfo = null);
        bool TryParse(string text, out long dataSize, CultureInfo cultureInfo = null);
        /// <summary>
        /// Silences analyzer rule IDE0060 about an unused parameter on the TryParse that reports
        /// value, unit and format separately instead of one long.
        /// </summary>
        [SuppressMessage("Style", "IDE0060:Vom Aufrufer geerbten Parameter entfernen.")]
        bool TryParse(string text, out double value, out eCoreDataSizeUnit unit, out eCoreDataSizeFormat format, CultureInfo cultureInfo = null);
    }
}

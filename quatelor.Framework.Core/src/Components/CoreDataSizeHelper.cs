using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using quatelor.Framework.Enums;

namespace quatelor.Framework.Components;

/// <summary>
///     Data size helper.
/// </summary>
public sealed class CoreDataSizeHelper : ICoreDataSizeHelper
{
    /// <summary>
    ///     Data size suffixes in short SI format.
    /// </summary>
    private static readonly string[] DataSizeSuffixSiShort;

    /// <summary>
    ///     Data size suffixes in long SI format.
    /// </summary>
    private static readonly string[] DataSizeSuffixSiLong;

    /// <summary>
    ///     Data size suffixes in short binary format.
    /// </summary>
    private static readonly string[] DataSizeSuffixBinaryShort;

    /// <summary>
    ///     Data size suffixes in long binary format.
    /// </summary>
    private static readonly string[] DataSizeSuffixBinaryLong;

    /// <summary>
    ///     Data size kinds by suffix.
    /// </summary>
    private static readonly Dictionary<string, (eCoreDataSizeUnit unit, eCoreDataSizeFormat format)> DataSizeUnitBySuffix;


    /// <summary>
    ///     Initializes the data size helper.
    /// </summary>
    static CoreDataSizeHelper()
    {
        // Allocate data size suffix.
        DataSizeSuffixSiShort = new string[9];
        // Every suffix array has nine slots, one per unit from Bytes to Yottabytes; the static
        // constructor fills each slot by the unit's enum value, so that value must stay within 0
        // to 8.
        DataSizeSuffixSiLong = new string[9];
        DataSizeSuffixBinaryShort = new string[9];
        DataSizeSuffixBinaryLong = new string[9];

        // Allocate cache.
        DataSizeUnitBySuffix = new Dictionary<string, (eCoreDataSizeUnit unit, eCoreDataSizeFormat format)>(9, StringComparer.OrdinalIgnoreCase);

        // Fill cache for each unit.
        foreach ((eCoreDataSizeUnit unit, string siShortName, string siFullName, string binaryShortName, string binaryFullname) in GetUnits())
        {
            // Register suffix for unit.
            int index = (int)unit;
            // Slot position equals the unit's enum value, which is why the formatting code can
            // index these arrays directly with (int)unit.
            DataSizeSuffixSiShort[index] = siShortName;
            DataSizeSuffixSiLong[index] = siFullName;
            DataSizeSuffixBinaryShort[index] = binaryShortName;
            DataSizeSuffixBinaryLong[index] = binaryFullname;

            // Register size kind by suffix. The plain byte unit carries no numeration.
            eCoreDataSizeFormat allFormats = eCoreDataSizeFormat.Short | eCoreDataSizeFormat.Long;
            // Plain "B" and "Byte" are the same in SI and binary, so their parsed format keeps no
            // numeration bits; Cleanup later falls back to SI for them.
            if (unit != eCoreDataSizeUnit.None)
                allFormats |= eCoreDataSizeFormat.SI | eCoreDataSizeFormat.Binary;

            // The first registration of a suffix wins. For Bytes the SI and binary names are
            // identical, so only the SI entry is stored and the binary duplicate is skipped.
            if (!DataSizeUnitBySuffix.ContainsKey(siShortName))
                DataSizeUnitBySuffix.Add(siShortName, (unit, (eCoreDataSizeFormat.SI | eCoreDataSizeFormat.Short) & allFormats));

            if (!DataSizeUnitBySuffix.ContainsKey(siFullName))
                DataSizeUnitBySuffix.Add(siFullName, (unit, (eCoreDataSizeFormat.SI | eCoreDataSizeFormat.Long) & allFormats));

            if (!DataSizeUnitBySuffix.ContainsKey(binaryShortName))
                DataSizeUnitBySuffix.Add(binaryShortName, (unit, (eCoreDataSizeFormat.Binary | eCoreDataSizeFormat.Short) & allFormats));

            if (!DataSizeUnitBySuffix.ContainsKey(binaryFullname))
                DataSizeUnitBySuffix.Add(binaryFullname, (unit, (eCoreDataSizeFormat.Binary | eCoreDataSizeFormat.Long) & allFormats));
        }
    }

    /// <summary>
    ///     Gets an enumeration of all units.
    /// </summary>
    private static IEnumerable<(eCoreDataSizeUnit unit, string siShortName, string siFullName, string binaryShortName, string binaryFullName)> GetUnits()
    {
        // Order and count must match the enum values, because each index also serves as the power
        // step: 1000^n for SI and 1024^n for binary.
        yield return (eCoreDataSizeUnit.None, "B", "Byte", "B", "Byte");
        yield return (eCoreDataSizeUnit.Kilo, "KB", "Kilobyte", "KiB", "Kibibyte");
        yield return (eCoreDataSizeUnit.Mega, "MB", "Megabyte", "MiB", "Mebibyte");
        yield return (eCoreDataSizeUnit.Giga, "GB", "Gigabyte", "GiB", "Gibibyte");
        yield return (eCoreDataSizeUnit.Tera, "TB", "Terabyte", "TiB", "Tebibyte");
        yield return (eCoreDataSizeUnit.Peta, "PB", "Petabyte", "PiB", "Pebibyte");
        yield return (eCoreDataSizeUnit.Exa, "EB", "Exabyte", "EiB", "Exbibyte");
        yield return (eCoreDataSizeUnit.Zetta, "ZB", "Zettabyte", "ZiB", "Zebibyte");
        yield return (eCoreDataSizeUnit.Yotta, "YB", "Yottabyte", "YiB", "Yobibyte");
    }

    /// <summary>
    ///     Cleanup size format.
    /// </summary>
    /// <param name="format">Size format.</param>
    private static eCoreDataSizeFormat Cleanup(eCoreDataSizeFormat format)
    {
        // Cleanup both, numeration and decimal format.
        return CleanupNumeration(format) | CleanupFormat(format);
    }

    /// <summary>
    ///     Cleanup size format numeration format.
    /// </summary>
    /// <param name="format">Size format.</param>
    private static eCoreDataSizeFormat CleanupNumeration(eCoreDataSizeFormat format)
    {
        // Remember scientific notation if spezified.
        eCoreDataSizeFormat scientific = (eCoreDataSizeFormat)((byte)format & (byte)eCoreDataSizeFormat.Scientific);

        // Extract numeration format.
        format = (eCoreDataSizeFormat)((byte)format & 0x3);

        // Check if it is a valid numeration and supply that.
        if (format is eCoreDataSizeFormat.SI or eCoreDataSizeFormat.Binary)
            return format | scientific;

        // No numeration, supply default instead.
        return eCoreDataSizeFormat.SI | scientific;
    }

    /// <summary>
    ///     Cleanup size format decimal format.
    /// </summary>
    /// <param name="format">Size format.</param>
    private static eCoreDataSizeFormat CleanupFormat(eCoreDataSizeFormat format)
    {
        // Remember scientific notation if spezified.
        eCoreDataSizeFormat scientific = (eCoreDataSizeFormat)((byte)format & (byte)eCoreDataSizeFormat.Scientific);

        // Extract decimal format.
        format = (eCoreDataSizeFormat)((byte)format & 0xC0);

        // Check if it is a valid decimal format and supply that.
        if (format is eCoreDataSizeFormat.Short or eCoreDataSizeFormat.Long)
            return format | scientific;

        // No decimal format, supply default instead.
        return eCoreDataSizeFormat.Short | scientific;
    }

    /// <summary>
    ///     Converts a unit to a string symbol.
    /// </summary>
    /// <param name="unit">Unit.</param>
    /// <param name="format">Number format.</param>
    /// <param name="cultureInfo">Culture info.</param>
    private static string UnitToString(eCoreDataSizeUnit unit, eCoreDataSizeFormat format, CultureInfo cultureInfo)
    {
        // Scientific notation is checked first, ahead of the short or long naming choice, because
        // it replaces the named prefix with a power of the base.
        if (UseScientific(format))
            return UnitToScientificString(unit, format, cultureInfo);
        
        if (UseShort(format))
            return UnitToShortString(unit, format, cultureInfo);
        
        return UnitToLongString(unit, format, cultureInfo);
    }

    /// <summary>
    ///     Converts a unit to a short string symbol.
    /// </summary>
    /// <param name="unit">Unit.</param>
    /// <param name="format">Number format.</param>
    /// <param name="cultureInfo">Culture info.</param>
    private static string UnitToShortString(eCoreDataSizeUnit unit, eCoreDataSizeFormat format, CultureInfo cultureInfo)
    {
        // Continue with scientific notation if too big for a unit.
        if (unit > eCoreDataSizeUnit.Yotta)
            return UnitToScientificString(unit, format, cultureInfo);

        // Supply size suffix with respect to format.
        if (UseBinary(format))
            return DataSizeSuffixBinaryShort[(int)unit];

        // Callers must pass a unit no higher than Yottabytes; the check above routes larger units
        // to scientific text so the index stays within the nine slots.
        return DataSizeSuffixSiShort[(int)unit];
    }

    /// <summary>
    ///     Converts a unit to a long string symbol.
    /// </summary>
    /// <param name="unit">Unit.</param>
    /// <param name="format">Number format.</param>
    /// <param name="cultureInfo">Culture info.</param>
    private static string UnitToLongString(eCoreDataSizeUnit unit, eCoreDataSizeFormat format, CultureInfo cultureInfo)
    {
        // Continue with scientific notation if too big for a unit.
        if (unit > eCoreDataSizeUnit.Yotta)
            return UnitToScientificString(unit, format, cultureInfo);

        // Supply size suffix with respect to format.
        if (UseBinary(format))
            return DataSizeSuffixBinaryLong[(int)unit];

        return DataSizeSuffixSiLong[(int)unit];
    }

    /// <summary>
    ///     Converts a unit to a scientific string symbol.
    /// </summary>
    /// <param name="unit">Unit.</param>
    /// <param name="format">Number format.</param>
    /// <param name="cultureInfo">Culture info.</param>
    private static string UnitToScientificString(eCoreDataSizeUnit unit, eCoreDataSizeFormat format, CultureInfo cultureInfo)
    {
        // Supply scientific notation with the power of the amount of steps from base size (byte).
        if (UseBinary(format))
            return "x2e" + ((int)unit * 10).ToString(cultureInfo).Trim() + " " + (UseShort(format) ? DataSizeSuffixBinaryShort[0] : DataSizeSuffixBinaryLong[0]);

        // The exponent is the unit step times 3 for SI or times 10 for binary. For example,
        // Megabytes in SI gives "x10e6 B" and in binary gives "x2e20 B".
        return "x10e" + ((int)unit * 3).ToString(cultureInfo).Trim() + " " + (UseShort(format) ? DataSizeSuffixSiShort[0] : DataSizeSuffixSiLong[0]);
    }

    /// <summary>
    ///     Checks if the format uses binary units.
    /// </summary>
    /// <param name="format">Number format.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static bool UseBinary(eCoreDataSizeFormat format)
    {
        // Check for binary numeration.
        return ((byte)format & 0x3) == (byte)eCoreDataSizeFormat.Binary;
    }

    /// <summary>
    ///     Checks if the format uses short symbols.
    /// </summary>
    /// <param name="format">Number format.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static bool UseShort(eCoreDataSizeFormat format)
    {
        // Check for short symbols.
        return ((byte)format & (byte)eCoreDataSizeFormat.Short) == (byte)eCoreDataSizeFormat.Short;
    }

    /// <summary>
    ///     Checks if the format uses scientific notation.
    /// </summary>
    /// <param name="format">Number format.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static bool UseScientific(eCoreDataSizeFormat format)
    {
        // Check for scientific notation.
        return ((byte)format & (byte)eCoreDataSizeFormat.Scientific) == (byte)eCoreDataSizeFormat.Scientific;
    }

    /// <summary>
    ///     Parses a string value representation from a data size string.
    /// </summary>
    /// <param name="text">String including a data size text.</param>
    /// <param name="value">Data size value.</param>
    /// <param name="unit">Data size unit kind.</param>
    /// <param name="format">Number format.</param>
    /// <param name="cultureInfo">Culture info.</param>
    private static bool TryParseValue(string text, out double value, out eCoreDataSizeUnit unit, out eCoreDataSizeFormat format, CultureInfo cultureInfo)
    {
        // Search for scientific notation with first variant (binary) and extract second part.
        string? span;
        // The binary marker is searched before the SI one. A text that holds both is read as
        // binary, and only the last occurrence of the marker counts.
        int index = text.LastIndexOf("x2e", StringComparison.OrdinalIgnoreCase);
        if (index != -1)
        {
            // Remeber first part.
            span = text.Substring(0, index).TrimEnd();

            // Parse second part and convert it to a unit.
            if (!int.TryParse(text.Substring(index + 3).TrimStart(), NumberStyles.Any, cultureInfo, out int unitPower))
            {
                // All out values are reset to neutral defaults on failure so that callers never
                // see partial results.
                value = 0;
                unit = eCoreDataSizeUnit.None;
                format = 0;
                return false;
            }

            // Integer division drops a remainder, so "x2e15" gives step 1, which is Kibibytes, and
            // the extra power of two is lost.
            unit = (eCoreDataSizeUnit)(unitPower / 10);
            format = eCoreDataSizeFormat.Scientific | eCoreDataSizeFormat.Binary;
        }

        // Continue with second variant (SI) of scientific notation.
        else
        {
            // The SI marker "x10e" does not contain "x2e", so the two searches cannot match each
            // other's text.
            index = text.LastIndexOf("x10e", StringComparison.OrdinalIgnoreCase);
            if (index != -1)
            {
                // Remeber first part.
                span = text.Substring(0, index).TrimEnd();

                // Parse second part and convert it to a unit.
                if (!int.TryParse(text.Substring(index + 4).TrimStart(), NumberStyles.Any, cultureInfo, out int unitPower))
                {
                    value = 0;
                    unit = eCoreDataSizeUnit.None;
                    format = 0;
                    return false;
                }

                // As with binary, the remainder is dropped; "x10e7" gives step 2, which is
                // Megabytes.
                unit = (eCoreDataSizeUnit)(unitPower / 3);
                format = eCoreDataSizeFormat.Scientific | eCoreDataSizeFormat.SI;
            }
            else
            {
                // No scientific notation.
                span = text;
                // Plain numbers carry no unit or numeration; format 0 is normalized later by
                // Cleanup.
                unit = eCoreDataSizeUnit.None;
                format = 0;
            }
        }

        // Parse first part.
        if (!double.TryParse(span, NumberStyles.Any, cultureInfo, out value))
        {
            // value is already set by the failed double.TryParse, so only unit and format are
            // reset here.
            unit = eCoreDataSizeUnit.None;
            format = 0;
            return false;
        }

        return true;
    }

    /// <summary>
    ///     Parses a string unit representation from a data size string.
    /// </summary>
    /// <param name="text">String including a data size text.</param>
    /// <param name="unit">Data size unit kind.</param>
    /// <param name="format">Number format.</param>
    private static bool TryParseUnit(string text, out eCoreDataSizeUnit unit, out eCoreDataSizeFormat format)
    {
        // Find kind by its suffix.
        if (!DataSizeUnitBySuffix.TryGetValue(text, out (eCoreDataSizeUnit unit, eCoreDataSizeFormat format) kind))
        {
            // The lookup ignores case, so "kb", "KB" and "kilobyte" all resolve.
            unit = eCoreDataSizeUnit.None;
            format = 0;
            return false;
        }

        // Extract the unit and format parameters.
        (unit, format) = kind;
        return true;
    }

    /// <summary>
    ///     Gets an amount of data size bytes from a data size spezification.
    /// </summary>
    /// <param name="value">Data size value.</param>
    /// <param name="unit">Data size unit kind.</param>
    /// <returns>Data size in bytes.</returns>
    public long GetDataSize(double value, eCoreDataSizeUnit unit)
    {
        // Invoke variant.
        return GetDataSize(value, unit, eCoreDataSizeFormat.SI);
    }
    
    /// <summary>
    ///     Gets an amount of data size bytes from a data size spezification.
    /// </summary>
    /// <param name="value">Data size value.</param>
    /// <param name="unit">Data size unit kind.</param>
    /// <param name="format">Number format.</param>
    /// <returns>Data size in bytes.</returns>
    public long GetDataSize(double value, eCoreDataSizeUnit unit, eCoreDataSizeFormat format)
    {
        // Calculate data size in bytes.
        var bytesPerStep = UseBinary(format) ? Math.Pow(2, (int)unit * 10) : Math.Pow(10, (int)unit * 3);
        // The rounding is to the nearest byte. For example, 1.5 with Kilobytes in SI gives 1.5 ×
        // 1000 = 1500. Values beyond the long range do not throw here.
        return (long)Math.Round(value * bytesPerStep);
    }
    
    /// <summary>
    ///     Gets the smallest unit and format to represent a data size.
    /// </summary>
    /// <param name="dataSize">Data size in bytes.</param>
    /// <returns>Decomposed data size with a value representation, unit kind and number format.</returns>
    public (double value, eCoreDataSizeUnit unit, eCoreDataSizeFormat format) GetUnit(long dataSize)
    {
        // SI is the default numeration when none is given.
        return GetUnit(dataSize, eCoreDataSizeFormat.SI);
    }

    /// <summary>
    ///     Gets the smallest unit and format to represent a data size.
    /// </summary>
    /// <param name="dataSize">Data size in bytes.</param>
    /// <returns>Decomposed data size with a value representation, unit kind and number format.</returns>
    public (double value, eCoreDataSizeUnit unit, eCoreDataSizeFormat format) GetUnit(long dataSize, eCoreDataSizeFormat format)
    {
        // Canonicalize output format to have defined values in all relevant bitfields.
        format = Cleanup(format);

        // Calculate the binary unit size kind to display the value in.
        double steps;
        int unitInt;
        // A size of zero is handled separately because Log(0) is negative infinity.
        if (dataSize == 0)
        {
            unitInt = 0;
            steps = 0;
        }
        else
        {
            // Binary uses steps of 2^10 and SI uses steps of 10^3.
            int numerationNumberBase;
            int numerationFormatPowerFactor;
            if (UseBinary(format))
            {
                numerationNumberBase = 2;
                numerationFormatPowerFactor = 10;
            }
            else
            {
                numerationNumberBase = 10;
                numerationFormatPowerFactor = 3;
            }

            // Calculate usable step for calculated numeration format.
            unitInt = (int)Math.Max(0, Math.Floor(Math.Log(Math.Abs(dataSize), numerationNumberBase) / numerationFormatPowerFactor));

            // Cap on maximum supported scale if scientific mode is off
            if (((byte)format & (byte)eCoreDataSizeFormat.Scientific) == 0 && unitInt > (int)eCoreDataSizeUnit.Yotta)
                unitInt = (int)eCoreDataSizeUnit.Yotta;
            
            // Create amount of bytes per unit dependent on currently selected numeration format.
            // Skip former lower steps being less than 1.0 by dividing them away.
            var bytesPerStep = Math.Pow(numerationNumberBase, unitInt * numerationFormatPowerFactor);
            // For example, 1536 bytes in binary gives unitInt = floor(log2(1536) / 10) = 1 and
            // steps = 1536 / 1024 = 1.5, so the result is shown as 1.50 KiB.
            steps = dataSize / bytesPerStep;
        }

        // When scientific notation is set and the size is above Yottabytes, the unit can go past
        // the named range. UnitToString then writes the power form.
        return (steps, (eCoreDataSizeUnit)unitInt, format);
    }
    
    /// <inheritdoc cref="ToString(long, eCoreDataSizeFormat, CultureInfo)"/>
    public string ToString(long dataSize, CultureInfo? cultureInfo = null)
    {
        // Invoke variant.
        return ToString(dataSize, eCoreDataSizeFormat.SI | eCoreDataSizeFormat.Short, cultureInfo);
    }

    /// <summary>
    ///     Converts a data size to a string.
    /// </summary>
    /// <param name="dataSize">Absolute data size in bytes.</param>
    /// <param name="format">Data size format.</param>
    /// <param name="cultureInfo">Culture info. If not spezified, the current culture info will be used instead.</param>
    public string ToString(long dataSize, eCoreDataSizeFormat format, CultureInfo? cultureInfo = null)
    {
        // Use current culture if none spezified.
        cultureInfo ??= CultureInfo.CurrentCulture;
        
        // Find best fit.
        var (value, unit, optimizedFormat) = GetUnit(dataSize, format);
        
        // Format number part. Ensure prefix not being displayed when value is zero.
        var stepsFormat = unit == eCoreDataSizeUnit.None ? "0" : "0.00";
        // Whole bytes are shown without decimals; every larger unit is shown with two decimals,
        // for example "1.50 KB".
        var valueString = value.ToString(stepsFormat, cultureInfo);

        // Find suffix.
        var suffix = UnitToString(unit, optimizedFormat, cultureInfo);
        
        // Compose result.
        return valueString + " " + suffix;
    }
    
    /// <inheritdoc cref="ToBinaryString(long, eCoreDataSizeFormat, CultureInfo)"/>
    public string ToBinaryString(long dataSize, CultureInfo? cultureInfo = null)
    {
        // Invoke variant.
        return ToBinaryString(dataSize, eCoreDataSizeFormat.SI | eCoreDataSizeFormat.Short, cultureInfo);
    }

    /// <summary>
    ///     Converts a data size to a binary formatted string.
    /// </summary>
    /// <param name="dataSize">Absolute data size in bytes.</param>
    /// <param name="format">Data size format.</param>
    /// <param name="cultureInfo">Culture info. If not spezified, the current culture info will be used instead.</param>
    public string ToBinaryString(long dataSize, eCoreDataSizeFormat format, CultureInfo? cultureInfo = null)
    {
        // Adapt data size format to binary numeration.
        format = (eCoreDataSizeFormat)((byte)CleanupFormat(format) | (byte)eCoreDataSizeFormat.Binary);
        
        // Invoke variant.
        return ToString(dataSize, format, cultureInfo);
    }
    
    /// <inheritdoc cref="ToSIString(long, eCoreDataSizeFormat, CultureInfo)"/>
    public string ToSIString(long dataSize, CultureInfo? cultureInfo = null)
    {
        // Invoke variant.
        return ToSIString(dataSize, eCoreDataSizeFormat.SI | eCoreDataSizeFormat.Short, cultureInfo);
    }
    
    /// <summary>
    ///     Converts a data size to an SI formatted string.
    /// </summary>
    /// <param name="dataSize">Absolute data size in bytes.</param>
    /// <param name="format">Data size format.</param>
    /// <param name="cultureInfo">Culture info. If not spezified, the current culture info will be used instead.</param>
    public string ToSIString(long dataSize, eCoreDataSizeFormat format, CultureInfo? cultureInfo = null)
    {
        // Adapt data size format to SI numeration.
        format = (eCoreDataSizeFormat)((byte)CleanupFormat(format) | (byte)eCoreDataSizeFormat.SI);
        
        // Invoke variant.
        return ToString(dataSize, format, cultureInfo);
    }

    /// <summary>
    ///     Parses a data size from a string.
    /// </summary>
    /// <param name="text">String including a data size text.</param>
    /// <param name="dataSize">Data size. Empty if parsing fails.</param>
    /// <param name="cultureInfo">Culture info. If not spezified, the current culture info will be used instead.</param>
    /// <seealso cref="TryParse(string, out double, out eCoreDataSizeUnit, out eCoreDataSizeFormat, CultureInfo?)"/>
    public bool TryParse(string text, out long dataSize, CultureInfo? cultureInfo = null)
    {
        // Try to parse parts.
        if (!TryParse(text, out var value, out var unit, out var format, cultureInfo))
        {
            // On failure dataSize is always 0.
            dataSize = 0;
            return false;
        }

        // Convert data size to amount of bytes.
        dataSize = GetDataSize(value, unit, format);
        return true;
    }

    /// <summary>
    ///     Parses a data size from a string.
    /// </summary>
    /// <param name="text">String including a data size text.</param>
    /// <param name="value">Data size's value part.</param>
    /// <param name="unit">Data size unit kind.</param>
    /// <param name="format">Number format.</param>
    /// <param name="cultureInfo">Culture info. If not spezified, the current culture info will be used instead.</param>
    public bool TryParse(string text, out double value, out eCoreDataSizeUnit unit, out eCoreDataSizeFormat format, CultureInfo? cultureInfo = null)
    {
        // Check if string is empty or fails to parse.
        if (text is null)
            throw new ArgumentNullException(nameof(text));

        // The text is trimmed first so that the last-space split below finds the space between
        // value and unit and not a trailing space.
        text = text.Trim();
        if (text.Length == 0)
        {
            value = 0;
            unit = eCoreDataSizeUnit.None;
            format = 0;
            return false;
        }
        
        // Use current culture if none spezified.
        cultureInfo ??= CultureInfo.CurrentCulture;
        
        // Find lastest space where value and unit are being seperated.
        var index = text.LastIndexOf(' ');
        // A text with no space is read as a bare number, optionally in scientific form, for
        // example "1500" or "1.5x10e3".
        if (index == -1)
        {
            // Parse without unit (only allows value representation).
            if (!TryParseValue(text, out value, out unit, out format, cultureInfo))
                return false;

            // Cleanup format values.
            format = Cleanup(format);
            // Cleanup fills in default SI numeration and short format when the input gave none.
            return true;
        }

        // Parse value part and continue.
        if (TryParseValue(text.Substring(0, index).TrimEnd(), out value, out var unitPrefix, out var formatPrefix, cultureInfo))
        {
            // Parse unit part.
            if (TryParseUnit(text.Substring(index + 1), out unit, out var formatSuffix))
            {
                    // Unit prefixes our internal unit part.
                    unit = unit + (int)unitPrefix;

                    // Merge number format parts.
                    format = Cleanup(formatPrefix | formatSuffix);
                    // A power prefix such as "x2e10" adds its step to the suffix unit, so "1 x2e10
                    // KiB" gives Mebibytes. The format bits of both parts are OR-ed together, and
                    // when both SI and binary are present, Cleanup falls back to SI.
                    return true;
                }
        }

        // Parsing failed.
        unit = eCoreDataSizeUnit.None;
        // value may hold a parsed number even when the unit part failed; only unit and format are
        // reset here.
        format = 0;
        return false;
    }
}

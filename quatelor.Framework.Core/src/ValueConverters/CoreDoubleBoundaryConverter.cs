/*
 * Clamps a double into optional lower and upper bounds. Setting a bound's nullable property to a
 * number switches that bound on, and setting it to null switches it off. NaN inputs pass through
 * unchanged. The lower bound is tested first, so if the lower bound is above the upper bound, a
 * value below both returns the lower bound.
 */
using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    public sealed class CoreDoubleBoundaryConverter : CoreValueConverter<double, double>, ICoreDoubleBoundaryConverter
    {
        #region Fields

        /// <summary>
        /// Each bound keeps a flag and a value, so a disabled bound reads back as null rather than
        /// its stored 0.
        /// </summary>
        private bool _checkLowerBound;
        private double _lowerBound;
        private bool _checkUpperBound;
        private double _upperBound;

        #endregion

        #region Constructors

        public CoreDoubleBoundaryConverter()
        {
            _checkLowerBound = false; // Recommended default
            _lowerBound = 0d; // Recommended default
            _checkUpperBound = false; // Recommended default
            _upperBound = 0d; // Recommended default
        }

        #endregion

        #region ICoreDoubleBoundaryConverter members

        public double? LowerBound
        {
            get
            {
                if (!_checkLowerBound)
                    return default;
                return _lowerBound;
            }
            set
            {
                if (value == null)
                {
                    _checkLowerBound = false;
                    _lowerBound = 0d;
                }
                else
                {
                    _checkLowerBound = true;
                    _lowerBound = (double)value!;
                }
            }
        }


        public double? UpperBound
        {
            get
            {
                if (!_checkUpperBound)
                    return default;
                return _upperBound;
            }
            set
            {
                if (value == null)
                {
                    _checkUpperBound = false;
                    _upperBound = 0d;
                }
                else
                {
                    _checkUpperBound = true;
                    _upperBound = (double)value!;
                }
            }
        }

        #endregion

        public override double Convert(double value, CultureInfo? culture = null, object? parameter = null)
        {
            if (double.IsNaN(value))
                return value;
            // Example: with LowerBound 0 and UpperBound 10, -3 becomes 0, 12 becomes 10 and 4
            // stays 4; both checks are strict, so a value equal to a bound passes through as it
            // is.
            if (_checkLowerBound && value < _lowerBound)
                return _lowerBound;
            if (_checkUpperBound && value > _upperBound)
                return _upperBound;
            return value;

        }
    }
}

/*
 * Clamps an int to optional lower and upper bounds, either of which may be absent. Each bound is
 * held as a flag plus a value, so Convert compares plain ints. Assigning null to a bound property
 * clears its flag and resets the value to 0, and reading it back then yields null. ConvertBack is
 * not overridden here, so the base version applies.
 */
using System;
using System.Diagnostics;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Contains an <see cref="int" /> value converter that ensures a value is in the specified boundary.
    /// </summary>
    /// <seealso cref="Framework.ValueConverters.CoreValueConverter{System.Int32,System.Int32}" />
    /// <seealso cref="Framework.ValueConverters.ICoreInt32BoundaryConverter" />
    public sealed class CoreInt32BoundaryConverter 
        : CoreValueConverter<int, int>, ICoreInt32BoundaryConverter
    {
        #region Private Members

        /// <summary>
        /// True only while LowerBound holds a value; Convert skips the lower test otherwise.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _checkLowerBound;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _lowerBound;

        /// <summary>
        /// True only while UpperBound holds a value; Convert skips the upper test otherwise.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _checkUpperBound;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _upperBound;

        #endregion

        #region Public Properties (Implementation of interface ICoreInt32BoundaryConverter)

        /// <inheritdoc />
        public int? LowerBound 
        {
            get => _checkLowerBound ? _lowerBound : (int?)null;
            set
            {
                // A null assignment takes the else branch and turns the check off.
                if (value is int v)
                {
                    _checkLowerBound = true;
                    _lowerBound = v;
                }
                else
                {
                    _checkLowerBound = false;
                    _lowerBound = default;
                }
            }
        }

        /// <inheritdoc />
        public int? UpperBound 
        {
            get => _checkUpperBound ? _upperBound : (int?)null;
            set
            {
                if (value is int v)
                {
                    _checkUpperBound = true;
                    _upperBound = v;
                }
                else
                {
                    _checkUpperBound = false;
                    _upperBound = default;
                }
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CoreInt32BoundaryConverter"/> class.
        /// </summary>
        public CoreInt32BoundaryConverter()
        {
            // Initialize default values:
            _checkLowerBound = false;
            _lowerBound = default;
            _checkUpperBound = false;
            _upperBound = default;
        }

        #endregion

        #region Public Methods (Implementation of abstract methods)

        /// <inheritdoc />
        public override int Convert(int value,
			CultureInfo culture = null, object parameter = null)
        {
            // The lower test runs first and returns at once. Example with bounds 0 and 100: -5
            // gives 0, 150 gives 100, and 42 is returned unchanged.
            if (_checkLowerBound && value < _lowerBound) 
            {
                return _lowerBound;
            }

            if (_checkUpperBound && value > _upperBound) 
            {
                return _upperBound;
            }

            return value;
        }

        #endregion
    }
}

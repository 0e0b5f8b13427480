using System;
using System.Collections.Generic;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Contains a <see cref="T:IReadOnlyList{string}" /> value converter that concatenates the strings using a separator.
    /// </summary>
    /// <seealso cref="Framework.ValueConverters.CoreMultiValueConverter{System.String,System.String}" />
    /// <seealso cref="Framework.ValueConverters.ICoreConcatenateStringsConverter" />
    public sealed class CoreConcatenateStringsConverter
        : CoreMultiValueConverter<string, string>, ICoreConcatenateStringsConverter
    {
        #region Private Members

        private readonly Models.ICoreInstancePoolDisposable<Models.ICoreStringWriter> _stringWriterInstancePool;

        #endregion

        #region Public Properties (Implementation of interface ICoreConcatenateStringsConverter)

        /// <inheritdoc />
        public string Separator { get; set; }	
        
        /// <inheritdoc />
        public string Prefix { get; set; }

        /// <inheritdoc />
        public string Suffix { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CoreConcatenateStringsConverter"/> class.
        /// </summary>
        /// <param name="stringWriterInstancePool">An object that can be used to create
        /// <see cref="Models.ICoreStringWriter" /> instances.</param>
        [Attributes.CoreIOCConstructor]
        public CoreConcatenateStringsConverter(
            Models.ICoreInstancePoolDisposable<Models.ICoreStringWriter> stringWriterInstancePool)
        {
            // The pool is required here; the parameterless constructor builds its own pool
            // instead.
            _stringWriterInstancePool = stringWriterInstancePool
                ?? throw new ArgumentNullException(nameof(stringWriterInstancePool));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CoreConcatenateStringsConverter"/> class.
        /// </summary>
        public CoreConcatenateStringsConverter()
        {
            // Create the instance pool manually
            _stringWriterInstancePool = new Components.CoreStringWriterInstancePool(
                new Components.CoreInstancePoolFactory());
        }

        #endregion

        #region Public Methods (Implementation of abstract methods)

        /// <inheritdoc />
        public override string Convert(
            IReadOnlyList<string> value, CultureInfo culture = null, object parameter = null)
        {
            if (value is null)
            {
                // A null list gives null, while an empty list gives an empty string.
                return null;
            }

            // A string parameter overrides the Separator property. Null items and a null separator
            // become empty text.
            var separator = parameter as string ?? Separator;
            var prefix = Prefix;
            var suffix = Suffix;
            // Without prefix or suffix, plain string.Join gives the same output and does not use
            // the pool.
            if (string.IsNullOrEmpty(prefix) && string.IsNullOrEmpty(suffix))
            {
                return string.Join(separator ?? string.Empty, value);
            }

            var stringWriter = _stringWriterInstancePool.GetInstance();
            try
            {
                // Replacement for a simple 'string.Join'.
                var stringBuilder = stringWriter.StringBuilder;
                for (int i = 0, n = value.Count; i < n; i++)
                {
                    // The separator goes only between items, outside the prefix and suffix: with
                    // ", " and brackets, a and b become [a], [b].
                    if (i != 0)
                        stringBuilder.Append(separator);
                    stringBuilder.Append(prefix);
                    stringBuilder.Append(value[i]);
                    stringBuilder.Append(suffix);
                }
                // The text is copied out before the writer is recycled, so the returned string
                // stays valid after the pool reuses the writer.
                return stringBuilder.ToString();
            }
            finally
            {
                // Runs even if appending throws, so the writer always goes back to the pool.
                _stringWriterInstancePool.Recycle(stringWriter);
            }
        }

        #endregion
    }
}

using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Base class implementation of <see cref="ICoreSecureArray{TValue}"/>. It is guaranteed that <see cref="ICoreSecureArray{TValue}.Value"/> cannot be <see langword="null"/>.
    /// </summary>
    /// <typeparam name="TValue">The type of array to wrap.</typeparam>
    public abstract class CoreSecureArrayBase<TValue> : ICoreSecureArray<TValue> where TValue : struct
    {
        /// <summary>
        /// When this is set, the finalizer skips wiping, so the array contents survive collection
        /// of this wrapper.
        /// </summary>
        private Boolean _skipDisposeOnFinalize;

        public TValue[] Value { [return: NotNull] get; }

        protected CoreSecureArrayBase(Span<TValue> value)
        {
            // The span and segment constructors always copy, so wiping never touches the caller's
            // memory.
            Value = value.ToArray();
            _skipDisposeOnFinalize = false;
        }

        protected CoreSecureArrayBase(ReadOnlySpan<TValue> value)
        {
            Value = value.ToArray();
            _skipDisposeOnFinalize = false;
        }

        protected CoreSecureArrayBase(ArraySegment<TValue> value)
        {
            Value = value.ToArray();
            _skipDisposeOnFinalize = false;
        }

        protected CoreSecureArrayBase([DisallowNull] TValue[] value, Boolean ownsArray)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));

            // When ownsArray is true the caller's array is kept by reference and is cleared on
            // Dispose. When it is false, only the private copy is cleared.
            if (ownsArray)
                Value = value;
            else
            {
                Int32 length = value.Length;

                Value = new TValue[length];
                Array.Copy(value, 0, Value, 0, length);
            }

            _skipDisposeOnFinalize = false;
        }

        // ReSharper disable once UnusedMember.Local
        ~CoreSecureArrayBase() // required by "do not use finalize"
        {
            if (!_skipDisposeOnFinalize) Dispose();
        }

        public void SkipDisposeOnFinalize()
        {
            _skipDisposeOnFinalize = true; // required by "do not use finalize"
        }

        /// <summary>
        /// Dispose can be called repeatedly, and each call clears the array again. Value stays
        /// non-null but is zeroed after the first call.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Array.Clear(Value, 0, Value.Length);
            }
            // ReSharper disable once EmptyGeneralCatchClause
            catch { }

            // Prevent from calling finalizer with following statement
            GC.SuppressFinalize(this);
        }
    }
}

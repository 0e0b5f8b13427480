#region using

using System;
using System.Buffers;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.MemberTemplates;
using DV = System.Diagnostics.DebuggerBrowsableAttribute;
using DY = System.Diagnostics.DebuggerBrowsableState;
using MB = System.Diagnostics.CodeAnalysis.MaybeNullWhenAttribute;

#endregion

// ReSharper disable CoVariantArrayConversion
// ReSharper disable UselessBinaryOperation
// ReSharper disable UseRangeOperator

// ReSharper disable once CheckNamespace
namespace quatelor.Framework.Models {

	/// <summary>
	/// A queue that supports multiple outputs and each of them iterates over their own collection of items.
	/// You can e.g. use it as a broadcaster where each connected client can receive items in the queue.
	/// </summary>
	/// <typeparam name="TItem">The type of the items in the queue.</typeparam>
	public abstract class CoreMultiPointerQueueBase<TItem>
		: CoreDisposable, ICoreMultiPointerQueue<TItem>,
			Fluent.ICoreQueueSetEntryPointSetter<TItem>,
			Fluent.ICoreQueueSetEntryPointSetter {

		#region Fields

		private readonly int _initialCapacity;
		[DV(DY.Never)]
		private int _capacity;
		private TItem[] _items;
		private int _writeIndex;
		private CoreQueueReadPointer _readPointer;
		private bool _hasEntryPoint;
		private CoreQueueReadPointer _entryPointer;
		private int _numberOfUsedOutputs;
		private WeakReference<Output>?[] _output;
		private bool[] _outputIsUsed;
		private CoreQueueReadPointer[] _outputPointer;

		#endregion


		#region Properties

		/// <summary>
		/// Specifies whether the queue automatically clears
		/// items that were dequeued or trimmed from the array.
		/// </summary>
		public bool AutoClear { get; }

		/// <summary>
		/// Gets a value that indicates whether
		/// the queue is thread-safe or not.
		/// </summary>
		public virtual bool IsThreadSafe => false;

		/// <summary>
		/// Gets the number of items the queue can contain
		/// before resizing. The capacity can only grow
		/// if existing items already fill the capacity.
		/// </summary>
		/// <remarks>
		/// The capacity shrinks only if:
		/// <list type="bullet">
		/// <item>
		/// <description>
		/// <see cref="Trim()"/> or <see cref="Trim(int)"/>
		/// is manually called by the programmer to free up memory.
		/// </description>
		/// </item>
		/// <item>
		/// <description>
		/// An entry point was set and all items,
		/// which were enumerated before the
		/// entry point, are removed from their collection.
		/// </description>
		/// </item>
		/// <item>
		/// <description>
		/// An output is disposed and all remaining
		/// accessible items were behind the
		/// entry point or in a fully dequeued queue.
		/// </description>
		/// </item>
		/// </list>
		/// </remarks>
		public virtual int Capacity => _capacity;

		/// <summary>
		/// Gets the number of allocated items in the queue.
		/// The actual number of accessible items depends on the outputs.
		/// </summary>
		public virtual int Count => _readPointer.Count;

		/// <summary>
		/// Gets a value that indicates whether the queue is full
		/// and cannot store any additional items without
		/// resizing the capacity. It is set to
		/// <see langword="true"/> when <see cref="Count"/>
		/// equals <see cref="Capacity"/>.
		/// </summary>
		public virtual bool IsFull => _readPointer.Count == _capacity;

		/// <summary>
		/// Gets a value that indicates whether the queue is empty.
		/// It is set to <see langword="true"/> when
		/// <see cref="Count"/> equals <c>0</c>.
		/// </summary>
		public virtual bool IsEmpty => _readPointer.Count == 0;

		/// <summary>
		/// Gets the setter for setting the entry point.
		/// </summary>
		public Fluent.ICoreQueueSetEntryPointSetter<TItem>
			EntryPoint => this;

		/// <summary>
		/// Gets the setter for setting the entry point.
		/// </summary>
		Fluent.ICoreQueueSetEntryPointSetter
			ICoreMultiPointerQueue.EntryPoint => this;

		#endregion


		#region Constructors

		/// <summary>
		/// Creates a new queue with an initial capacity of <c>10</c>.
		/// </summary>
		protected CoreMultiPointerQueueBase()
			: this(10) {
		}

		/// <summary>
		/// Creates a new queue with an initial <paramref name="capacity"/>.
		/// </summary>
		/// <param name="capacity">The initial capacity of the queue.</param>
		protected CoreMultiPointerQueueBase(int capacity)
			: this(capacity, eCoreTriState.UseDefault) {
		}

		/// <summary>
		/// Creates a new queue with an initial capacity of <c>10</c> and
		/// the specified <paramref name="autoClear"/> setting.
		/// </summary>
		/// <param name="autoClear">Specifies if the queue automatically
		/// clears items that were dequeued or trimmed from the array.</param>
		protected CoreMultiPointerQueueBase(eCoreTriState autoClear)
			: this(10, autoClear) {
		}

		/// <summary>
		/// Creates a new queue with an initial <paramref name="capacity"/> and
		/// the specified <paramref name="autoClear"/> setting.
		/// </summary>
		/// <param name="capacity">The initial capacity of the queue.</param>
		/// <param name="autoClear">Specifies whether the queue automatically
		/// clears items that were dequeued or trimmed from the array.</param>
		protected CoreMultiPointerQueueBase(int? capacity, eCoreTriState autoClear) {
			// A null capacity falls back to 10. Zero passes this check, and only negative values
			// are rejected.
			if (capacity < 0)
				throw new CoreArgumentValueTooLowException(
					nameof(capacity), capacity, 0);
			AutoClear = CoreQueue<TItem>.GetAutoClear(autoClear);
			// The initial capacity is kept separately because the parameterless Trim shrinks back
			// to it.
			_initialCapacity = _capacity = capacity ?? 10;
			_items = new TItem[_capacity];
			_writeIndex = 0;
			_readPointer = default;
			_hasEntryPoint = false;
			_entryPointer = default;
			_numberOfUsedOutputs = 0;
			_output = [];
			_outputIsUsed = [];
			_outputPointer = [];
		}

		/// <summary>
		/// Finalize the object and press remaining resources if necessary
		/// to ensure all remaining items are trimmed.
		/// </summary>
		~CoreMultiPointerQueueBase() {
			// The finalizer only attempts disposal and swallows every exception, because an
			// exception escaping a finalizer would terminate the process.
			try {
				this.TryDispose();
			}
			catch {
				// ignored
			}
		}

		#endregion


		#region Dispose

		/// <inheritdoc/>
		protected override void SecureDispose() {
			// With no used outputs there is nothing to dispose, so the slot arrays are not
			// scanned.
			if (_numberOfUsedOutputs == 0)
				return;
			// Dispose all outputs that are still alive.
			for (int outputIndex = _output.Length - 1;
				outputIndex >= 0; --outputIndex) {
				// Each disposed output calls back into RemoveOutput and rewrites its own slot.
				// Only used slots are visited, and slots whose output was already collected are
				// skipped through the null check.
				if (!_outputIsUsed[outputIndex])
					continue;
				// The weak target may already be gone. Its own finalizer has then already cleaned
				// up the slot, or will do so.
				Output? output = GetOutput(outputIndex);
				if (output is not null) {
					try {
						output.TryDispose();
					}
					catch {
						// ignored
					}
				}
			}
		}

		#endregion


		#region Output

		private sealed class Output
			: CoreDisposable, ICoreMultiPointerQueueOutput<TItem> {

			#region Fields

			private readonly CoreMultiPointerQueueBase<TItem> _owner;
			private readonly int _outputIndex;

			#endregion


			#region Properties

			/// <summary>
			/// Gets a value that indicates whether
			/// the queue is thread-safe or not.
			/// </summary>
			public bool IsThreadSafe => _owner.IsThreadSafe;

			/// <summary>
			/// Gets the number of items that are currently
			/// in this output.
			/// </summary>
			public int Count {
				get {
					this.ThrowExIfIsDisposedOrDisposing();
					return _owner.GetCount(_outputIndex);
				}
			}

			/// <summary>
			/// Gets a value that indicates whether
			/// this queue output is empty.
			/// It is set to <see langword="true"/>
			/// when <see cref="Count"/> equals <c>0</c>.
			/// </summary>
			public bool IsEmpty => Count == 0;

			/// <summary>
			/// Gets the version of the output.
			/// </summary>
			internal int Version { get; private set; }

			#endregion


			#region Constructors

			/// <summary>
			/// Creates a new instance.
			/// </summary>
			/// <param name="owner">The queue that creates this output instance.</param>
			/// <param name="outputIndex">The index of the output</param>
			internal Output(CoreMultiPointerQueueBase<TItem> owner, int outputIndex) {
				if (owner == null)
					throw new ArgumentNullException(nameof(owner));
				_owner = owner;
				_outputIndex = outputIndex;
				Version = 0;
			}

			#endregion


			#region Destructor

			/// <summary>
			/// Finalize the object and press remaining resources if necessary
			/// to ensure all remaining items are trimmed.
			/// </summary>
			~Output() {
				// Dropping an output without disposing it still releases its slot and its hold on
				// older items once the garbage collector finalizes it. A queue that is not
				// thread-safe must not be changed from the finalizer thread, so it frees the slot
				// itself once it finds the output collected.
				if (!_owner.IsThreadSafe)
					return;
				try {
					this.TryDispose();
				}
				catch {
					// ignored
				}
			}

			#endregion


			#region Methods

			/// <inheritdoc/>
			protected override void SecureDispose() {
				// Disposal frees this output's slot in the owner and may release items that only
				// this output was still holding.
				_owner.RemoveOutput(_outputIndex);
			}

			/// <summary>
			/// Increments the version of the output.
			/// </summary>
			internal void IncrementVersion()
				=> ++Version;

			/// <inheritdoc/>
			public IEnumerator<TItem> GetEnumerator() {
				this.ThrowExIfIsDisposedOrDisposing();
				return _owner.GetEnumerator(_outputIndex);
			}

			/// <inheritdoc/>
			IEnumerator IEnumerable.GetEnumerator() {
				this.ThrowExIfIsDisposedOrDisposing();
				return this.GetEnumerator();
			}

			/// <inheritdoc/>
			public bool Dequeue(
				[MB(false)] out TItem item) {
				this.ThrowExIfIsDisposedOrDisposing();
				return _owner.Dequeue(_outputIndex,
					out item);
			}

			/// <inheritdoc/>
			public TItem Dequeue() {
				this.ThrowExIfIsDisposedOrDisposing();
				return _owner.Dequeue(_outputIndex);
			}

			/// <inheritdoc/>
			public bool Peek(
				[MB(false)] out TItem item) {
				this.ThrowExIfIsDisposedOrDisposing();
				return _owner.Peek(_outputIndex,
					out item);
			}

			/// <inheritdoc/>
			public TItem Peek() {
				this.ThrowExIfIsDisposedOrDisposing();
				return _owner.Peek(_outputIndex);
			}

			/// <inheritdoc/>
			public int Peek(
				TItem[] buffer,
				int offset,
				int count) {
				this.ThrowExIfIsDisposedOrDisposing();
				return _owner.Peek(_outputIndex,
					buffer, offset, count);
			}

			/// <inheritdoc/>
			public int Skip(int count) {
				this.ThrowExIfIsDisposedOrDisposing();
				return _owner.Skip(_outputIndex, count);
			}

			/// <inheritdoc/>
			public bool Skip() {
				this.ThrowExIfIsDisposedOrDisposing();
				return _owner.Skip(_outputIndex);
			}

			/// <inheritdoc/>
			public void CopyTo(
				int index,
				TItem[] array,
				int arrayIndex,
				int count) {
				this.ThrowExIfIsDisposedOrDisposing();
				_owner.CopyTo(_outputIndex,
					index, array, arrayIndex, count);
			}

			/// <inheritdoc/>
			public void CopyTo(TItem[] array) {
				this.ThrowExIfIsDisposedOrDisposing();
				_owner.CopyTo(_outputIndex,
					array);
			}

			/// <inheritdoc/>
			public void CopyTo(
				TItem[] array,
				int arrayIndex) {
				this.ThrowExIfIsDisposedOrDisposing();
				_owner.CopyTo(_outputIndex,
					array, arrayIndex);
			}

			/// <inheritdoc/>
			void MemberTemplates.ICoreCopyArrayTo.CopyTo(
				int index,
				Array array,
				int arrayIndex,
				int count) {
				this.ThrowExIfIsDisposedOrDisposing();
				_owner.CopyTo(_outputIndex,
					index, array, arrayIndex, count);
			}

			/// <inheritdoc/>
			void MemberTemplates.ICoreCopyArrayTo.CopyTo(
				Array array,
				int arrayIndex) {
				this.ThrowExIfIsDisposedOrDisposing();
				_owner.CopyTo(_outputIndex,
					array, arrayIndex);
			}

			/// <inheritdoc/>
			void MemberTemplates.ICoreCopyArrayTo.CopyTo(
				Array array) {
				this.ThrowExIfIsDisposedOrDisposing();
				_owner.CopyTo(_outputIndex,
					array);
			}

			/// <inheritdoc/>
			public int ForEach(
				Action<TItem> itemCallback) {
				this.ThrowExIfIsDisposedOrDisposing();
				return _owner.ForEach(_outputIndex,
					itemCallback);
			}

			/// <inheritdoc/>
			public int ForEach(
				Action<TItem> itemCallback,
				Func<TItem, bool> skipItem) {
				this.ThrowExIfIsDisposedOrDisposing();
				return _owner.ForEach(_outputIndex,
					itemCallback, skipItem);
			}

			/// <inheritdoc/>
			public int ForEach(
				Action<TItem> itemCallback,
				Func<TItem, bool> skipItem,
				Func<bool> breakCondition,
				out bool cancelled) {
				this.ThrowExIfIsDisposedOrDisposing();
				return _owner.ForEach(_outputIndex,
					itemCallback, skipItem, breakCondition, out cancelled);
			}

			/// <inheritdoc/>
			public int ForEach(
				Action<TItem> itemCallback,
				Func<bool> breakCondition,
				out bool cancelled) {
				this.ThrowExIfIsDisposedOrDisposing();
				return _owner.ForEach(_outputIndex,
					itemCallback, breakCondition, out cancelled);
			}

			/// <inheritdoc/>
			public int ForEach(
				Func<TItem, bool> itemCallback,
				Func<bool> breakCondition,
				out bool cancelled) {
				this.ThrowExIfIsDisposedOrDisposing();
				return _owner.ForEach(_outputIndex,
					itemCallback, breakCondition, out cancelled);
			}

			/// <inheritdoc/>
			public int ForEach(
				Func<TItem, bool> itemCallback) {
				this.ThrowExIfIsDisposedOrDisposing();
				return _owner.ForEach(_outputIndex,
					itemCallback);
			}

			#endregion

		}

		#endregion


		#region Defragment

		/// <summary>
		/// Invalidates every live output's enumerators and ForEach loops at once. It is needed
		/// after any change that moves physical indices or adds items.
		/// </summary>
		private void IncrementVersion() {
			if (_numberOfUsedOutputs == 0)
				return;
			// Iterate over all existing outputs and increment their versions.
			int outputCount = _output.Length;
			for (int i = 0; i < outputCount; ++i) {
				if (!_outputIsUsed[i])
					continue;
				// Used slots can still hold a collected target, so the weak reference is checked
				// before use.
				WeakReference<Output>? reference = _output[i];
				if (reference is not null &&
					reference.TryGetTarget(out Output? output))
					output.IncrementVersion();
			}
		}

		/// <summary>
		/// Compacts the live items so the oldest one still held sits at index 0. Each output
		/// pointer and the entry pointer covers a trailing run of items that ends at _writeIndex,
		/// so after the move each one starts at count minus its own count. For example, with 6 held
		/// items an output that still has 2 unread starts at 4.
		/// </summary>
		private void Defragment() {
			int indexRead = _readPointer.Index;
			// If index read is zero then the queue is already defragmented.
			if (indexRead == 0)
				return;
			// Get the current number of items.
			int count = _readPointer.Count;
			// If there are items yet, move them.
			if (count > 0) {
				// Determine how many items are
				// after the read index and how many
				// wrap from the beginning.
				(int restCount, int wrappedCount) =
					_readPointer.GetSegments(_capacity);
				// If there are no wrapped items,
				// just just move the rest-items.
				if (wrappedCount == 0) {
					// Without wrapping, the rest segment is contiguous and can be shifted down
					// with one copy. Array.Copy handles the overlapping source and target
					// correctly.
					if (restCount != 0)
						Array.Copy(_items, indexRead, _items, 0, restCount);
					// Auto-clear the space that was
					// left-over by the move operation.
					if (AutoClear)
						Array.Clear(_items, count, _capacity - count);
				}
				else {
					// There are wrapped items and we need to move
					// them to the end of the rest-items.
					// Use a temporary array to move the data.
					ArrayPool<TItem> arrayPool = ArrayPool<TItem>.Shared;
					// Wrapped items cannot be moved in place without overwriting the rest segment,
					// so both segments are first gathered into a rented buffer. The buffer may be
					// longer than count, but only count slots are used.
					TItem[] temp = arrayPool.Rent(count);
					try {
						Array.Copy(_items, indexRead, temp, 0, restCount);
						Array.Copy(_items, 0, temp, restCount, wrappedCount);
						Array.Copy(temp, 0, _items, 0, count);
					}
					finally {
						// Returning with clearing drops the references the rented buffer holds to
						// queued items, so the shared pool does not keep them alive.
						arrayPool.Return(temp, true);
					}
				}
			}
			// Move the entry-pointer to the beginning of the items.
			if (_hasEntryPoint)
				_entryPointer = new CoreQueueReadPointer(
					count - _entryPointer.Count,
					_entryPointer.Count);
			// Move all read-pointers to the beginning of the items.
			int outputLen = _output.Length;
			for (int outputIndex = 0; outputIndex < outputLen; ++outputIndex) {
				if (!_outputIsUsed[outputIndex])
					continue;
				CoreQueueReadPointer pointer =
					_outputPointer[outputIndex];
				// Only used slots are rebased. Unused slots keep their default pointer, because
				// nothing reads them until CreateAndSetOutput overwrites them.
				_outputPointer[outputIndex] = new CoreQueueReadPointer(
					count - pointer.Count,
					pointer.Count);
			}
			// Update the index pointer and the version.
			_readPointer = new CoreQueueReadPointer(0, count);
			// After compaction the next free slot directly follows the held items. When count
			// equals capacity the next write triggers a resize before it touches the array.
			_writeIndex = count;
			// Any rebase changes the physical indices that live enumerators and ForEach loops
			// captured, so every output version is bumped to make them fail instead of reading
			// shifted slots.
			IncrementVersion();
		}

		/// <summary>
		/// Changes the backing array size. It must defragment first because Array.Resize keeps
		/// elements at their indices, and a wrapped layout would split the items across the new
		/// tail. Callers must not pass a value below the held count.
		/// </summary>
		private void SetCapacity(int newCapacity) {
			// Do not set the capacity if the queue already has the desired capacity.
			if (newCapacity == _capacity)
				return;
			// Defragment the queue first to ensure all items
			// are together and that no wrapping is happening.
			Defragment();
			// Resize the capacity of the internal item list.
			Array.Resize(ref _items, newCapacity);
			// _capacity is the modulus for every index computation, so it must match the array
			// length before any further wrap arithmetic runs.
			_capacity = newCapacity;
			// Update the index pointer and the version.
			_writeIndex = _readPointer.Count;
			IncrementVersion();
		}

		#endregion


		#region Clear & Trim

		/// <summary>
		/// Clears all contents from the queue. This resets the queue
		/// to the same state as newly constructed.
		/// </summary>
		/// <remarks>
		/// Neither the capacity nor the auto-clear setting is modified.
		/// If an entry point was active then it becomes invalidated and
		/// is not active anymore neither.
		/// </remarks>
		public virtual void Clear() {
			// Iterate over all items and clear them from the queue.
			if (AutoClear) {
				// Determine the segments of items.
				(int range1, int range2) =
					_readPointer.GetSegments(_capacity);
				// Clear the items.
				Array.Clear(_items, _readPointer.Index, range1);
				// The held items may wrap, so the second segment at the array start is cleared
				// too.
				if (range2 != 0)
					Array.Clear(_items, 0, range2);
			}
			// Reset the pointers to the same state as brand new.
			_readPointer = default;
			_writeIndex = 0;
			// Reset the entry-point.
			_hasEntryPoint = false;
			_entryPointer = default;
			// If there are any active outputs then reset their pointers too.
			int outputCount = _output.Length;
			// Every slot is reset, including unused ones, so each output ends up empty at index 0,
			// the same as a new write position.
			for (int i = 0; i < outputCount; ++i)
				_outputPointer[i] = default;
			// Increment the version.
			IncrementVersion();
		}

		/// <summary>
		/// Releases unused memory occupied by the underlying array
		/// down to the initial capacity. This removes all
		/// items from the system that are not accessible anymore.
		/// </summary>
		/// <remarks>
		/// This operation will downsize the capacity down to the
		/// initial capacity given to the constructor.
		/// The capacity will always have at least one free slot so that
		/// <see cref="IsFull"/> becomes <see langword="true"/> if
		/// <see cref="Count"/> becomes <see cref="Capacity"/> again.
		/// This method was implemented for manual memory management.
		/// If an entry point was active then it becomes invalidated and
		/// is not active anymore neither.
		/// </remarks>
		public void Trim()
			=> Trim(_initialCapacity);

		/// <summary>
		/// Releases unused memory occupied by the underlying array
		/// down to the specified capacity. This removes all
		/// items from the system that are not accessible anymore.
		/// </summary>
		/// <remarks>
		/// This operation will downsize the capacity down to
		/// <paramref name="minimumCapacity"/>.
		/// The capacity will shrink to the accessible item count
		/// if this is higher than <paramref name="minimumCapacity"/>.
		/// It will always have at least one free slot so that
		/// <see cref="IsFull"/> becomes <see langword="true"/> if
		/// <see cref="Count"/> becomes <see cref="Capacity"/> again.
		/// This method was implemented for manual memory management.
		/// The current entry point is not modified.
		/// </remarks>
		/// <param name="minimumCapacity">The minimum capacity of the queue.</param>
		public virtual void Trim(int minimumCapacity)
			// Shrink the queue down to the calculated count + minimum capacity.
			// Defragment automatically so indices are all at zero.
			=> SetCapacity(Math.Max(Math.Max(1,
				Math.Min(minimumCapacity, _capacity)),
				DetectCount()));

		/// <summary>
		/// Recomputes how many items must stay held. This is the largest unread count among the
		/// entry pointer and all used outputs. It clears anything older when AutoClear is set and
		/// rebuilds _readPointer to end at _writeIndex. With no entry point and no outputs the
		/// result is 0, so everything is released.
		/// </summary>
		private int DetectCount() {
			// Determine the count that should remain allocated.
			// This count does not include items that would be available
			// but we want to free their memory because no iterator
			// is reading from them.
			// This is the output that still needs access to the oldest
			// items in the queue.
			// Items behind the oldest items are removed from memory.
			// Items inside the entry-pointer stay as the entry-pointer
			// reads them.
			bool firstOutputIsDetected = false;
			int count = 0;
			// First, check the entry-pointer, if there is one.
			if (_hasEntryPoint) {
				// Compare the count of the queue output.
				if (!firstOutputIsDetected ||
					_entryPointer.Count > count) {
					firstOutputIsDetected = true;
					count = _entryPointer.Count;
				}
			}
			// Do not use an array memory access when
			// there are no output references whatsoever.
			if (_numberOfUsedOutputs != 0) {
				// Second, check each pointer of all outputs.
				int outputLen = _output.Length;
				for (int outputIndex = 0;
					outputIndex < outputLen; ++outputIndex) {
					if (!_outputIsUsed[outputIndex] || ReleaseCollectedOutput(outputIndex))
						continue;
					int outputCount = _outputPointer[outputIndex].Count;
					// A negative output count is brought back into range by adding one capacity
					// before it is compared.
					if (outputCount < 0)
						outputCount += _capacity;
					// Compare the count of the queue output.
					if (!firstOutputIsDetected ||
						outputCount > count) {
						firstOutputIsDetected = true;
						count = outputCount;
					}
				}
			}
			// All items that are available yet, but are positioned
			// before the oldest output read-pointer shall be auto-cleared.
			// The oldest output read-pointer is in variable count.
			if (AutoClear) {
				// The items between the old read index and the oldest still-needed item are no
				// longer reachable by any reader. They are cleared in up to two segments because
				// the span may wrap past the array end.
				int original_count = _readPointer.Count;
				int underflow_count =
					original_count - count;
				if (underflow_count > 0) {
					// Clear the items as two segments to
					// support clearing wrapped items.
					int range1 = Math.Min(underflow_count,
						_capacity - _readPointer.Index);
					int range2 = underflow_count - range1;
					if (range1 != 0)
						Array.Clear(_items, _readPointer.Index, range1);
					if (range2 != 0)
						Array.Clear(_items, 0, range2);
				}
			}
			// Determine the read-position of the queue pointer.
			int newIndex = _writeIndex - count;
			// The held range ends at _writeIndex, so its start is writeIndex minus count, wrapped.
			// For example, with capacity 8, writeIndex 2 and count 5 the start is 2 - 5 + 8 = 5.
			if (newIndex < 0)
				newIndex += _capacity;
			// Build the new queue read-pointer and return the count.
			_readPointer = new CoreQueueReadPointer(newIndex, count);
			// The return value feeds Trim, so the capacity never drops below what some reader
			// still needs.
			return count;
		}

		#endregion


		#region Output

		/// <summary>
		/// Creates a new output and iterates over the existing items
		/// in the queue from the last entry-point. If there is no
		/// entry point set yet, then the new output starts
		/// after the last existing item in the queue and waits
		/// next time when a new item is enqueued.
		/// </summary>
		public virtual ICoreMultiPointerQueueOutput<TItem> CreateOutput() {
			// Slots freed by disposed outputs are reused first, so the parallel arrays only grow
			// when every slot is taken.
			int outputLen = _output.Length;
			if (_numberOfUsedOutputs != outputLen)
				// There is at least one non-used output slot.
				// Find it and use it for the output.
				for (int outputIndex = 0;
					outputIndex < outputLen; outputIndex++) {
					if (_outputIsUsed[outputIndex])
						continue;
					return CreateAndSetOutput(outputIndex);
				}
			// If all output slots are in use then resize the arrays first.
			int newLength = Math.Max(1, outputLen * 2);
			Array.Resize(ref _output, newLength);
			Array.Resize(ref _outputIsUsed, newLength);
			Array.Resize(ref _outputPointer, newLength);
			// After a resize the first new slot is the old length, which is guaranteed to be
			// unused.
			return CreateAndSetOutput(outputLen);
		}

		ICoreMultiPointerQueueOutput ICoreMultiPointerQueue.CreateOutput() {
			return this.CreateOutput();
		}

		/// <summary>
		/// Removes an output, which frees up the reserved memory of this
		/// specific output. The output object at <paramref name="outputIndex"/>
		/// becomes invalid and cannot be used anymore afterwards.
		/// If this output was the last one holding older items then
		/// an auto-trim is performed.
		/// </summary>
		/// <param name="outputIndex">The index of the output.</param>
		protected virtual void RemoveOutput(int outputIndex) {
			// The finally block ensures the slot is marked free, the used counter drops exactly
			// once and storage is retrimmed, even if clearing the slot throws.
			try {
				_outputPointer[outputIndex] = default;
				_output[outputIndex] = null;
			}
			finally {
				// The check prevents a double decrement if the same slot is removed twice.
				if (_outputIsUsed[outputIndex])
					--_numberOfUsedOutputs;
				_outputIsUsed[outputIndex] = false;
				// Try to trim items.
				DetectCount();
			}
		}

		/// <summary>
		/// Creates an output to iterate over the queue items.
		/// </summary>
		/// <param name="outputIndex">The index to create the output for</param>
		private Output CreateAndSetOutput(int outputIndex) {
			// The output is stored only weakly, so an output the caller drops can be collected.
			// Its finalizer then frees the slot through RemoveOutput.
			Output output = new Output(this, outputIndex);
			WeakReference<Output>? reference = _output[outputIndex];
			// An existing WeakReference in a reused slot is retargeted instead of being allocated
			// again.
			if (reference is not null)
				reference.SetTarget(output);
			else
				_output[outputIndex] = new WeakReference<Output>(output);
			// A new output starts at the entry point and sees the items it covers. Without an
			// entry point it starts empty at the write position and sees only later items.
			_outputPointer[outputIndex] = _hasEntryPoint
				? _entryPointer
				: new CoreQueueReadPointer(_writeIndex, 0);
			_outputIsUsed[outputIndex] = true;
			++_numberOfUsedOutputs;
			return output;
		}

		/// <summary>
		/// Returns the output at the specified index or
		/// returns <see langword="null"/>
		/// if the output was already disposed.
		/// </summary>
		/// <param name="outputIndex">The index of the output.</param>
		private Output? GetOutput(int outputIndex) {
			WeakReference<Output>? reference = _output[outputIndex];
			return reference is null ||
				!reference.TryGetTarget(out Output? output)
					? null
					: output;
		}

		/// <summary>
		/// Frees the used slot of an output that was collected without being disposed, when the
		/// queue is not thread-safe and its finalizer therefore left the slot alone.
		/// </summary>
		/// <param name="outputIndex">The index of the output.</param>
		/// <returns><see langword="true"/> if the slot was freed.</returns>
		private bool ReleaseCollectedOutput(int outputIndex) {
			if (IsThreadSafe || GetOutput(outputIndex) is not null)
				return false;
			_outputPointer[outputIndex] = default;
			_outputIsUsed[outputIndex] = false;
			--_numberOfUsedOutputs;
			return true;
		}

		#endregion


		#region Queries

		/// <summary>
		/// With no entry point and no output no one could ever read an item, so enqueue calls
		/// discard their input instead of storing it.
		/// </summary>
		private bool AcceptsItems()
			=> _hasEntryPoint || _numberOfUsedOutputs != 0;

		/// <summary>
		/// Gets the output count of the specified output index.
		/// </summary>
		/// <param name="outputIndex">The index of the output.</param>
		protected virtual int GetCount(int outputIndex)
			=> _outputPointer[outputIndex].Count;

		/// <summary>
		/// Extends the shared range, every used output and the entry pointer by the same amount.
		/// That is how a single write becomes visible to every reader at once.
		/// </summary>
		private void IncreaseCount(int offset) {
			_readPointer = _readPointer.Extend(offset);
			// Only loop if there is at least one open output,
			// else do not touch any array memory.
			if (_numberOfUsedOutputs != 0) {
				int outputLen = _output.Length;
				for (int outputIndex = 0; outputIndex < outputLen;
					++outputIndex) {
					if (!_outputIsUsed[outputIndex] || ReleaseCollectedOutput(outputIndex))
						continue;
					CoreQueueReadPointer pointer =
						_outputPointer[outputIndex];
					_outputPointer[outputIndex] =
						pointer.Extend(offset);
				}
			}
			if (_hasEntryPoint)
				_entryPointer = _entryPointer.Extend(offset);
		}

		private void MoveWriteIndex(int offset) {
			// This wraps to 0 when the write lands on the last slot. For example, with capacity 8,
			// writeIndex 6 and offset 2 the result is 0.
			_writeIndex = (_writeIndex + offset) % _capacity;
		}

		#endregion


		#region Input

		/// <inheritdoc/>
		public virtual void Enqueue(IEnumerable<TItem> items) {
			// Validate the argument.
			if (items == null)
				throw new ArgumentNullException(nameof(items));
			// Only enqueue if there is an entry point or at least one output.
			if (!AcceptsItems())
				return;
			// Optimize for ICollection & ICoreCopyArrayTo & ICoreCount &
			// IReadOnlyCollection & IReadOnlyList.
			if (items is ICollection<TItem> collection) {
				// Bulk path. It grows once to fit, then defragments, so the held items start at 0
				// and _writeIndex equals the held count. The whole collection can then be copied
				// as one contiguous block without wrapping.
				int count = collection.Count;
				if (count == 0)
					return;
				// Resize the array once to fit all items at once.
				SetCapacity(Math.Max(_capacity,
					_readPointer.Count + count));
				// Defragment but throw an exception if this fails
				// due to a logical programming error.
				Defragment();
				// After Defragment the read index must be 0. Any other value means the bulk copy
				// below would overwrite held items, so the call stops here rather than corrupting
				// the buffer.
				if (_readPointer.Index != 0)
					throw new CoreInvalidOperationException(this);
				// Copy all items into the queue at once.
				collection.CopyTo(_items, _writeIndex);
				IncreaseCount(count);
				MoveWriteIndex(count);
				IncrementVersion();
			}
			else if (items is ICoreCopyArrayTo<TItem> arrayCopy &&
				arrayCopy is ICoreCount typed) {
				// Same contiguous bulk copy as the collection path, for sources that report their
				// size through ICoreCount.
				int count = typed.Count;
				if (count == 0)
					return;
				// Resize the array once to fit all items at once.
				SetCapacity(Math.Max(_capacity,
					_readPointer.Count + count));
				// Defragment but throw an exception if this fails
				// due to a logical programming error.
				Defragment();
				if (_readPointer.Index != 0)
					throw new CoreInvalidOperationException(this);
				// Copy all items into the queue at once.
				arrayCopy.CopyTo(_items, _writeIndex);
				IncreaseCount(count);
				MoveWriteIndex(count);
				IncrementVersion();
			}
			else if (items is ICoreCopyArrayTo<TItem> arrayCopyCollection &&
				arrayCopyCollection is IReadOnlyCollection<TItem> readOnlyNCollection) {
				// Same contiguous bulk copy as the collection path, for read-only collections that
				// can copy into an array.
				int count = readOnlyNCollection.Count;
				if (count == 0)
					return;
				// Resize the array once to fit all items at once.
				SetCapacity(Math.Max(_capacity,
					_readPointer.Count + count));
				// Defragment but throw an exception if this fails
				// due to a logical programming error.
				Defragment();
				if (_readPointer.Index != 0)
					throw new CoreInvalidOperationException(this);
				// Copy all items into the queue at once.
				arrayCopyCollection.CopyTo(_items, _writeIndex);
				IncreaseCount(count);
				MoveWriteIndex(count);
				IncrementVersion();
			}
			else if (items is IReadOnlyList<TItem> readOnlyCollection) {
				// The list is indexed one by one after a single up-front resize, so EnqueueOne
				// never has to double the capacity during the loop.
				int count = readOnlyCollection.Count;
				if (count == 0)
					return;
				// Resize the array once to fit all items at once.
				SetCapacity(Math.Max(_capacity,
					_readPointer.Count + count));
				// Loop over readable items to copy them one by one.
				for (int i = 0; i < count; ++i)
					// Enqueue the item and increment index.
					EnqueueOne(readOnlyCollection[i]);
			}
			else {
				// Optimize for ICoreCount & IReadOnlyCollection.
				if (items is IReadOnlyCollection<TItem> uncertainCollection)
					// Resize the array once to fit all items at once.
					SetCapacity(Math.Max(_capacity,
						_readPointer.Count + uncertainCollection.Count));
				else if (items is ICoreCount uncertainCount)
					// Resize the array once to fit all items at once.
					SetCapacity(Math.Max(_capacity,
						_readPointer.Count + uncertainCount.Count));
				// Enqueue all items manually.
				foreach (TItem item in items)
					EnqueueOne(item);
			}
		}

		/// <inheritdoc/>
		public async ValueTask EnqueueAsync(
			IAsyncEnumerable<TItem> items,
			CancellationToken cancellationToken) {
			// Validate the argument.
			if (items == null)
				throw new ArgumentNullException(nameof(items));
			// Each item goes through Enqueue, so items arriving while there is no output and no
			// entry point are dropped, just as in the synchronous path.
			await foreach (TItem item in items
				.WithCancellation(cancellationToken)
				.ConfigureAwait(false)) {
				// Add the item.
				Enqueue(item);
			}
		}

		/// <inheritdoc/>
		public virtual void Enqueue(TItem item) {
			// Only enqueue if there is an entry point or at least one output.
			if (!AcceptsItems())
				return;
			// Enqueue the item.
			EnqueueOne(item);
		}

		/// <summary>
		/// Appends one item. The capacity doubles only when every slot is held, so writing at
		/// _writeIndex never overwrites an item a reader still needs.
		/// </summary>
		private void EnqueueOne(TItem item) {
			// Resize the capacity if the items would no longer fit.
			if (_readPointer.Count == _capacity)
				SetCapacity(_capacity * 2);
			// Copy the item into the queue.
			_items[_writeIndex] = item;
			// Order matters here: the count is extended before the write index moves, and versions
			// are bumped last, once the item is fully visible.
			IncreaseCount(1);
			MoveWriteIndex(1);
			IncrementVersion();
		}

		#endregion


		#region Read (Foreach / Copy)

		/// <summary>
		/// Gets an enumerator to iterate over all items of this queue output.
		/// </summary>
		/// <param name="outputIndex">The index of the output.</param>
		protected virtual IEnumerator<TItem> GetEnumerator(int outputIndex) {
			// The enumerator captures the read index and count at creation. Later dequeues on this
			// output bump its version, which the relay iterator compares so it can stop reading
			// stale slots.
			Output output = GetOutput(outputIndex) ??
				throw new ObjectDisposedException(nameof(Output));
			(int indexRead, int count) =
				_outputPointer[outputIndex];
			// Create an enumerator that suppots all ICoreConsumer interfaces as well.
			return new CoreRelayIterator<TItem>(
				() => count,
				i => _items[(indexRead + i) % _capacity],
				() => output.Version);
		}

		/// <summary>
		/// Dequeues the oldest item from the queue. The item is
		/// removed from the queue. If an entry point is set then
		/// this operation is ignored.
		/// </summary>
		/// <param name="outputIndex">
		/// The index of the output.
		/// </param>
		/// <param name="item">
		/// The item from the queue. If this method returns
		/// <see langword="false"/> then the value is default(<typeparamref name="TItem"/>).
		/// </param>
		/// <returns>
		/// <see langword="true"/> if the queue contained an
		/// item that was dequeued from the queue; otherwise
		/// <see langword="false"/>.
		/// </returns>
		protected virtual bool Dequeue(
			int outputIndex,
			[MB(false)] out TItem item) {
			return DequeueOne(outputIndex, out item);
		}

		/// <summary>
		/// Dequeues the oldest item from the queue. The item is
		/// removed from the queue. If an entry point is set then
		/// this operation is ignored.
		/// </summary>
		/// <param name="outputIndex">
		/// The index of the output.
		/// </param>
		/// <returns>
		/// The item from the queue that was dequeued.
		/// </returns>
		/// <exception cref="CoreCollectionIsEmptyException">
		/// The queue is empty.
		/// </exception>
		protected virtual TItem Dequeue(int outputIndex) {
			if (!DequeueOne(outputIndex, out TItem? item))
				throw new CoreCollectionIsEmptyException();
			return item;
		}

		/// <summary>
		/// Advances only this output's pointer. The shared storage shrinks via DetectCount only
		/// once no other reader and no entry point still covers the item.
		/// </summary>
		private bool DequeueOne(
			int outputIndex,
			[MB(false)] out TItem item) {
			// The pointer is a copy of the stored one. The advanced copy must be written back or
			// the dequeue has no effect.
			CoreQueueReadPointer pointer = _outputPointer[outputIndex];
			// Do not attempt to dequeue if the queue is empty.
			if (pointer.Count == 0) {
				item = default;
				return false;
			}
			// Retrieve the oldest item from the queue.
			item = _items[pointer.Index];
			// Also dequeue the item from the queue.
			_outputPointer[outputIndex] = pointer
				.Move(1, _capacity);
			// Detect an output count change.
			DetectCount();
			// Increment the output version.
			GetOutput(outputIndex)?.IncrementVersion();
			// Return a success.
			return true;
		}

		/// <summary>
		/// Peek the outermost queue item but do not dequeue.
		/// </summary>
		/// <param name="outputIndex">
		/// The index of the output.
		/// </param>
		/// <param name="item">
		/// The item to peek. If this method returns <see langword="false"/>
		/// then the value is default(<typeparamref name="TItem"/>).
		/// </param>
		/// <returns>
		/// <see langword="true"/> if an item was peeked, otherwise
		/// <see langword="false"/>.
		/// </returns>
		protected virtual bool Peek(
			int outputIndex,
			[MB(false)] out TItem item) {
			// Do not peek if the queue is empty.
			(int indexRead, int count) = _outputPointer[outputIndex];
			if (count == 0) {
				item = default;
				return false;
			}
			// Peek the oldest item from the queue.
			item = _items[indexRead];
			return true;
		}

		/// <summary>
		/// Peek the outermost queue item but do not dequeue.
		/// </summary>
		/// <param name="outputIndex">
		/// The index of the output.
		/// </param>
		/// <returns>
		/// The item that was peeked.
		/// </returns>
		/// <exception cref="CoreCollectionIsEmptyException">
		/// The queue is empty.
		/// </exception>
		protected virtual TItem Peek(int outputIndex) {
			// Do not peek if the queue is empty.
			(int indexRead, int count) = _outputPointer[outputIndex];
			if (count == 0)
				throw new CoreCollectionIsEmptyException();
			// Peek the oldest item from the queue.
			return _items[indexRead];
		}

		/// <summary>
		/// Peeks a specific number of items of the queue output
		/// and copies them to the specified array, starting at
		/// the specified index. If there are not enough items
		/// in the queue output then the rest of the specified
		/// array is not modified.
		/// </summary>
		/// <param name="outputIndex">
		/// The index of the output.
		/// </param>
		/// <param name="buffer">
		/// The buffer to copy the items to.
		/// The buffer must be large enough to hold the requested
		/// <paramref name="count"/> items at the specified
		/// <paramref name="offset"/>.
		/// </param>
		/// <param name="offset">
		/// The offset in the buffer to start copying the
		/// items to.
		/// </param>
		/// <param name="count">
		/// The number of items to get and copy.
		/// </param>
		/// <returns>
		/// The number of items that were copied to the
		/// buffer.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="buffer"/> is <see langword="null"/>.
		/// </exception>
		/// <exception cref="CoreArgumentValueTooLowException">
		/// <paramref name="offset"/> is less than <c>0</c> or
		/// <paramref name="count"/> is less than <c>0</c>.
		/// </exception>
		/// <exception cref="CoreArgumentValueTooHighException">
		/// <paramref name="offset"/> is higher than
		/// the <paramref name="buffer"/> length or
		/// <paramref name="count"/> is higher than then
		/// <paramref name="buffer"/> length minus
		/// the <paramref name="offset"/>.
		/// </exception>
		protected virtual int Peek(
			int outputIndex,
			TItem[] buffer,
			int offset,
			int count) {
			// Validate the parameters.
			if (buffer == null)
				throw new ArgumentNullException(nameof(buffer));
			if (offset < 0)
				throw new CoreArgumentValueTooLowException(
					nameof(offset), offset, 0);
			if (offset > buffer.Length)
				throw new CoreArgumentValueTooHighException(
					nameof(offset), offset, buffer.Length);
			if (count < 0)
				throw new CoreArgumentValueTooLowException(
					nameof(count), count, 0);
			// The buffer is validated against the requested count, not the available count, so a
			// request the buffer cannot hold fails even when fewer items are queued.
			if (count > buffer.Length - offset)
				throw new CoreArgumentValueTooHighException(
					nameof(count), count, buffer.Length - offset);
			// Get the peekable count.
			(int indexRead, int countTotal) =
				_outputPointer[outputIndex];
			// Limit the count in case the queue has less items than requested.
			if (count > countTotal)
				count = countTotal;
			// Do nothing if the calculated count that can
			// be read from the queue is zero or less.
			if (count <= 0)
				return 0;
			// Copy the requested items to the buffer.
			int countAfterReadIndex = Math.Min(Math.Min(
					_capacity - indexRead,
					countTotal),
				count);
			// For example, with capacity 8, read index 6 and 5 items requested, 2 are copied from
			// slots 6 and 7 and 3 wrapped items from slots 0 to 2.
			int countWrap = count - countAfterReadIndex;
			// Copy the continuous items if there are any.
			Array.Copy(_items, indexRead,
				// Put them into the buffer.
				buffer, offset, countAfterReadIndex);
			// Copy the wrapped items if there are any.
			if (countWrap != 0)
				Array.Copy(_items, 0,
					// Put them into the buffer.
					buffer, offset + countAfterReadIndex, countWrap);
			// Return the number of items that were copied.
			return count;
		}

		/// <summary>
		/// Skips a specific number of items.
		/// This removes items from the queue output.
		/// </summary>
		/// <param name="outputIndex">
		/// The index of the output.
		/// </param>
		/// <param name="count">
		/// The number of items to skip.
		/// </param>
		/// <returns>
		/// The number of items that were skipped.
		/// If this value is less than <paramref name="count"/>
		/// then the queue output contained less items than
		/// specified by <paramref name="count"/>.
		/// If an entry point is set then this operation is ignored
		/// and returns zero.
		/// </returns>
		protected virtual int Skip(int outputIndex, int count) {
			return SkipInternal(outputIndex, count);
		}

		/// <summary>
		/// Skips an item or at most fails
		/// because the queue output is empty.
		/// This removes an item from the queue output.
		/// </summary>
		/// <param name="outputIndex">
		/// The index of the output.
		/// </param>
		/// <returns>
		/// <see langword="true"/> if an item was removed;
		/// <see langword="false"/> if the queue was empty.
		/// If an entry point is set then this operation is ignored
		/// and returns <see langword="false"/>.
		/// </returns>
		protected virtual bool Skip(int outputIndex) {
			// A single skip is a skip of count 1, reported as whether anything was removed.
			return SkipInternal(outputIndex, 1) != 0;
		}

		private int SkipInternal(int outputIndex, int count) {
			CoreQueueReadPointer pointer = _outputPointer[outputIndex];
			// Check count, if it is higher than the
			// actual number of items, then reduce it.
			int actualCount = pointer.Count;
			// Requests larger than the output's unread count are clamped, and zero or negative
			// requests skip nothing and leave storage and version untouched.
			if (count > actualCount)
				count = actualCount;
			// Do nothing if count is zero or below.
			if (count <= 0)
				return 0;
			// Move the pointer forwards.
			_outputPointer[outputIndex] = pointer.Move(
				// How many items to skip.
				count,
				// The capacity to adjust for wrapping.
				_capacity);
			// Detect an output count change.
			DetectCount();
			// Increment the output version.
			GetOutput(outputIndex)?.IncrementVersion();
			// Return the actual skipped item count.
			return count;
		}

		/// <summary>
		/// Copies formerly received items to the given <paramref name="array"/>.
		/// To receive items the caller must use any of the
		/// <see cref="Peek(int, out TItem)"/> or
		/// <see cref="Dequeue(int, out TItem)"/> methods.
		/// Data is copied from <paramref name="index"/> to
		/// <paramref name="arrayIndex"/> for the length <paramref name="count"/>.
		/// All parameters are stable and never change their semantics
		/// although the queue output data has changed.
		/// </summary>
		/// <param name="outputIndex">
		/// The index of the output.
		/// </param>
		/// <param name="index">
		/// The start index of the data to copy to the <paramref name="array"/>.
		/// </param>
		/// <param name="array">
		/// The array to copy the data to.
		/// </param>
		/// <param name="arrayIndex">
		/// The start index to copy the data to in the <paramref name="array"/>.
		/// </param>
		/// <param name="count">
		/// The number of items to copy from the queue output.
		/// </param>
		protected virtual void CopyTo(
			int outputIndex,
			int index,
			TItem[] array,
			int arrayIndex,
			int count) {
			// Copy all items to the specified array.
			(int indexRead, int totalCount) =
				_outputPointer[outputIndex];
			CopyToInternal(index, array,
				arrayIndex, count, indexRead, totalCount);
		}

		/// <summary>
		/// Copies the entire queue output to an compatible one-dimensional
		/// array, starting at the beginning of the target array.
		/// </summary>
		/// <param name="outputIndex">
		/// The index of the output.
		/// </param>
		/// <param name="array">
		/// The buffer to copy the items to.
		/// </param>
		protected virtual void CopyTo(
			int outputIndex,
			TItem[] array) {
			(int indexRead, int countTotal) =
				_outputPointer[outputIndex];
			CopyToInternal(0, array,
				0, countTotal, indexRead, countTotal);
		}

		/// <summary>
		/// Copies the entire queue output to a compatible one-dimensional
		/// array, starting at the specified target index.
		/// </summary>
		/// <param name="outputIndex">
		/// The index of the output.
		/// </param>
		/// <param name="array">
		/// The buffer to copy the items to.
		/// </param>
		/// <param name="arrayIndex">
		/// The index in <paramref name="array"/> at which
		/// the copying begins.
		/// </param>
		protected virtual void CopyTo(
			int outputIndex,
			TItem[] array,
			int arrayIndex) {
			(int indexRead, int countTotal) =
				_outputPointer[outputIndex];
			CopyToInternal(0, array,
				arrayIndex, countTotal, indexRead, countTotal);
		}

		/// <summary>
		/// Copies formerly received items to the given <paramref name="array"/>.
		/// To receive items the caller must use any of the
		/// <see cref="Peek(int, out TItem?)"/> or
		/// <see cref="Dequeue(int, out TItem?)"/> methods.
		/// Data is copied from <paramref name="index"/> to
		/// <paramref name="arrayIndex"/> for the length <paramref name="count"/>.
		/// All parameters are stable and never change their semantics
		/// although the queue data has changed.
		/// </summary>
		/// <param name="outputIndex">
		/// The index of the output.
		/// </param>
		/// <param name="index">
		/// The start index of the data to copy to the <paramref name="array"/>.
		/// </param>
		/// <param name="array">
		/// The array to copy the data to.
		/// </param>
		/// <param name="arrayIndex">
		/// The start index to copy the data to in the <paramref name="array"/>.
		/// </param>
		/// <param name="count">
		/// The number of items to copy from the queue output.
		/// </param>
		protected virtual void CopyTo(
			int outputIndex,
			int index,
			Array array,
			int arrayIndex,
			int count) {
			// Copy all items to the specified array.
			(int indexRead, int countTotal) =
				_outputPointer[outputIndex];
			// The cast requires an array of exactly TItem-compatible element type. Any other Array
			// fails with an InvalidCastException before validation.
			CopyToInternal(index, (TItem[])array,
				arrayIndex, count, indexRead, countTotal);
		}

		/// <summary>
		/// Copies the entire queue output to a compatible one-dimensional
		/// array, starting at the specified target index.
		/// </summary>
		/// <param name="outputIndex">
		/// The index of the output.
		/// </param>
		/// <param name="array">
		/// The buffer to copy the items to.
		/// </param>
		/// <param name="arrayIndex">
		/// The index in <paramref name="array"/> at which
		/// the copying begins.
		/// </param>
		protected virtual void CopyTo(
			int outputIndex,
			Array array,
			int arrayIndex) {
			(int indexRead, int countTotal) =
				_outputPointer[outputIndex];
			CopyToInternal(0, (TItem[])array,
				arrayIndex, countTotal, indexRead, countTotal);
		}

		/// <summary>
		/// Copies the entire queue output to a compatible one-dimensional
		/// array, starting at the beginning of the target array.
		/// </summary>
		/// <param name="outputIndex">
		/// The index of the output.
		/// </param>
		/// <param name="array">
		/// The buffer to copy the items to.
		/// </param>
		protected virtual void CopyTo(
			int outputIndex,
			Array array) {
			(int indexRead, int countTotal) =
				_outputPointer[outputIndex];
			CopyToInternal(0, (TItem[])array,
				0, countTotal, indexRead, countTotal);
		}

		private void CopyToInternal(
			int index,
			TItem[] array,
			int arrayIndex,
			int count,
			int indexRead,
			int outputCount) {
			// Validate the index.
			if (index < 0)
				throw new CoreArgumentValueTooLowException(
					nameof(index), index, 0);
			// Validate the index.
			if (index > outputCount)
				throw new CoreArgumentValueTooHighException(
					nameof(index), index, outputCount);
			// Validate the array pointer.
			if (array is null)
				throw new ArgumentNullException(nameof(array));
			// Validate the index.
			if (arrayIndex < 0)
				throw new CoreArgumentValueTooLowException(
					nameof(arrayIndex), arrayIndex, 0);
			// Validate the index.
			if (arrayIndex > array.Length)
				throw new CoreArgumentValueTooHighException(
					nameof(arrayIndex), arrayIndex, array.Length);
			// Validate the remaining size of
			// the array to not overflow the capacity.
			int remainingLength = Math.Min(
				outputCount - index,
				array.Length - arrayIndex);
			// The requested count must fit both the items available after index and the room left
			// in the target array.
			if (count > remainingLength)
				throw new CoreArgumentValueTooHighException(
					nameof(count), count, remainingLength);
			// Ignore this copy request if the count is zero.
			if (count == 0)
				return;
			// Copy the output as two segments to
			// support copying wrapped output items.
			int indexStart = (indexRead + index) % _capacity;
			int range1 = Math.Min(count, _capacity - indexStart);
			// Recalculate the count of the second range.
			int range2 = count - range1;
			if (range1 != 0)
				Array.Copy(_items, indexStart,
					// Put them into the buffer.
					array, arrayIndex, range1);
			if (range2 != 0)
				Array.Copy(_items, 0,
					// Put them into the buffer.
					array, arrayIndex + range1, range2);
		}

		/// <summary>
		/// Invokes the <paramref name="itemCallback"/> for each
		/// item in the queue output.
		/// </summary>
		/// <param name="outputIndex">
		/// The index of the output.
		/// </param>
		/// <param name="itemCallback">
		/// The method to call for items.
		/// </param>
		/// <returns>
		/// The number of items that were iterated.
		/// </returns>
		protected int ForEach(
			int outputIndex,
			Action<TItem> itemCallback) {
			// Validate the argument.
			if (itemCallback == null)
				throw new ArgumentNullException(nameof(itemCallback));
			// Get the output instance.
			Output output = GetOutput(outputIndex) ??
				throw new ObjectDisposedException(nameof(Output));
			// Iterate over all remaining items in the queue.
			(int indexRead, int count) =
				_outputPointer[outputIndex];
			// Process all items, but break automatically if the
			// end of the queue is reached (i++ >= Count).
			int processedCounter = 0;
			// The version is snapshotted before the loop. A callback that dequeues, skips or
			// enqueues changes the version and makes the next iteration throw instead of reading
			// shifted slots.
			int localVersion = output.Version;
			for (int i = 0; i < count; ++i) {
				// Test for a change of the version.
				if (localVersion != output.Version)
					throw new CoreCollectionChangedException();
				// Get the actual item from the array.
				TItem item = _items[(indexRead + i) % _capacity];
				// Process the item.
				itemCallback.Invoke(item);
				// Increment the processed item counter.
				++processedCounter;
			}
			// Return the count of all processed/iterated items.
			GC.KeepAlive(output);
			// Outputs are held only through weak references. The output must stay reachable until
			// the loop ends, or its finalizer could dispose it and reset its slot mid-iteration.
			return processedCounter;
		}

		/// <summary>
		/// Invokes the <paramref name="itemCallback"/> for each
		/// item in the queue output.
		/// </summary>
		/// <param name="outputIndex">
		/// The index of the output.
		/// </param>
		/// <param name="itemCallback">
		/// The method to call for items.
		/// </param>
		/// <param name="skipItem">
		/// The method to skip specific items.
		/// </param>
		/// <returns>
		/// The number of items that were iterated.
		/// </returns>
		protected virtual int ForEach(
			int outputIndex,
			Action<TItem> itemCallback,
			Func<TItem, bool> skipItem) {
			// Validate the arguments.
			if (itemCallback == null)
				throw new ArgumentNullException(nameof(itemCallback));
			if (skipItem == null)
				throw new ArgumentNullException(nameof(skipItem));
			// Get the output instance.
			Output output = GetOutput(outputIndex) ??
				throw new ObjectDisposedException(nameof(Output));
			// Iterate over all remaining items in the queue.
			(int indexRead, int count) =
				_outputPointer[outputIndex];
			// Process all items, but break automatically if the
			// end of the queue is reached (i++ >= Count).
			int processedCounter = 0;
			// The version is snapshotted so that changes made inside either callback end the loop
			// with an exception.
			int localVersion = output.Version;
			for (int i = 0; i < count; ++i) {
				// Test for a change of the version.
				if (localVersion != output.Version)
					throw new CoreCollectionChangedException();
				// Get the actual item from the array.
				TItem item = _items[(indexRead + i) % _capacity];
				// Determine if the item shall be skipped.
				if (skipItem.Invoke(item))
					continue;
				// Process the item.
				itemCallback.Invoke(item);
				// Increment the processed item counter.
				++processedCounter;
			}
			// Return the count of all processed/iterated items.
			GC.KeepAlive(output);
			return processedCounter;
		}

		/// <summary>
		/// Invokes the <paramref name="itemCallback"/> for each
		/// item in the queue output.
		/// </summary>
		/// <param name="outputIndex">
		/// The index of the output.
		/// </param>
		/// <param name="itemCallback">
		/// The method to call for items.
		/// </param>
		/// <param name="skipItem">
		/// The method to skip specific items.
		/// </param>
		/// <param name="breakCondition">
		/// The method that tells this foreach loop to break.
		/// </param>
		/// <param name="cancelled">
		/// Indicates whether the execution was canceled by
		/// <paramref name="breakCondition"/> or not.
		/// </param>
		/// <returns>
		/// The number of items that were iterated.
		/// </returns>
		protected virtual int ForEach(
			int outputIndex,
			Action<TItem> itemCallback,
			Func<TItem, bool> skipItem,
			Func<bool> breakCondition,
			out bool cancelled) {
			// Validate the arguments.
			if (itemCallback == null)
				throw new ArgumentNullException(nameof(itemCallback));
			if (skipItem == null)
				throw new ArgumentNullException(nameof(skipItem));
			if (breakCondition == null)
				throw new ArgumentNullException(nameof(breakCondition));
			// Get the output instance.
			Output output = GetOutput(outputIndex) ??
				throw new ObjectDisposedException(nameof(Output));
			// Iterate over all remaining items in the queue.
			(int indexRead, int count) =
				_outputPointer[outputIndex];
			// Too much overhead here, so we handle
			// it the first, additional time as fast-path.
			if (breakCondition.Invoke()) {
				// The break condition is checked once before the first item, so an already-met
				// condition returns without reading anything.
				cancelled = true;
				return 0;
			}
			cancelled = false;
			// Process all items, but break automatically if the
			// end of the queue is reached (i++ >= Count).
			int processedCounter = 0;
			// The version is snapshotted after the up-front break check, so only changes made
			// during the loop are detected.
			int localVersion = output.Version;
			for (int i = 0; i < count; ++i) {
				// Test for a change of the version.
				if (localVersion != output.Version)
					throw new CoreCollectionChangedException();
				// Get the actual item from the array.
				TItem item = _items[(indexRead + i) % _capacity];
				// Determine if the item shall be skipped.
				if (!skipItem.Invoke(item)) {
					// Process the item.
					itemCallback.Invoke(item);
					// Increment the processed item counter.
					++processedCounter;
				}
				// Test for break condition.
				if (breakCondition.Invoke()) {
					cancelled = true;
					break;
				}
			}
			// Return the count of all processed/iterated items.
			GC.KeepAlive(output);
			return processedCounter;
		}

		/// <summary>
		/// Invokes the <paramref name="itemCallback"/> for each
		/// item in the queue.
		/// </summary>
		/// <param name="outputIndex">
		/// The index of the output.
		/// </param>
		/// <param name="itemCallback">
		/// The method to call for items.
		/// </param>
		/// <param name="breakCondition">
		/// The method that tells this foreach loop to break.
		/// </param>
		/// <param name="cancelled">
		/// Indicates whether the execution was canceled by
		/// <paramref name="breakCondition"/> or not.
		/// </param>
		/// <returns>
		/// The number of items that were iterated.
		/// </returns>
		protected virtual int ForEach(
			int outputIndex,
			Action<TItem> itemCallback,
			Func<bool> breakCondition,
			out bool cancelled) {
			// Validate the arguments.
			if (itemCallback == null)
				throw new ArgumentNullException(nameof(itemCallback));
			if (breakCondition == null)
				throw new ArgumentNullException(nameof(breakCondition));
			// Get the output instance.
			Output output = GetOutput(outputIndex) ??
				throw new ObjectDisposedException(nameof(Output));
			// Iterate over all remaining items in the queue.
			(int indexRead, int count) =
				_outputPointer[outputIndex];
			// Too much overhead here, so we handle
			// it the first, additional time as fast-path.
			if (breakCondition.Invoke()) {
				// The break condition is checked once before the first item, so an already-met
				// condition returns without reading anything.
				cancelled = true;
				return 0;
			}
			cancelled = false;
			// Process all items, but break automatically if the
			// end of the queue is reached (i++ >= Count).
			int processedCounter = 0;
			// The version is snapshotted after the up-front break check, so only changes made
			// during the loop are detected.
			int localVersion = output.Version;
			for (int i = 0; i < count; ++i) {
				// Test for a change of the version.
				if (localVersion != output.Version)
					throw new CoreCollectionChangedException();
				// Get the actual item from the array.
				TItem item = _items[(indexRead + i) % _capacity];
				// Process the item.
				itemCallback.Invoke(item);
				// Increment the processed item counter.
				++processedCounter;
				// Test for break condition.
				if (breakCondition.Invoke()) {
					cancelled = true;
					break;
				}
			}
			// Return the count of all processed/iterated items.
			GC.KeepAlive(output);
			return processedCounter;
		}

		/// <summary>
		/// Invokes the <paramref name="itemCallback"/> for each
		/// item in the queue.
		/// </summary>
		/// <param name="outputIndex">
		/// The index of the output.
		/// </param>
		/// <param name="itemCallback">
		/// The method to call for items.
		/// If this <paramref name="itemCallback"/> returns
		/// <see langword="false"/> then the item
		/// is counted as skipped.
		/// </param>
		/// <param name="breakCondition">
		/// The method that tells this foreach loop to break.
		/// </param>
		/// <param name="cancelled">
		/// Indicates whether the execution was canceled by
		/// <paramref name="breakCondition"/> or not.
		/// </param>
		/// <returns>
		/// The number of items that were passed to
		/// the <paramref name="itemCallback"/> and
		/// returned <see langword="true"/>.
		/// </returns>
		protected virtual int ForEach(
			int outputIndex,
			Func<TItem, bool> itemCallback,
			Func<bool> breakCondition,
			out bool cancelled) {
			// Validate the arguments.
			if (itemCallback == null)
				throw new ArgumentNullException(nameof(itemCallback));
			if (breakCondition == null)
				throw new ArgumentNullException(nameof(breakCondition));
			// Get the output instance.
			Output output = GetOutput(outputIndex) ??
				throw new ObjectDisposedException(nameof(Output));
			// Iterate over all remaining items in the queue.
			(int indexRead, int count) =
				_outputPointer[outputIndex];
			// Too much overhead here, so we handle
			// it the first, additional time as fast-path.
			if (breakCondition.Invoke()) {
				// The break condition is checked once before the first item, so an already-met
				// condition returns without reading anything.
				cancelled = true;
				return 0;
			}
			cancelled = false;
			// Process all items, but break automatically if the
			// end of the queue is reached (i++ >= Count).
			int processedCounter = 0;
			// The version is snapshotted after the up-front break check, so only changes made
			// during the loop are detected.
			int localVersion = output.Version;
			for (int i = 0; i < count; ++i) {
				// Test for a change of the version.
				if (localVersion != output.Version)
					throw new CoreCollectionChangedException();
				// Get the actual item from the array.
				TItem item = _items[(indexRead + i) % _capacity];
				// Process the item.
				if (itemCallback.Invoke(item))
					// Increment the processed item counter.
					++processedCounter;
				// Test for break condition.
				if (breakCondition.Invoke()) {
					cancelled = true;
					break;
				}
			}
			// Return the count of all processed/iterated items.
			GC.KeepAlive(output);
			return processedCounter;
		}

		/// <summary>
		/// Invokes the <paramref name="itemCallback"/> for each
		/// item in the queue.
		/// </summary>
		/// <param name="outputIndex">
		/// The index of the output.
		/// </param>
		/// <param name="itemCallback">
		/// The method to call for items.
		/// If this <paramref name="itemCallback"/> returns
		/// <see langword="false"/> then the item
		/// is counted as skipped.
		/// </param>
		/// <returns>
		/// The number of items that were passed to
		/// the <paramref name="itemCallback"/> and
		/// returned <see langword="true"/>.
		/// </returns>
		protected virtual int ForEach(
			int outputIndex,
			Func<TItem, bool> itemCallback) {
			// Validate the argument.
			if (itemCallback == null)
				throw new ArgumentNullException(nameof(itemCallback));
			// Get the output instance.
			Output output = GetOutput(outputIndex) ??
				throw new ObjectDisposedException(nameof(Output));
			// Iterate over all remaining items in the queue.
			(int indexRead, int count) =
				_outputPointer[outputIndex];
			// Process all items, but break automatically if the
			// end of the queue is reached (i++ >= Count).
			int processedCounter = 0;
			// The version is snapshotted before the loop, so a callback that modifies this output
			// ends the iteration with an exception.
			int localVersion = output.Version;
			for (int i = 0; i < count; ++i) {
				// Test for a change of the version.
				if (localVersion != output.Version)
					throw new CoreCollectionChangedException();
				// Get the actual item from the array.
				TItem item = _items[(indexRead + i) % _capacity];
				// Process the item.
				if (itemCallback.Invoke(item))
					++processedCounter;
			}
			// Return the count of all processed/iterated items.
			GC.KeepAlive(output);
			return processedCounter;
		}

		#endregion


		#region Entry Points

		/// <summary>
		/// Resets an active entry point. After reset, the queue output
		/// continues iterating from the first enqueued item
		/// until the end of the queue.
		/// </summary>
		/// <remarks>
		/// Once <see cref="IsFull"/> is <see langword="true"/> then
		/// the capacity is not resized down again to fit the iterable
		/// items unless <see cref="Trim()"/> is called manually
		/// inside the application.
		/// </remarks>
		protected virtual void ResetEntryPoint() {
			// Reset the entry-pointer.
			_hasEntryPoint = false;
			// Dropping the entry point means it no longer keeps older items alive, so DetectCount
			// may release them right away.
			_entryPointer = default;
			// Mark all items behind the former entry point
			// automatically as dequeued.
			DetectCount();
		}

		void Fluent.ICoreQueueSetEntryPointSetter<TItem>.Reset()
			=> ResetEntryPoint();

		void Fluent.ICoreQueueSetEntryPointSetter.Reset()
			=> ResetEntryPoint();

		/// <summary>
		/// Sets the entry point after the last enqueued item in the
		/// queue, to iterate over all newly enqueued items.
		/// Items that were enqueued before are skipped although they
		/// still exist in the queue.
		/// </summary>
		protected virtual void SetEntryPoint() {
			_hasEntryPoint = true;
			// The entry point starts empty at the write position and grows as items are enqueued,
			// so outputs created later begin at the first item enqueued after this call.
			_entryPointer = new CoreQueueReadPointer(_writeIndex, 0);
			// Mark all items behind the entry-point
			// automatically as dequeued.
			DetectCount();
		}

		/// <summary>
		/// Sets the entry point before enqueueing new data.
		/// This example sets the first item to be read on the next enqueue operation.
		/// 
		/// Example:
		/// queue.EntryPoint.SetBefore(() => queue.Enqueue([1,2,3]));
		/// queue.EntryPoint.SetBefore(_ => _.Enqueue([1,2,3]));
		/// queue.EntryPoint.SetBefore(c => c.Enqueue(1)
		///		.Enqueue(2)
		///		.Enqueue(3));
		/// </summary>
		protected virtual void SetEntryPointBefore(
			Action<ICoreQueueInput<TItem>> appendData) {
			// Validate the parameter.
			if (appendData is null)
				throw new ArgumentNullException(nameof(appendData));
			// Set the entry-point.
			_hasEntryPoint = true;
			// The entry point must be placed before appendData runs. IncreaseCount then extends it
			// over exactly the items the callback enqueues, and having an entry point also makes
			// AcceptsItems accept them even when there is no output.
			_entryPointer = new CoreQueueReadPointer(_writeIndex, 0);
			// Enqueue new items.
			appendData.Invoke(this);
			// Mark all items behind the entry-point
			// as dequeued automatically.
			DetectCount();
		}

		/// <summary>
		/// Sets the entry point before enqueueing new data.
		/// This example sets the first item to be read on the next enqueue operation.
		/// 
		/// Example:
		/// queue.EntryPoint.SetBefore(() => queue.Enqueue([1,2,3]));
		/// queue.EntryPoint.SetBefore(_ => _.Enqueue([1,2,3]));
		/// queue.EntryPoint.SetBefore(c => c.Enqueue(1)
		///		.Enqueue(2)
		///		.Enqueue(3));
		/// </summary>
		protected virtual void SetEntryPointBefore(
			Action<ICoreQueueInput> appendData) {
			// Validate the parameter.
			if (appendData is null)
				throw new ArgumentNullException(nameof(appendData));
			// Set the entry-point.
			_hasEntryPoint = true;
			// The entry point must be placed before appendData runs, so it covers exactly the
			// items the callback enqueues.
			_entryPointer = new CoreQueueReadPointer(_writeIndex, 0);
			// Enqueue new items.
			appendData.Invoke(this);
			// Mark all items behind the entry-point
			// as dequeued automatically.
			DetectCount();
		}

		void Fluent.ICoreQueueSetEntryPointSetter<TItem>.Set()
			=> SetEntryPoint();

		void Fluent.ICoreQueueSetEntryPointSetter.Set()
			=> SetEntryPoint();

		void Fluent.ICoreQueueSetEntryPointSetter<TItem>.SetBefore(
			Action<ICoreQueueInput<TItem>> appendData)
			=> SetEntryPointBefore(appendData);

		void Fluent.ICoreQueueSetEntryPointSetter.SetBefore(
			Action<ICoreQueueInput> appendData)
			=> SetEntryPointBefore(appendData);

		#endregion

	}


}

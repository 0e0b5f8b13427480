/*
 * Renders one logging entry as a boxed two-column text block and writes it to a TextWriter in a
 * single Write call. The three public Append overloads each turn their entry's message and/or
 * exception into a TextReader and pass it to the private Append. The private Append queues
 * left-column header rows (entry time, counter, time since start, time since last entry) and
 * right-column content rows (caller info, data size, sorted properties, message lines), then
 * interleaves them row by row under a level/score title line. A pooled SharedBuffer holds the
 * queues and the StringBuilder for one call and is recycled in a finally block. The formatting
 * options are settable properties read on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using quatelor.Framework.Enums;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
	public sealed class CoreLoggingEntryFixedTextFormatter : ICoreLoggingEntryFixedTextFormatter
	{
		private readonly ICoreBinaryOperationsHelper _binaryOperationsHelper;
		private readonly ICoreTimeFormatProvider _timeFormatProvider;
		private readonly ICoreDataSizeHelper _dataSizeHelper;
		private readonly ICoreLoggingScoreProvider _loggingScoreProvider;
		private readonly ICoreInstancePool<SharedBuffer> _stateInstancePool;

		/// <summary>
		/// Returns null when the entry has no message; the using block in the public Append accepts
		/// null and the private Append skips a null reader, so the entry is rendered without
		/// message rows.
		/// </summary>
		private static System.IO.TextReader CreateTextReader(ICoreLoggingMessageEntry entry)
		{
			string message = entry.Message;
			if (message == null)
			{
				return null;
			}
			return new System.IO.StringReader(message);
		}

		private static System.IO.TextReader CreateTextReader(ICoreLoggingExceptionEntry entry)
		{
			return new System.IO.StringReader(entry.Exception.ToString());
		}

		/// <summary>
		/// With a message, the text is the message, a newline, then the exception's ToString; a
		/// null message yields the exception text alone. An empty message is not null, so it still
		/// produces a leading empty row.
		/// </summary>
		private static System.IO.TextReader CreateTextReader(ICoreLoggingExceptionMessageEntry entry)
		{
			Exception exception = entry.Exception;
			string message = entry.Message;
			return new System.IO.StringReader(message is null ? exception.ToString() : $"{message}{Environment.NewLine}{exception}");
		}

		public eCoreTriState UseUtc { get; set; }

		public int NumberOfDecimalPlacesEntryTime { get; set; }

		public int NumberOfDecimalPlacesTimeSinceStart { get; set; }

		public int NumberOfDecimalPlacesTimeSinceLastEntry { get; set; }

		public CoreLoggingEntryFixedTextFormatter(ICoreBinaryOperationsHelper binaryOperationsHelper, ICoreInstancePoolFactory instancePoolFactory, ICoreTimeFormatProvider timeFormatProvider, ICoreDataSizeHelper dataSizeHelper, ICoreLoggingScoreProvider loggingScoreProvider)
		{
			if (binaryOperationsHelper == null)
			{
				throw new ArgumentNullException(nameof(binaryOperationsHelper));
			}
			if (instancePoolFactory == null)
			{
				throw new ArgumentNullException(nameof(instancePoolFactory));
			}
			if (timeFormatProvider == null)
			{
				throw new ArgumentNullException(nameof(timeFormatProvider));
			}
			if (dataSizeHelper == null)
			{
				throw new ArgumentNullException(nameof(dataSizeHelper));
			}
			if (loggingScoreProvider == null)
			{
				throw new ArgumentNullException(nameof(loggingScoreProvider));
			}
			_binaryOperationsHelper = binaryOperationsHelper;
			_timeFormatProvider = timeFormatProvider;
			_dataSizeHelper = dataSizeHelper;
			_loggingScoreProvider = loggingScoreProvider;
			// The pool is given SharedBuffer.Cleanup, which empties both queues and the builder,
			// so a recycled buffer carries no rows or text into the next entry.
			_stateInstancePool = instancePoolFactory.CreateInstancePool<SharedBuffer>(null, 0, null, null, SharedBuffer.Cleanup, true);
			// Defaults: the format provider's default UTC handling, three decimal places for the
			// entry time and the time since start, six for the time since the last entry.
			UseUtc = eCoreTriState.UseDefault;
			NumberOfDecimalPlacesEntryTime = 3;
			NumberOfDecimalPlacesTimeSinceStart = 3;
			NumberOfDecimalPlacesTimeSinceLastEntry = 6;
		}

		public void Append(System.IO.TextWriter writer, ICoreLoggingMessageEntry entry)
		{
			using (System.IO.TextReader messageReader = CreateTextReader(entry))
			{
				Append(writer, entry, messageReader);
			}
		}

		public void Append(System.IO.TextWriter writer, ICoreLoggingExceptionEntry entry)
		{
			using (System.IO.TextReader messageReader = CreateTextReader(entry))
			{
				Append(writer, entry, messageReader);
			}
		}

		public void Append(System.IO.TextWriter writer, ICoreLoggingExceptionMessageEntry entry)
		{
			using (System.IO.TextReader messageReader = CreateTextReader(entry))
			{
				this.Append(writer, entry, messageReader);
			}
		}

		/// <summary>
		/// Rows are gathered before anything is output: content rows are queued as caller info,
		/// data size, properties, then message, while header rows are queued with their greatest
		/// width tracked so every left cell can be padded to one column.
		/// </summary>
		private void Append(System.IO.TextWriter writer, ICoreLoggingEntry entry, System.IO.TextReader messageReader)
		{
			SharedBuffer instance = _stateInstancePool.GetInstance();
			try
			{
				// Each caller-info line becomes its own content row; a missing CallerInfo or a
				// null reader adds none.
				System.IO.TextReader callerInfoTextReader = entry.CallerInfo?.CreateTextReader(entry.CultureInfo);
				if (callerInfoTextReader != null)
				{
					using (callerInfoTextReader)
					{
						string callerInfoLine;
						while ((callerInfoLine = callerInfoTextReader.ReadLine()) != null)
						{
							instance.ContentRows.Enqueue(callerInfoLine);
						}
					}
				}
				if (entry.Data != null && entry.Data.Length != 0)
				{
					// Total byte count across all data arrays, with null arrays counting as zero;
					// arrays of 3 bytes, null and 5 bytes give 8. Only the size is shown, never
					// the bytes.
					int dataLength = entry.Data.Sum((byte[] x) => (x != null) ? x.Length : 0);
					instance.ContentRows.Enqueue("Data: " + _dataSizeHelper.ToString(dataLength, entry.CultureInfo));
				}
				IEnumerable<KeyValuePair<string, string>> properties = entry.Properties;
				if (properties != null)
				{
					// Sorting case-insensitively first and then ordinally makes the order
					// deterministic for keys that differ only in case: "Key" comes before "key"
					// because 'K' sorts below 'k' ordinally.
					properties = properties
						.OrderBy(x => x.Key, StringComparer.OrdinalIgnoreCase)
						.ThenBy(x => x.Key, StringComparer.Ordinal);
					instance.ContentRows.Enqueue(from x in properties
						select x.Key + "=" + x.Value);
				}
				string text;
				if (messageReader != null)
				{
					while ((text = messageReader.ReadLine()) != null)
					{
						instance.ContentRows.Enqueue(text);
					}
				}
				ICoreLoggingEvent loggingEvent = entry.LoggingEvent;
				ICoreLoggingProduct product = loggingEvent.Product;
				// headerWidth ends as the longest of the four header rows and the level/score
				// title; every left cell is padded to it.
				int headerWidth = 0;
				CoreLoggingTime loggingTime = entry.LoggingTime;
				text = _timeFormatProvider.ToString(loggingTime.Time, null, UseUtc, NumberOfDecimalPlacesEntryTime, NumberOfDecimalPlacesEntryTime, entry.CultureInfo, null);
				headerWidth = Math.Max(headerWidth, text.Length);
				instance.HeaderRows.Enqueue(text);
				text = "i=" + loggingTime.Counter.ToString("N0", entry.CultureInfo);
				headerWidth = Math.Max(headerWidth, text.Length);
				instance.HeaderRows.Enqueue(text);
				text = "s≈" + _timeFormatProvider.ToString(loggingTime.TimeSinceLoggingStart, null, NumberOfDecimalPlacesTimeSinceStart, NumberOfDecimalPlacesTimeSinceStart, entry.CultureInfo);
				headerWidth = Math.Max(headerWidth, text.Length);
				instance.HeaderRows.Enqueue(text);
				text = "l≈" + _timeFormatProvider.ToString(loggingTime.TimeSinceLastEntry, null, NumberOfDecimalPlacesTimeSinceLastEntry, NumberOfDecimalPlacesTimeSinceLastEntry, entry.CultureInfo);
				headerWidth = Math.Max(headerWidth, text.Length);
				instance.HeaderRows.Enqueue(text);
				// The level/score text is measured but not queued: it becomes the title of the
				// first output line instead of sitting in the left column.
				text = $"[{loggingEvent.Level.ToString().ToUpper(entry.CultureInfo)}]({_loggingScoreProvider.CalculateScore(entry.LoggingEvent.Level, entry.LoggingEvent.Priority).ToString("N0", entry.CultureInfo)})";
				headerWidth = Math.Max(headerWidth, text.Length);
				string value = new string(' ', headerWidth);
				// Padding with '─' and then appending "─┐" lines the corner up with the " │ "
				// separators: with headerWidth 23, '┐' lands at index 24, the same index as '│' in
				// every later row.
				instance.StringBuilder.Append(text.PadRight(headerWidth, '─'));
				instance.StringBuilder.Append("─┐");
				// The first header row, the entry time, shares the second output line with the
				// product name, event name, combined code and tags.
				bool hasLeft = instance.HeaderRows.Dequeue(out text);
				text = (hasLeft ? text.PadRight(headerWidth) : value);
				instance.StringBuilder.AppendLine();
				instance.StringBuilder.Append(text);
				instance.StringBuilder.Append(" │ ");
				instance.StringBuilder.Append(product.ProductName);
				instance.StringBuilder.Append(", ");
				instance.StringBuilder.Append(loggingEvent.EventName);
				instance.StringBuilder.Append(", ");
				instance.StringBuilder.Append("0x");
				// The product and event codes joined by the binary helper are shown as one
				// 16-digit hexadecimal value.
				long code = _binaryOperationsHelper.Join(entry.LoggingEvent.Product.ProductCode, loggingEvent.EventCode);
				instance.StringBuilder.Append(code.ToString("X16", entry.CultureInfo));
				string[] tags = entry.Tags;
				if (tags != null)
				{
					for (int i = 0; i < tags.Length; i++)
					{
						string tag = tags[i];
						// Blank or whitespace-only tags are skipped; within a tag, non-empty lines
						// are joined with '/', and each tag is preceded by ", ". A tag with lines
						// a and b, a tag " " and a tag c render as ", a/b, c".
						if (string.IsNullOrWhiteSpace(tag))
						{
							continue;
						}
						bool isFirstTagLine = true;
						using (System.IO.StringReader stringReader = new System.IO.StringReader(tag))
						{
							string tagLine;
							while ((tagLine = stringReader.ReadLine()) != null)
							{
								if (tagLine.Length != 0)
								{
									if (isFirstTagLine)
									{
										isFirstTagLine = false;
										instance.StringBuilder.Append(", ");
									}
									else
									{
										instance.StringBuilder.Append('/');
									}
									instance.StringBuilder.Append(tagLine);
								}
							}
						}
					}
				}
				// Each content row is paired with the next remaining header row; once header rows
				// run out, the blank value string keeps the separator in its column.
				while (instance.ContentRows.Dequeue(out var contentRow))
				{
					hasLeft = instance.HeaderRows.Dequeue(out text);
					text = (hasLeft ? text.PadRight(headerWidth) : value);
					instance.StringBuilder.AppendLine();
					instance.StringBuilder.Append(text);
					instance.StringBuilder.Append(" │ ");
					instance.StringBuilder.Append(contentRow);
				}
				// With fewer content rows than remaining header rows, the leftovers are printed
				// alone with a closing " │", so all four header rows appear even for an entry with
				// no content.
				while (instance.HeaderRows.Dequeue(out text))
				{
					instance.StringBuilder.AppendLine();
					instance.StringBuilder.Append(text.PadRight(headerWidth));
					instance.StringBuilder.Append(" │");
				}
				// The block is written in one call and ends without a trailing newline; if
				// anything above throws, nothing reaches the writer.
				writer.Write(instance.StringBuilder.ToString());
			}
			finally
			{
				// Recycling in finally returns the buffer to the pool even when formatting throws.
				_stateInstancePool.Recycle(instance);
			}
		}

		/// <summary>
		/// Per-call working state: the header rows, the content rows and the output builder, reused
		/// through the pool instead of being allocated for each entry.
		/// </summary>
		private sealed class SharedBuffer
		{
			internal static void Cleanup(SharedBuffer instance)
			{
				instance.HeaderRows.Clear();
				instance.ContentRows.Clear();
				instance.StringBuilder.Clear();
			}

			internal ICoreQueue<string> HeaderRows { get; }

			internal ICoreQueue<string> ContentRows { get; }

			internal StringBuilder StringBuilder { get; }

			public SharedBuffer()
			{
				HeaderRows = new CoreQueue<string>(4);
				ContentRows = new CoreQueue<string>();
				StringBuilder = new StringBuilder(8192);
			}
		}
	}
}

/*
 * Renders one logging entry as a flat list of lines, one field per line, and writes the result to
 * a TextWriter in a single Write call. The three public Append overloads turn the entry's message
 * and/or exception into a TextReader and hand it to the private Append. The private Append writes
 * the level and score, the four time values, and the product and event names and codes. It then
 * writes the optional caller, tags, data size and properties, and finally the message lines. The
 * fixed fields end their own lines up to the event name; from the event code on, every later line
 * is opened with AppendLine, so the output has no trailing newline. A pooled SharedBuffer supplies
 * the StringBuilder and is recycled in a finally block.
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
	public sealed class CoreLoggingEntryFloatingTextFormatter : ICoreLoggingEntryFloatingTextFormatter
	{
		private readonly ICoreLoggingScoreProvider _loggingScoreProvider;
		private readonly ICoreTimeFormatProvider _timeFormatProvider;
		private readonly ICoreDataSizeHelper _dataSizeHelper;
		private readonly ICoreInstancePool<SharedBuffer> _stateInstancePool;

		/// <summary>
		/// A null message yields a null reader, which the using block accepts and the private
		/// Append skips, leaving the entry without message lines.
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
		/// Message, newline, then the exception's ToString; without a message only the exception
		/// text is used. An empty message still produces an empty first message line.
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

		public CoreLoggingEntryFloatingTextFormatter(ICoreLoggingScoreProvider loggingScoreProvider, ICoreTimeFormatProvider timeFormatProvider, ICoreDataSizeHelper dataSizeHelper, ICoreInstancePoolFactory instancePoolFactory)
		{
			if (loggingScoreProvider == null)
			{
				throw new ArgumentNullException(nameof(loggingScoreProvider));
			}
			if (timeFormatProvider == null)
			{
				throw new ArgumentNullException(nameof(timeFormatProvider));
			}
			if (dataSizeHelper == null)
			{
				throw new ArgumentNullException(nameof(dataSizeHelper));
			}
			if (instancePoolFactory == null)
			{
				throw new ArgumentNullException(nameof(instancePoolFactory));
			}
			_loggingScoreProvider = loggingScoreProvider;
			_timeFormatProvider = timeFormatProvider;
			_dataSizeHelper = dataSizeHelper;
			// Cleanup clears only the builder, the buffer's single piece of state, so a recycled
			// buffer starts empty.
			_stateInstancePool = instancePoolFactory.CreateInstancePool<SharedBuffer>(null, 0, null, null, SharedBuffer.Cleanup, true);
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

		private void Append(System.IO.TextWriter writer, ICoreLoggingEntry entry, System.IO.TextReader messageReader)
		{
			SharedBuffer instance = _stateInstancePool.GetInstance();
			try
			{
				ICoreLoggingEvent loggingEvent = entry.LoggingEvent;
				ICoreLoggingProduct product = loggingEvent.Product;
				CoreLoggingTime loggingTime = entry.LoggingTime;
				// The level name is upper-cased with the entry's culture, and the score computed
				// from level and priority uses group separators, so a score of 1500 shows as
				// (1,500) under an en-US culture.
				instance.StringBuilder.AppendLine(string.Format(entry.CultureInfo, "[{0}]({1})", loggingEvent.Level.ToString().ToUpper(entry.CultureInfo), _loggingScoreProvider.CalculateScore(entry.LoggingEvent.Level, entry.LoggingEvent.Priority).ToString("N0", entry.CultureInfo)));
				string value = _timeFormatProvider.ToString(loggingTime.Time, null, UseUtc, NumberOfDecimalPlacesEntryTime, NumberOfDecimalPlacesEntryTime, entry.CultureInfo, null);
				instance.StringBuilder.AppendLine(value);
				value = "i=" + loggingTime.Counter.ToString("N0", entry.CultureInfo);
				instance.StringBuilder.AppendLine(value);
				value = "s≈" + _timeFormatProvider.ToString(loggingTime.TimeSinceLoggingStart, null, NumberOfDecimalPlacesTimeSinceStart, NumberOfDecimalPlacesTimeSinceStart, entry.CultureInfo);
				instance.StringBuilder.AppendLine(value);
				value = "l≈" + _timeFormatProvider.ToString(loggingTime.TimeSinceLastEntry, null, NumberOfDecimalPlacesTimeSinceLastEntry, NumberOfDecimalPlacesTimeSinceLastEntry, entry.CultureInfo);
				instance.StringBuilder.AppendLine(value);
				instance.StringBuilder.Append("Product=");
				instance.StringBuilder.AppendLine(product.ProductName);
				instance.StringBuilder.Append("ProductCode=0x");
				// Product and event codes are printed separately, each padded to at least eight
				// hexadecimal digits, unlike the single joined 16-digit code of the fixed layout.
				instance.StringBuilder.AppendLine(product.ProductCode.ToString("X8", entry.CultureInfo));
				instance.StringBuilder.Append("Event=");
				instance.StringBuilder.AppendLine(loggingEvent.EventName);
				instance.StringBuilder.Append("EventCode=0x");
				// Append rather than AppendLine: every following section opens its own line, so
				// ending here leaves no trailing newline when nothing follows.
				instance.StringBuilder.Append(loggingEvent.EventCode.ToString("X8", entry.CultureInfo));
				System.IO.TextReader callerInfoTextReader = entry.CallerInfo?.CreateTextReader(entry.CultureInfo);
				if (callerInfoTextReader != null)
				{
					using (callerInfoTextReader)
					{
						// Only the first caller line gets the "Caller=" prefix; later caller lines
						// follow on their own lines without a prefix.
						bool isFirstCallerLine = true;
						string text;
						while ((text = callerInfoTextReader.ReadLine()) != null)
						{
							instance.StringBuilder.AppendLine();
							if (isFirstCallerLine)
							{
								instance.StringBuilder.Append("Caller=");
								isFirstCallerLine = false;
							}
							instance.StringBuilder.Append(text);
						}
					}
				}
				string[] tags = entry.Tags;
				if (tags != null)
				{
					// isFirstTag spans all tags, so the "Tags=" line is opened only once, at the
					// first tag that is not blank; blank or whitespace-only tags add nothing. A
					// tag with lines a and b, a tag " " and a tag c render as Tags=a/b, c.
					bool isFirstTag = true;
					for (int i = 0; i < tags.Length; i++)
					{
						string tag = tags[i];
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
										if (isFirstTag)
										{
											isFirstTag = false;
											instance.StringBuilder.AppendLine();
											instance.StringBuilder.Append("Tags=");
										}
										else
										{
											instance.StringBuilder.Append(", ");
										}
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
				byte[][] data = entry.Data;
				if (data != null && data.Length != 0)
				{
					// Only the total byte count of all data arrays is shown, with null arrays
					// counting as zero; that number is formatted by the data size helper.
					int dataLength = data.Sum((byte[] x) => (x != null) ? x.Length : 0);
					instance.StringBuilder.AppendLine();
					instance.StringBuilder.Append("Data=");
					instance.StringBuilder.Append(_dataSizeHelper.ToString(dataLength, entry.CultureInfo));
				}
				IEnumerable<KeyValuePair<string, string>> properties = entry.Properties;
				if (properties != null)
				{
					// Case-insensitive order first, then ordinal order to break ties between keys
					// that differ only in case, so "Key" precedes "key"; each property becomes its
					// own key=value line.
					properties = properties
						.OrderBy(x => x.Key, StringComparer.OrdinalIgnoreCase)
						.ThenBy(x => x.Key, StringComparer.Ordinal);
					foreach (var item in properties)
					{
						string key;
						string propertyValue;
						(key, propertyValue) = item;
						instance.StringBuilder.AppendLine();
						instance.StringBuilder.Append(key);
						instance.StringBuilder.Append('=');
						instance.StringBuilder.Append(propertyValue);
					}
				}
				string messageLine;
				if (messageReader != null)
				{
					// Message lines come last, each on its own line, after all metadata.
					while ((messageLine = messageReader.ReadLine()) != null)
					{
						instance.StringBuilder.AppendLine();
						instance.StringBuilder.Append(messageLine);
					}
				}
				// Written in one call; if formatting throws, nothing reaches the writer, and the
				// finally block still returns the buffer to the pool.
				writer.Write(instance.StringBuilder.ToString());
			}
			finally
			{
				_stateInstancePool.Recycle(instance);
			}
		}

		/// <summary>
		/// Holds only a builder with an initial capacity of 8192 characters; no row queues are
		/// needed because lines are produced in output order.
		/// </summary>
		private sealed class SharedBuffer
		{
			internal static void Cleanup(SharedBuffer instance)
			{
				instance.StringBuilder.Clear();
			}

			internal StringBuilder StringBuilder { get; }

			public SharedBuffer()
			{
				StringBuilder = new StringBuilder(8192);
			}
		}
	}
}

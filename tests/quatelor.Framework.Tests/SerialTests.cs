/*
 * Covers the framework's serializer formats and length-prefix framing, HTTP content, stream
 * segments, variable-length integers, hashing, data sizes and time formats, random data,
 * reflection and expressions, string patterns, embedded resources and native library loading.
 * Every service comes from the started framework through Get. SerialPerson has both data-contract
 * members and an XmlRoot, so one model runs through the JSON, XML and data-contract formats.
 * SerialEmployee adds an undecorated property and appears only in the property-order check.
 */
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;
using Xunit;

namespace quatelor.Framework.Tests;

/// <summary>
/// XmlRoot names the XML root element "person", and DataMember marks the two members the
/// data-contract formats write.
/// </summary>
[DataContract, XmlRoot("person")]
public class SerialPerson
{
    [DataMember] public string? Name { get; set; }
    [DataMember] public int Age { get; set; }
}

public sealed class SerialEmployee : SerialPerson
{
    public string? Company { get; set; }
}

/// <summary>
/// Serializers, streams, hashing, sizes and time, random data, reflection,
/// string patterns, embedded resources and native libraries, resolved from the started framework.
/// </summary>
public sealed class SerialTests
{
    private static T Get<T>() where T : class => TestFramework.Factory.GetInstanceOf<T>();

    [Theory]
    [InlineData("JSON/TEXT")]
    [InlineData("JSON/DC")]
    [InlineData("XML")]
    [InlineData("XML/DC")]
    public void EachFormatRoundTripsAModel(string formatName)
    {
        var serializer = Get<ICoreSerializerProvider>().GetFormat(formatName).CreateSerializer<SerialPerson>();
        using var stream = new MemoryStream();

        serializer.Serialize(new SerialPerson { Name = "Ada", Age = 36 }, stream);
        // Serialize leaves the position after the written bytes, so it is reset to 0 before
        // reading.
        stream.Position = 0;
        var result = serializer.Deserialize(stream);

        Assert.Equal(("Ada", 36), (result.Name, result.Age));

        // A model that follows other bytes is read from the stream's position onward.
        long second = stream.Position = stream.Length;
        serializer.Serialize(new SerialPerson { Name = "Bob", Age = 7 }, stream);
        stream.Position = second;
        Assert.Equal("Bob", serializer.Deserialize(stream).Name);
    }

    [Fact]
    public void FormatOptionsChooseTheModelAndConvertWrittenModels()
    {
        var format = Get<ICoreSerializerProvider>().GetFormat("JSON/TEXT");

        // UseModel gives the untyped serializer its model type, and DeserializeObject returns an
        // instance of it as object.
        var untyped = format.CreateSerializer(x => x.UseModel(typeof(SerialPerson)));
        using var first = new MemoryStream();
        untyped.SerializeObject(new SerialPerson { Name = "Ada" }, first);
        first.Position = 0;
        Assert.Equal("Ada", ((SerialPerson)untyped.DeserializeObject(first)).Name);

        // The converter receives the model and the extra argument "!", so "Bob" comes back as
        // "Bob!".
        var converting = format.CreateSerializer<SerialPerson>(x => x.UseConverter((model, suffix) => new SerialPerson { Name = model.Name + suffix }, "!"));
        using var second = new MemoryStream();
        converting.Serialize(new SerialPerson { Name = "Bob" }, second);
        second.Position = 0;
        Assert.Equal("Bob!", converting.Deserialize(second).Name);

        // Without UseModel the options name no model type.
        Assert.Throws<CoreInvalidOperationException>(() => format.CreateSerializer(x => x));
    }

    [Fact]
    public void LengthPrefixesFrameMessagesAndResumeAPartialOne()
    {
        var serializer = Get<ICoreSerializerProvider>().GetFormat("JSON/TEXT").CreateSerializer<SerialPerson>();
        var processors = Get<ICoreSerializerLengthPrefixProcessorProvider>();

        // The same two messages are framed with each representation and read back through the same
        // processor.
        foreach (var representation in new[] { CoreSerializerRepresentation.Binary, CoreSerializerRepresentation.Text, CoreSerializerRepresentation.VarInt })
        {
            var processor = processors[representation];
            using var full = new MemoryStream();
            serializer.Serialize(new SerialPerson { Name = "Ada" }, full, processor);
            serializer.Serialize(new SerialPerson { Name = "Bob" }, full, processor);
            byte[] bytes = full.ToArray();

            // The first message arrives without its last byte: nothing is read, the length is kept.
            using var stream = new MemoryStream();
            // Both names have three letters, so the two framed messages are equally long and half
            // the bytes marks the boundary. With 40 bytes in all, 19 are written first and the
            // other 21 appended.
            int firstEnd = bytes.Length / 2;
            stream.Write(bytes, 0, firstEnd - 1);
            stream.Position = 0;
            var state = new CoreDeserializeState();
            // null means no model yet, while state keeps the length already read so the next call
            // continues without reading a prefix again.
            Assert.Null(serializer.Deserialize(stream, processor, state));
            Assert.True(state.LengthIsRead);

            long position = stream.Position;
            stream.Seek(0, SeekOrigin.End);
            // The rest of the bytes go to the end, then the position is restored to where the
            // first read stopped.
            stream.Write(bytes, firstEnd - 1, bytes.Length - firstEnd + 1);
            stream.Position = position;
            Assert.Equal("Ada", serializer.Deserialize(stream, processor, state)!.Name);
            Assert.Equal("Bob", serializer.Deserialize(stream, processor, state)!.Name);
            // After the second complete message, the state no longer holds a pending length.
            Assert.False(state.LengthIsRead);
        }
    }

    [Fact]
    public async Task HttpContentCarriesTheSerializedModelAndItsContentType()
    {
        var provider = Get<ICoreSerializerProvider>();
        // The check keeps the serializer from being added when the provider already has one for
        // this format.
        if (!provider.HasSerializer<SerialPerson>("JSON/TEXT"))
            provider.AddSerializer<SerialPerson>("JSON/TEXT");
        var serializer = Get<ICoreHttpContentSerializerProvider>().GetSerializer<SerialPerson>(new CoreContentType("application/json"));

        using var token = serializer.SerializeAsHttpContent(new SerialPerson { Name = "Ada", Age = 36 });

        Assert.Equal("application/json", token.Instance.Headers.ContentType!.MediaType);
        // utf-8 is expected as the charset even though only the media type was given.
        Assert.Equal("utf-8", token.Instance.Headers.ContentType.CharSet);
        Assert.Contains("\"Ada\"", await token.Instance.ReadAsStringAsync());
    }

    [Fact]
    public void StreamSegmentsVarIntsAndBinaryOperations()
    {
        using var baseStream = new MemoryStream([1, 2, 3, 4, 5, 6]);
        // The segment covers 3 bytes of the base stream starting at offset 2, so a read asking for
        // 8 stops after 3, 4 and 5.
        using var segment = Get<ICoreStreamFactory>().CreateSegment(baseStream, 2, 3);
        var read = new byte[8];
        Assert.Equal(3, segment.SegmentStream.Read(read, 0, read.Length));
        Assert.Equal(new byte[] { 3, 4, 5 }, read[..3]);

        var varInt = Get<ICoreVarIntHelper>();
        var buffer = new byte[varInt.VarLongMaxLength];
        // 300 is 100101100 in binary. Its low seven bits 0101100 (0x2C) plus the continuation bit
        // give 0xAC, and 300 >> 7 = 2 fits in one more byte, 0x02.
        Assert.Equal(2, varInt.ConvertToBase128VarInt(300, buffer, 0, buffer.Length));
        Assert.Equal(new byte[] { 0xAC, 0x02 }, buffer[..2]);
        // ZigZag maps -1 to 1, which needs one byte; without it, -1 becomes 32 set bits, which
        // need five 7-bit groups.
        Assert.Equal(1, varInt.ConvertToBase128VarInt(-1, buffer, 0, buffer.Length, eCoreVarIntEncoding.ZigZag));
        Assert.Equal(5, varInt.ConvertToBase128VarInt(-1, buffer, 0, buffer.Length));
        Assert.Equal((-1, 5), varInt.ConvertFromBase128VarInt(buffer, 0, 5));
        int length = varInt.ConvertToBase128VarLong(long.MinValue, buffer, 0, buffer.Length, eCoreVarIntEncoding.ZigZag);
        // The decoder returns the value together with the number of bytes it consumed, which must
        // equal what the encoder wrote.
        Assert.Equal((long.MinValue, length), varInt.ConvertFromBase128VarLong(buffer, 0, length, eCoreVarIntEncoding.ZigZag));

        var binary = Get<ICoreBinaryOperationsHelper>();
        // The upper 16 bits come first, 0x1234, then the lower 0x5678.
        Assert.Equal(((short)0x1234, (short)0x5678), binary.Split(0x12345678));
    }

    [Fact]
    public void VarIntRejectsIncompleteAndOverlongInput()
    {
        var varInt = Get<ICoreVarIntHelper>();

        // Both bytes carry the continuation bit and the input ends there, so the value is
        // incomplete.
        Assert.False(varInt.TryConvertFromBase128VarInt(new byte[] { 0x80, 0x80 }, 0, 2).success);
        // Four full bytes give 28 bits, and the fifth byte's 0x7F adds bits 28 to 34, more than
        // the 32 an int holds.
        Assert.False(varInt.TryConvertFromBase128VarInt(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0x7F }, 0, 5).success);
        Assert.Throws<InvalidDataException>(() => varInt.ConvertFromBase128VarInt(new byte[] { 0x80 }, 0, 1));

        // An incomplete value leaves a seekable stream where it was.
        using var stream = new MemoryStream([0x05, 0x80]);
        // 0x05 has no continuation bit, so it reads as 5 using one byte; the following 0x80 starts
        // a value that never ends.
        Assert.Equal((true, 5L, 1), varInt.TryConvertFromBase128VarLong(stream));
        Assert.False(varInt.TryConvertFromBase128VarLong(stream).success);
        Assert.Equal(1, stream.Position);
    }

    [Fact]
    public void HashesKnownInput()
    {
        // ASCII turns "abc" into three bytes before hashing.
        var hash = Get<ICoreHashProcessorProvider>().GetHashProcessor("SHA256").ComputeHash("abc", Encoding.ASCII);

        // Convert.ToHexString writes upper-case hex, so the expected digest is written in upper
        // case.
        Assert.Equal("BA7816BF8F01CFEA414140DE5DAE2223B00361A396177A9CB410FF61F20015AD", Convert.ToHexString(hash));
    }

    [Fact]
    public void DataSizesAndTime()
    {
        var sizes = Get<ICoreDataSizeHelper>();
        Assert.True(sizes.TryParse("2 KiB", out long size));
        // KiB is a binary unit, so 2 × 1024 = 2048.
        Assert.Equal(2048, size);

        var date = new DateTime(2024, 2, 29, 13, 45, 30, DateTimeKind.Utc);
        var formats = Get<ICoreTimeFormatProvider>();
        // The parsed date is converted to UTC before it is compared with the UTC input.
        Assert.Equal(date, formats.ParseDate(formats.ToStringIso(date)).ToUniversalTime());
        Assert.False(formats.TryParse("no date", out DateTime _));
        Assert.Throws<CoreDateFormatException>(() => formats.ParseDate("no date"));
        Assert.Throws<CoreTimeFormatException>(() => formats.ParseTime("ab:cd"));

        // A negative duration under one minute keeps its sign when read back.
        Assert.Equal(TimeSpan.FromSeconds(-30), formats.ParseTime(formats.ToString(TimeSpan.FromSeconds(-30))));

        var time = Get<ICoreTimeProvider>();
        // The process start lies before this call, so the elapsed time is at least zero, and one
        // hour bounds the run.
        Assert.InRange(time.GetTimeSince(Get<ICoreProcessStartTimeProvider>().StartTime), TimeSpan.Zero, TimeSpan.FromHours(1));
        // ISO weeks: Friday 2025-01-03 lies in week 1 of 2025.
        var iso = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        // With Monday as first day and FirstFourDayWeek, week 1 is the first Monday-based week
        // with at least four days in the new year, as ISO 8601 defines it.
        iso.DateTimeFormat.CalendarWeekRule = CalendarWeekRule.FirstFourDayWeek;
        iso.DateTimeFormat.FirstDayOfWeek = DayOfWeek.Monday;
        Assert.Equal(new CoreCalendarWeek(2025, 1), time.GetWeekOfYear(new DateTime(2025, 1, 3), iso));
    }

    [Fact]
    public void RandomDataInRangeAndRepeatableBySeed()
    {
        var random = Get<ICoreRandomDataProvider>();
        // The assertion accepts both 10 and 20, so it does not tell whether 20 is excluded.
        Assert.All(Enumerable.Range(0, 100), _ => Assert.InRange(random.GenerateInt32(10, 20), 10, 20));

        foreach (int strength in new[] { 0, 1 })
        {
            byte[] seed = Encoding.ASCII.GetBytes("seed");
            using var a = random.CreateDedicatedGenerator(seed: seed, cryptographicStrength: strength);
            using var b = random.CreateDedicatedGenerator(seed: seed, cryptographicStrength: strength);
            // Strength 0 is expected to give a non-cryptographic generator and 1 a cryptographic
            // one; in both cases, equal seeds yield the same 40 bytes.
            Assert.Equal(strength > 0, a.Instance.IsCryptographicStrong);
            Assert.Equal(a.Instance.GenerateBytes(40), b.Instance.GenerateBytes(40));
        }
    }

    [Fact]
    public void ReflectionAndExpressions()
    {
        var reflection = Get<ICoreReflectionHelper>();
        // List<int> is matched against the open IEnumerable<>, and int is read from the interface
        // it implements.
        Assert.Equal(new[] { typeof(int) }, reflection.GetGenericTypeArguments(typeof(List<int>), typeof(IEnumerable<>)));
        // Inside out: the base class's properties come first.
        Assert.Equal(new[] { "Name", "Age", "Company" }, reflection.GetProperties(typeof(SerialEmployee), insideOut: true).Select(x => x.Name));
        // The assembly version, not the file version, and a one-part file version reads as major.0.
        Assert.Equal(typeof(object).Assembly.GetName().Version, reflection.GetVersion(typeof(object).Assembly));
        var fileVersion = new System.Reflection.Emit.CustomAttributeBuilder(typeof(AssemblyFileVersionAttribute).GetConstructor([typeof(string)])!, ["3"]);
        // The dynamic assembly exists only to carry the file-version attribute built just above.
        var assembly = System.Reflection.Emit.AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("Job16Versioned"), System.Reflection.Emit.AssemblyBuilderAccess.Run, [fileVersion]);
        Assert.Equal(new Version(3, 0), reflection.GetFileVersion(assembly));

        var expressions = Get<ICoreExpressionHelper>();
        Assert.Equal("Name", expressions.GetMemberName<SerialPerson, string?>(x => x.Name));
        var person = new SerialPerson();
        // ConvertToSetter turns the member expression into a delegate taking the object and the
        // new value.
        expressions.ConvertToSetter<SerialPerson, int>(x => x.Age)(person, 7);
        Assert.Equal(7, person.Age);
        // An expression whose type is nested in a generic class is written out.
        Assert.Contains("\"Enumerator\"", expressions.ToString((Expression<Func<List<int>, List<int>.Enumerator>>)(x => x.GetEnumerator())));
    }

    [Fact]
    public void GlobAndLikePatterns()
    {
        var patterns = Get<ICoreStringPatternPredicateFactory>();

        // Glob ignores case and must match the whole name, so "Data.JSON" matches while
        // "data.json.bak" fails on its trailing ".bak".
        Assert.True(patterns.Create("*.json", eCoreStringMatchMode.Glob).IsMatch("Data.JSON"));
        Assert.False(patterns.Create("*.json", eCoreStringMatchMode.GlobCaseSensitive).IsMatch("Data.JSON"));
        Assert.False(patterns.Create("*.json", eCoreStringMatchMode.Glob).IsMatch("data.json.bak"));
        // Ignoring case, A takes a, ? takes b, a takes a, * takes xyz and # takes 7. "abaxyz"
        // leaves # with nothing, and the case-sensitive mode already fails at A against a.
        Assert.True(patterns.Create("A?a*#", eCoreStringMatchMode.Like).IsMatch("abaxyz7"));
        Assert.False(patterns.Create("A?a*#", eCoreStringMatchMode.Like).IsMatch("abaxyz"));
        Assert.False(patterns.Create("A?a*#", eCoreStringMatchMode.LikeCaseSensitive).IsMatch("abaxyz7"));
    }

    [Fact]
    public void EmbeddedResourceReadBack()
    {
        // The resource is named by its folder path, and its bytes must equal the copy of the same
        // file in the output directory.
        var resource = Get<ICoreEmbeddedResourceAccessor>().GetBinaryResource("Resources/SerialSample.json", typeof(SerialTests).Assembly);

        Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "SerialSample.json")), resource.GetAsByteArray());
        Assert.Equal("Assembly \"quatelor.Framework.Tests\" does not contain embedded resource \"Resources/Missing.json\".",
            Assert.Throws<CoreMissingEmbeddedResourceException>(() => Get<ICoreEmbeddedResourceAccessor>().GetBinaryResource("Resources/Missing.json", typeof(SerialTests).Assembly)).Message);
    }

    /// <summary>
    /// Mirrors zlib's crc32(uLong crc, const Bytef *buf, uInt len) with the C calling convention;
    /// nuint stands for uLong where long is pointer-sized.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate nuint Crc32(nuint crc, byte[] buffer, uint length);

    [Fact]
    public void NativeLibraryOfThisMachine()
    {
        // The library is loaded by its file name, so zlib must be installed on the machine running
        // this.
        using var zlib = Get<ICoreNativeLibraryLoader>().LoadNativeLibrary("libz.so.1");
        var crc32 = zlib.Instance.GetFunction<Crc32>("crc32");

        // Starting from 0, the checksum covers all nine ASCII bytes.
        Assert.Equal((nuint)0xCBF43926, crc32(0, Encoding.ASCII.GetBytes("123456789"), 9));
        // A missing export is reported with both the function name and the library name quoted.
        Assert.Equal("Could not locate entry point \"crc33\" in native library \"libz.so.1\".",
            Assert.Throws<CoreGetNativeLibraryFunctionFailedException>(() => zlib.Instance.GetFunction<Crc32>("crc33")).Message);
    }
}

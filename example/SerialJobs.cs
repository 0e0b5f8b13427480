/*
 * Runs a series of service checks from the given container and prints one numbered line for each.
 * They cover serializer round trips for four format names across every length-prefix
 * representation, HTTP content, a stream segment with VarInt and a binary split, and hashing. They
 * also cover data sizes and time, random values, reflection and member names, glob and LIKE
 * patterns, an embedded text resource, and a call into the machine's zlib through a loaded native
 * library. SerialJobsPerson carries DataContract and XmlRoot attributes so the same model suits
 * each format.
 */
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Models;

namespace quatelor.Framework.Example;

/// <summary>
/// A model that every serializer format supports.
/// </summary>
[DataContract, XmlRoot("person")]
public sealed class SerialJobsPerson
{
    /// <summary>
    /// DataMember on both properties lets the data-contract formats include them.
    /// </summary>
    [DataMember] public string? Name { get; set; }
    [DataMember] public int Age { get; set; }
}

/// <summary>
/// Serializers, streams, hashing, sizes and time, random data, reflection and
/// expressions, string patterns, embedded resources and native libraries.
/// </summary>
internal static class SerialJobs
{
    /// <summary>
    /// Matches zlib's crc32 export, which takes a running crc, a byte buffer and a length, under
    /// the Cdecl convention, so GetFunction can bind it. nuint holds the crc argument and result.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate nuint Crc32(nuint crc, byte[] buffer, uint length);

    public static void Run(ICoreIOCFactory factory)
    {
        // Each format round-trips a model, framed by each length prefix; HTTP content.
        var serializers = factory.GetInstanceOf<ICoreSerializerProvider>();
        var prefixes = factory.GetInstanceOf<ICoreSerializerLengthPrefixProcessorProvider>();
        var formatNames = new[] { "JSON/TEXT", "JSON/DC", "XML", "XML/DC" };
        int roundTrips = 0;
        // Each format is paired with each representation. The output prints the successful count
        // next to formats times representations; with four names and, say, three representations,
        // that total is 12.
        foreach (var formatName in formatNames)
        {
            var serializer = serializers.GetFormat(formatName).CreateSerializer<SerialJobsPerson>();
            foreach (var representation in prefixes.Representations)
            {
                // A fresh stream for each pair. The stream is rewound before deserializing because
                // writing leaves the position at its end.
                using var stream = new MemoryStream();
                serializer.Serialize(new SerialJobsPerson { Name = "Ada", Age = 36 }, stream, prefixes[representation]);
                stream.Position = 0;
                // The property pattern counts a round trip only when the result is non-null and
                // both Name and Age came back unchanged.
                if (serializer.Deserialize(stream, prefixes[representation], new CoreDeserializeState()) is { Name: "Ada", Age: 36 })
                    roundTrips++;
            }
        }
        Console.WriteLine($"11 serializers: {roundTrips} of {formatNames.Length * prefixes.Representations.Count} round trips ({string.Join(", ", formatNames)} x {string.Join(", ", prefixes.Representations)} length prefixes)");
        // Adds the JSON/TEXT serializer for the model before the HTTP content provider is asked
        // for an application/json serializer.
        serializers.AddSerializer<SerialJobsPerson>("JSON/TEXT");
        // content.Instance is the HttpContent. Its text is read synchronously with Result, and
        // line endings are replaced to keep the output on one line.
        using (var content = factory.GetInstanceOf<ICoreHttpContentSerializerProvider>().GetSerializer<SerialJobsPerson>(new CoreContentType("application/json")).SerializeAsHttpContent(new SerialJobsPerson { Name = "Ada", Age = 36 }))
            Console.WriteLine($"11 http content: {content.Instance.Headers.ContentType} {content.Instance.ReadAsStringAsync().Result.ReplaceLineEndings(" ")}");

        // A segment of a stream, VarInt and binary operations.
        using var segment = factory.GetInstanceOf<ICoreStreamFactory>().CreateSegment(new MemoryStream(Encoding.ASCII.GetBytes("quatelor")), 2, 4);
        var varInt = factory.GetInstanceOf<ICoreVarIntHelper>();
        var buffer = new byte[varInt.VarLongMaxLength];
        // The buffer is sized to the helper's longest VarLong, and the returned length limits the
        // hex output to the bytes written. In the usual little-endian base-128 form, 300 gives
        // AC02: the low seven bits 0x2C plus the continuation bit 0x80 make 0xAC, then 300 >> 7 =
        // 2.
        int length = varInt.ConvertToBase128VarInt(300, buffer, 0, buffer.Length);
        Console.WriteLine($"12 streams: segment '{new StreamReader(segment.SegmentStream).ReadToEnd()}', VarInt 300 = {Convert.ToHexString(buffer, 0, length)}, split 0x12345678 = {factory.GetInstanceOf<ICoreBinaryOperationsHelper>().Split(0x12345678)}");

        // Hashing.
        var hashes = factory.GetInstanceOf<ICoreHashProcessorProvider>();
        // Only the first 16 hex characters of the digest are printed.
        Console.WriteLine($"13 hashing: {string.Join(",", hashes.HashAlgorithms)}; SHA256(abc) = {Convert.ToHexString(hashes.GetHashProcessor("SHA256").ComputeHash("abc", Encoding.ASCII))[..16]}...");

        // Data sizes and time.
        var time = factory.GetInstanceOf<ICoreTimeProvider>();
        // 3 << 20 is 3 × 1,048,576 = 3,145,728 bytes, exactly 3 MiB.
        Console.WriteLine($"14 sizes and time: {factory.GetInstanceOf<ICoreDataSizeHelper>().ToBinaryString(3 << 20)}, now {factory.GetInstanceOf<ICoreTimeFormatProvider>().ToStringIso(time.GetCurrentDate())}, running for {time.GetTimeSince(factory.GetInstanceOf<ICoreProcessStartTimeProvider>().StartTime).TotalMilliseconds:0} ms");

        // Random data.
        var random = factory.GetInstanceOf<ICoreRandomDataProvider>();
        Console.WriteLine($"15 random: {random.GenerateInt32(1, 100)} {random.GenerateString(8, useDigits: true, useLowerLetters: true)}");

        // Reflection and expressions.
        Console.WriteLine($"16 reflection: List<int> as IEnumerable<{factory.GetInstanceOf<ICoreReflectionHelper>().GetGenericTypeArguments(typeof(List<int>), typeof(IEnumerable<>))[0].Name}>, member {factory.GetInstanceOf<ICoreExpressionHelper>().GetMemberName<SerialJobsPerson, int>(x => x.Age)}");

        // Glob and LIKE.
        var patterns = factory.GetInstanceOf<ICoreStringPatternPredicateFactory>();
        // The glob test uses an upper-case extension against '*.json', so its result shows the
        // matcher's case handling. In Visual Basic style LIKE, ? is one character, * any run and #
        // one digit.
        Console.WriteLine($"17 patterns: '*.json' ~ Data.JSON {patterns.Create("*.json", eCoreStringMatchMode.Glob).IsMatch("Data.JSON")}, 'A?a*#' ~ abaxyz7 {patterns.Create("A?a*#", eCoreStringMatchMode.Like).IsMatch("abaxyz7")}");

        // An embedded resource read back.
        var resource = factory.GetInstanceOf<ICoreEmbeddedResourceAccessor>().GetTextResource("Resources/SerialJobs.json", typeof(SerialJobs).Assembly);
        Console.WriteLine($"18 embedded resource: {resource.GetAsString().Trim()}");

        // A native library of this machine.
        var loader = factory.GetInstanceOf<ICoreNativeLibraryLoader>();
        // The library file name is chosen by operating system. The token from LoadNativeLibrary is
        // disposed when Run returns.
        using var zlib = loader.LoadNativeLibrary(OperatingSystem.IsWindows() ? "zlib1.dll" : OperatingSystem.IsMacOS() ? "libz.dylib" : "libz.so.1");
        // crc32 starts from 0 over the nine ASCII bytes. CBF43926 is the well-known CRC-32 check
        // value for '123456789'.
        Console.WriteLine($"19 native: crc32(123456789) = {zlib.Instance.GetFunction<Crc32>("crc32")(0, Encoding.ASCII.GetBytes("123456789"), 9):X}");
    }
}

/*
 * Serves random values from a pool with one generator per processor, so concurrent callers usually
 * get different generators. Each Generate call claims a free generator through compare-and-swap on
 * a usage flag, forwards the call to it, and releases it in a finally block. The pool is seeded as
 * a chain: the first generator gets a value reduced from the timestamp, and every later one gets
 * the first Int32 drawn from its predecessor. CreateDedicatedGenerator instead builds a separate
 * generator, optionally cryptographic and optionally wrapped in a lock, and returns it inside an
 * owner token.
 */
using System.Diagnostics;
using System.Security.Cryptography;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;
using quatelor.Framework.Utility;

namespace quatelor.Framework.Components;

public sealed class CoreRandomDataProvider : ICoreRandomDataProvider, ICoreRandomDataGenerator, ICoreIsThreadSafeProperty
{
    /// <summary>
    /// Seeds shorter than this are stretched by repetition before a cryptographic generator is
    /// built.
    /// </summary>
    private const int MinimumSeedLength = 16;
    /// <summary>
    /// Length of the system-random seed used when a cryptographic generator is requested without a
    /// seed.
    /// </summary>
    private const int DefaultSeedLength = 2048;

    private readonly ICoreOwnerTokenFactory _tokenFactory;
    private readonly ICoreLockFactory _lockFactory;
    private readonly ICoreBinaryOperationsHelper _binaryOperationsHelper;

    private readonly int _numberOfGenerators;

    private readonly CoreRandomDataGenerator[] _generators;
    /// <summary>
    /// One flag per generator: 0 means free, 1 means claimed by a caller.
    /// </summary>
    private readonly int[] _generatorUsageFlags;
    /// <summary>
    /// Round-robin cursor, shared by all threads, holding the index handed out last.
    /// </summary>
    private int _lastGeneratorIndex;

    public CoreRandomDataProvider(ICoreOwnerTokenFactory tokenFactory, ICoreLockFactory lockFactory, ICoreBinaryOperationsHelper binaryOperationsHelper)
    {
        if (tokenFactory is null)
        {
            throw new ArgumentNullException(nameof(tokenFactory));
        }
        if (lockFactory is null)
        {
            throw new ArgumentNullException(nameof(lockFactory));
        }
        if (binaryOperationsHelper is null)
        {
            throw new ArgumentNullException(nameof(binaryOperationsHelper));
        }

        _tokenFactory = tokenFactory;
        _lockFactory = lockFactory;
        _binaryOperationsHelper = binaryOperationsHelper;

        // ProcessorCount is at least 1, so the modulo in RequestGenerator never divides by zero.
        _numberOfGenerators = Environment.ProcessorCount;

        _generators = new CoreRandomDataGenerator[_numberOfGenerators];
        _generatorUsageFlags = new int[_numberOfGenerators];

        var seed = binaryOperationsHelper.Reduce(Stopwatch.GetTimestamp());
        for (var i = 0; i < _numberOfGenerators; i++)
        {
            // Chained seeding: with 4 processors, generator 0 gets the reduced timestamp,
            // generator 1 gets generator 0's first Int32, and so on, so each generator gets its
            // own seed from one start value.
            seed = (_generators[i] = new CoreRandomDataGenerator(seed)).GenerateInt32();
        }

        // Starting at the last index makes the first request land on index 0.
        _lastGeneratorIndex = _numberOfGenerators - 1;
    }

    private int RequestGenerator()
    {
        int oldGeneratorIndex, newGeneratorIndex;
        // The first compare-and-swap advances the cursor, for example from 3 to (3+1)%4=0 with 4
        // generators, and retries if another thread moved it first. Only then is the slot's flag
        // claimed. If that slot is busy, the loop moves on to the next one, spinning until some
        // generator is free.
        do
        {
            oldGeneratorIndex = _lastGeneratorIndex;
            newGeneratorIndex = (oldGeneratorIndex + 1) % _numberOfGenerators;
        } while (Interlocked.CompareExchange(ref _lastGeneratorIndex, newGeneratorIndex, oldGeneratorIndex) != oldGeneratorIndex || Interlocked.CompareExchange(ref _generatorUsageFlags[newGeneratorIndex], 1, 0) != 0);

        return newGeneratorIndex;
    }

    private void ReleaseGenerator(int index)
    {
        // Frees the slot for RequestGenerator again; it must run exactly once per successful
        // request, which the finally blocks guarantee.
        _generatorUsageFlags[index] = 0;
    }

    #region ICoreRandomDataProvider Members

    public ICoreOwnerToken<ICoreRandomDataGenerator> CreateDedicatedGenerator()
    {
        // Defaults: no seed, thread-safe, not cryptographic.
        return CreateDedicatedGenerator(NCObject.Null, null, true, 0);
    }

    public ICoreOwnerToken<ICoreRandomDataGenerator> CreateDedicatedGenerator(NCObject a = null, byte[] seed = null, bool isThreadSafe = true, int cryptographicStrength = 0)
    {
        ICoreRandomDataGenerator generator;
        ICoreOwnerToken<ICoreRandomDataGenerator> ownerToken = null;
        // Any positive strength selects the cryptographic path; zero or a negative value selects
        // the plain generator.
        if (cryptographicStrength > 0)
        {
            if (seed is null || seed.Length == 0)
            {
                // Math.Max of the two constants gives 2048 bytes from the system random number
                // generator.
                seed = RandomNumberGenerator.GetBytes(Math.Max(MinimumSeedLength, DefaultSeedLength));
            }
            else if (seed.Length < MinimumSeedLength)
            {
                // Repeats the short seed until 16 bytes are filled, each copy starting at its
                // first byte. For example, a 5-byte seed is copied as 5, 5, 5 and then 1 byte.
                var oldSeed = seed;
                seed = new byte[MinimumSeedLength];
                int seedOffset = 0, remainingLength = MinimumSeedLength;
                do
                {
                    var count = Math.Min(remainingLength, oldSeed.Length);
                    Array.Copy(oldSeed, 0, seed, seedOffset, count);
                    seedOffset += count;
                    remainingLength -= count;
                } while (remainingLength != 0);
            }

            var cryptographicGenerator = new CoreCryptographicRandomDataGenerator(seed, cryptographicStrength);
            generator = cryptographicGenerator;
            // Only this branch produces a real owner token; its Call step is wired to the
            // cryptographic generator's Dispose, so the caller owns the generator's cleanup.
            ownerToken = _tokenFactory.RelayToken.WithInstance<ICoreRandomDataGenerator, CoreCryptographicRandomDataGenerator>(cryptographicGenerator).Call(CoreCryptographicRandomDataGenerator.Dispose).Create();
        }
        else if (seed is null || seed.Length == 0)
        {
            generator = new CoreRandomDataGenerator();
        }
        else
        {
            // Seed bytes are reduced to the 32 bits the plain generator accepts.
            generator = new CoreRandomDataGenerator(_binaryOperationsHelper.ReduceTo32Bit(seed));
        }

        if (isThreadSafe)
        {
            // Serializes access to the generator through a lock from the lock factory, which the
            // pooled path avoids through exclusive claims.
            generator = new CoreConcurrentRandomDataGenerator(_lockFactory, generator);

            if (ownerToken is not null)
            {
                // The wrapper becomes the exposed instance, and the earlier cryptographic token is
                // handed to the new token's Dispose step, so one token covers both objects.
                ownerToken = _tokenFactory.DisposeToken.WithInstance(generator).Dispose(ownerToken).Create();
            }
        }

        // Plain generators get a dummy token that only carries the instance.
        return ownerToken ?? _tokenFactory.DummyToken.WithInstance(generator).Create();
    }

    public bool GenerateBoolean()
    {
        // Every Generate method below follows the same claim, forward and release pattern; the
        // finally frees the slot even when the generator throws, for example on invalid bounds.
        var index = RequestGenerator();
        try
        {
            return _generators[index].GenerateBoolean();
        }
        finally
        {
            ReleaseGenerator(index);
        }
    }

    public bool GenerateBoolean(int @base)
    {
        var index = RequestGenerator();
        try
        {
            return _generators[index].GenerateBoolean(@base);
        }
        finally
        {
            ReleaseGenerator(index);
        }
    }

    public byte GenerateByte()
    {
        var index = RequestGenerator();
        try
        {
            return _generators[index].GenerateByte();
        }
        finally
        {
            ReleaseGenerator(index);
        }
    }

    public byte GenerateByte(byte ceilingValue)
    {
        var index = RequestGenerator();
        try
        {
            return _generators[index].GenerateByte(ceilingValue);
        }
        finally
        {
            ReleaseGenerator(index);
        }
    }

    public byte GenerateByte(byte floorValue, byte ceilingValue)
    {
        var index = RequestGenerator();
        try
        {
            // Argument checks on the bounds are left to the pooled generator.
            return _generators[index].GenerateByte(floorValue, ceilingValue);
        }
        finally
        {
            ReleaseGenerator(index);
        }
    }

    public byte GenerateNonZeroByte()
    {
        var index = RequestGenerator();
        try
        {
            return _generators[index].GenerateNonZeroByte();
        }
        finally
        {
            ReleaseGenerator(index);
        }
    }

    public short GenerateInt16()
    {
        var index = RequestGenerator();
        try
        {
            return _generators[index].GenerateInt16();
        }
        finally
        {
            ReleaseGenerator(index);
        }
    }

    public short GenerateInt16(short ceilingValue)
    {
        var index = RequestGenerator();
        try
        {
            return _generators[index].GenerateInt16(ceilingValue);
        }
        finally
        {
            ReleaseGenerator(index);
        }
    }

    public short GenerateInt16(short floorValue, short ceilingValue)
    {
        var index = RequestGenerator();
        try
        {
            return _generators[index].GenerateInt16(floorValue, ceilingValue);
        }
        finally
        {
            ReleaseGenerator(index);
        }
    }

    public short GenerateNonZeroInt16()
    {
        var index = RequestGenerator();
        try
        {
            return _generators[index].GenerateNonZeroInt16();
        }
        finally
        {
            ReleaseGenerator(index);
        }
    }

    public int GenerateInt32()
    {
        var index = RequestGenerator();
        try
        {
            return _generators[index].GenerateInt32();
        }
        finally
        {
            ReleaseGenerator(index);
        }
    }

    public int GenerateInt32(int ceilingValue)
    {
        var index = RequestGenerator();
        try
        {
            return _generators[index].GenerateInt32(ceilingValue);
        }
        finally
        {
            ReleaseGenerator(index);
        }
    }

    public int GenerateInt32(int floorValue, int ceilingValue)
    {
        var index = RequestGenerator();
        try
        {
            return _generators[index].GenerateInt32(floorValue, ceilingValue);
        }
        finally
        {
            ReleaseGenerator(index);
        }
    }

    public int GenerateNonZeroInt32()
    {
        var index = RequestGenerator();
        try
        {
            return _generators[index].GenerateNonZeroInt32();
        }
        finally
        {
            ReleaseGenerator(index);
        }
    }

    public long GenerateInt64()
    {
        var index = RequestGenerator();
        try
        {
            return _generators[index].GenerateInt64();
        }
        finally
        {
            ReleaseGenerator(index);
        }
    }

    public long GenerateInt64(long ceilingValue)
    {
        var index = RequestGenerator();
        try
        {
            return _generators[index].GenerateInt64(ceilingValue);
        }
        finally
        {
            ReleaseGenerator(index);
        }
    }

    public long GenerateInt64(long floorValue, long ceilingValue)
    {
        var index = RequestGenerator();
        try
        {
            return _generators[index].GenerateInt64(floorValue, ceilingValue);
        }
        finally
        {
            ReleaseGenerator(index);
        }
    }

    public long GenerateNonZeroInt64()
    {
        var index = RequestGenerator();
        try
        {
            return _generators[index].GenerateNonZeroInt64();
        }
        finally
        {
            ReleaseGenerator(index);
        }
    }

    public float GenerateSingle()
    {
        var index = RequestGenerator();
        try
        {
            return _generators[index].GenerateSingle();
        }
        finally
        {
            ReleaseGenerator(index);
        }
    }

    public float GenerateSingle(float ceilingValue)
    {
        var index = RequestGenerator();
        try
        {
            return _generators[index].GenerateSingle(ceilingValue);
        }
        finally
        {
            ReleaseGenerator(index);
        }
    }

    public float GenerateSingle(float floorValue, float ceilingValue)
    {
        var index = RequestGenerator();
        try
        {
            return _generators[index].GenerateSingle(floorValue, ceilingValue);
        }
        finally
        {
            ReleaseGenerator(index);
        }
    }

    public double GenerateDouble()
    {
        var index = RequestGenerator();
        try
        {
            return _generators[index].GenerateDouble();
        }
        finally
        {
            ReleaseGenerator(index);
        }
    }

    public double GenerateDouble(double ceilingValue)
    {
        var index = RequestGenerator();
        try
        {
            return _generators[index].GenerateDouble(ceilingValue);
        }
        finally
        {
            ReleaseGenerator(index);
        }
    }

    public double GenerateDouble(double floorValue, double ceilingValue)
    {
        var index = RequestGenerator();
        try
        {
            return _generators[index].GenerateDouble(floorValue, ceilingValue);
        }
        finally
        {
            ReleaseGenerator(index);
        }
    }

    public Guid GenerateGuid()
    {
        var index = RequestGenerator();
        try
        {
            return _generators[index].GenerateGuid();
        }
        finally
        {
            ReleaseGenerator(index);
        }
    }

    public Guid GenerateNonEmptyGuid()
    {
        var index = RequestGenerator();
        try
        {
            return _generators[index].GenerateNonEmptyGuid();
        }
        finally
        {
            ReleaseGenerator(index);
        }
    }

    /// <summary>
    /// The returned array comes straight from the claimed generator.
    /// </summary>
    public byte[] GenerateBytes(int count)
    {
        var index = RequestGenerator();
        try
        {
            return _generators[index].GenerateBytes(count);
        }
        finally
        {
            ReleaseGenerator(index);
        }
    }

    public void GenerateBytes(byte[] data)
    {
        var index = RequestGenerator();
        try
        {
            _generators[index].GenerateBytes(data);
        }
        finally
        {
            ReleaseGenerator(index);
        }
    }

    public void GenerateBytes(byte[] data, int offset, int count)
    {
        var index = RequestGenerator();
        try
        {
            // Filling the caller's buffer happens while the slot is held, so no other caller uses
            // that generator during the fill.
            _generators[index].GenerateBytes(data, offset, count);
        }
        finally
        {
            ReleaseGenerator(index);
        }
    }

    public string GenerateString(int length, NCObject a = null, bool useSymbols = false, bool useDigits = false, bool useUpperLetters = false, bool useLowerLetters = false)
    {
        var index = RequestGenerator();
        try
        {
            // The NCObject argument is passed through unchanged, unlike the observer factory
            // overloads.
            return _generators[index].GenerateString(length, a, useSymbols, useDigits, useUpperLetters, useLowerLetters);
        }
        finally
        {
            ReleaseGenerator(index);
        }
    }

    public string GenerateString(int length, params char[] chars)
    {
        var index = RequestGenerator();
        try
        {
            return _generators[index].GenerateString(length, chars);
        }
        finally
        {
            ReleaseGenerator(index);
        }
    }

    /// <summary>
    /// Thread safety follows from each generator being used by only one caller at a time.
    /// </summary>
    bool ICoreIsThreadSafeProperty.IsThreadSafe => true;

    /// <summary>
    /// The pool holds only CoreRandomDataGenerator instances, so it reports itself as not
    /// cryptographically strong.
    /// </summary>
    bool ICoreRandomDataGenerator.IsCryptographicStrong => false;

    #endregion ICoreRandomDataProvider Members
}

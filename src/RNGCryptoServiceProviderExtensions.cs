using System;
using System.Security.Cryptography;

/// <summary>
/// Every call reuses one static 4-byte buffer and one provider.
/// </summary>
public static class RNGCryptoServiceProviderExtensions
{
    private static byte[] rb;
    private static RNGCryptoServiceProvider rngp;

    static RNGCryptoServiceProviderExtensions()
    {
        rb = new byte[4];
        rngp = new RNGCryptoServiceProvider();
    }

    /// <summary>
    /// Returns a nonnegative random number.
    /// </summary>
    /// <returns>A 32-bit signed integer greater than or equal to zero.</returns>   
    public static int Next()
    {
        rngp.GetBytes(rb);
        int value = BitConverter.ToInt32(rb, 0);
        return value & int.MaxValue;
    }

    /// <summary>
    /// Returns a nonnegative random number less than the specified maximum.
    /// </summary>
    /// <param name="max">The exclusive upper bound of the random number to be generated. max must be greater than or equal to zero.</param>
    /// <returns>A 32-bit signed integer greater than or equal to zero, and less than max</returns>
    public static int Next(int max)
    {
        // Returning 0 for max 0 avoids a division by zero in the modulo.
        if (max == 0)
            return 0;

        return Next() % max;
    }

    /// <summary>
    /// Returns a random number within a specified range.
    /// </summary>
    /// <param name="min">The inclusive lower bound of the random number returned.</param>
    /// <param name="max">The exclusive upper bound of the random number returned. max must be greater than or equal to min.</param>
    /// <returns>A 32-bit signed integer greater than or equal to min and less than max; that is, the range of return values includes min but not max. If min equals max, the method returns min.</returns>
    public static int Next(int min, int max)
    {
        // Example: min 5, max 8 gives 5, 6 or 7.
        return Next(max - min) + min;
    }

    /// <summary>
    /// Returns a random number between 0.0f and 1.0f.
    /// </summary>
    /// <returns>A float number between 0.0f and 1.0f</returns>
    public static float NextFloat()
    {
        rngp.GetBytes(rb);
        // Dividing by uint.MaxValue makes both 0 and 1 reachable.
        return BitConverter.ToUInt32(rb, 0) / (float)uint.MaxValue;
    }

    /// <summary>
    /// Returns a random number between 0.0f and max
    /// </summary>
    /// <param name="max">The upper bound of the random number returned</param>
    ///<returns>A float number between 0.0f and max</returns>
    public static float NextFloat(float max)
    {
        return NextFloat() * max;
    }

    /// <summary>
    /// Returns a random number between min [inclusive] and max [exclusive]
    /// </summary>
    /// <param name="min">The inclusive minimal bound of the random number returned [Inclusive]</param>
    /// <param name="max">The maximal bound of the random number that is to be generated [Exclusive]</param>
    /// <returns>A float number between min and max</returns>
    public static float NextFloat(float min, float max)
    {
        // Example: min 2, max 4 gives a value from 2 to 4.
        return NextFloat(max - min) + min;
    }
}

/*
 * Seeded pseudo-random generator whose state is two static ints stepped by 16-bit
 * multiply-and-carry updates. InitSeed must run first; the same seed always gives the same
 * sequence. The integer helpers scale Random's [0, 1) output into ranges.
 */
using System;

namespace Brilalia
{
    public static class RTRandom
    {
	    private static int m_w;
	    static int m_z;
	
	    public static void InitSeed(int i)
	    {
	        m_w = i;
	        m_z = 987654321;
	    }
		
	    private static int mask = -1;
	
	    public static double Random()
	    {
	        m_z = 36969*(m_z & 65535) + (m_z >> 16) & mask;
	        m_w = 18000*(m_w & 65535) + (m_w >> 16) & mask;
	
	        // The combined value is a signed int, so dividing by 2^32 gives [-0.5, 0.5), and
	        // adding 0.5 gives [0, 1); for example, int.MinValue maps to 0.
	        double result = ((m_z << 16) + m_w) & mask;
	        result /= 4.294967296e9;
	        return (result + 0.5);
	    }

	    public static int RandomTo(int exclusiveMaxValue)
	    {
			int result = (int)(Random() * exclusiveMaxValue);
			// If floating rounding ever yields the maximum itself, it wraps to 0 to keep the bound
			// exclusive.
			result = (result == exclusiveMaxValue) ? (0) : result;
			return result;
	    }

	    public static int RandomRangeInt(int inclusiveMinValue, int exclusiveMaxValue)
	    {
			// For example, (3, 7) gives diff 4, so RandomTo returns 0..3 and the result is 3..6.
			int diff = exclusiveMaxValue - inclusiveMinValue;
			int r = RandomTo(diff);
			r += inclusiveMinValue;
			r = (r == exclusiveMaxValue) ? inclusiveMinValue : r;
			return r;
		}
    }
}

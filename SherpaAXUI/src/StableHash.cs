/*
 * Computes a 32-bit FNV-1a hash over the string's UTF-16 code units, not over its UTF-8 bytes.
 */
namespace SherpaAXUI;

internal static class StableHash
{
    public static uint Fnv1A32(string value)
    {
        const uint offsetBasis = 2166136261;
        const uint prime = 16777619;
        var hash = offsetBasis;

        foreach (var character in value)
        {
            hash ^= character;
            hash *= prime;
        }

        return hash;
    }
}

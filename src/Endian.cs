using System;

/// <summary>
/// The socket's length prefix is big-endian (network order); BinaryStream reads and writes ints
/// in the host's order, so a little-endian host swaps them.
/// </summary>
public class Endian
{
    public static readonly bool IsBigEndian = !BitConverter.IsLittleEndian;

    public static int SwapInt32(int value)
    {
        return System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(value);
    }
}

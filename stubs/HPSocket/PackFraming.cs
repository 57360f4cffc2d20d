// Stand-in for HPSocket's pack framing: each pack is a 4-byte little-endian header (flag in the upper 10 bits,
// body length in the lower 22) followed by the body. Shared with the message server stand-in.
using System.IO;

namespace HPSocket
{
    public static class PackFraming
    {
        public const uint MaxLength = 0x3FFFFF;

        /// <summary>Header plus the first length bytes of data.</summary>
        public static byte[] Frame(ushort flag, byte[] data, int length)
        {
            uint header = ((uint)flag << 22) | (uint)length;
            byte[] pack = new byte[4 + length];
            for (int i = 0; i < 4; i++) { pack[i] = (byte)(header >> (8 * i)); }
            System.Buffer.BlockCopy(data, 0, pack, 4, length);
            return pack;
        }

        /// <summary>Reads one whole pack body; null at a clean end of stream. A wrong flag or length throws InvalidDataException.</summary>
        public static byte[] Read(Stream stream, ushort flag, uint maxPackSize)
        {
            byte[] head = ReadExactly(stream, 4);
            if (head == null) { return null; }
            uint header = (uint)(head[0] | head[1] << 8 | head[2] << 16 | head[3] << 24);
            uint length = header & MaxLength;
            if ((flag != 0 && (header >> 22) != flag) || length > maxPackSize) { throw new InvalidDataException("bad pack header"); }
            return ReadExactly(stream, (int)length) ?? throw new EndOfStreamException();
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            for (int read = 0, n; read < count; read += n)
            {
                n = stream.Read(buffer, read, count - read);
                if (n == 0) { if (read == 0) { return null; } throw new EndOfStreamException(); }
            }
            return buffer;
        }
    }
}

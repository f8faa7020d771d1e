/*
 * Packs and unpacks the fixed 100-byte main header. Write places the file code, length, version,
 * shape type and eight bounds at fixed offsets. Parse reads the same offsets back after checking
 * the size and the file code. Bytes 4 to 23 stay zero in Write and are not read by Parse, and the
 * version is written but not read back.
 */
using System;

namespace Mivatix.Shp
{
    /// <summary>
    /// The 100-byte main file header of a shapefile (.shp) and its index (.shx).
    /// File code and file length are big-endian, the rest little-endian.
    /// </summary>
    public class Header
    {
        private const int FILE_CODE = 9994;
        private const int VERSION = 1000;

        /// <summary>
        /// Length of the whole file in 16-bit words.
        /// </summary>
        public int FileLength;
        public ShapeType Type;
        public double Xmin;
        public double Ymin;
        public double Xmax;
        public double Ymax;
        public double Zmin;
        public double Zmax;
        public double Mmin;
        public double Mmax;

        public byte[] Write()
        {
            byte[] res = new byte[100];
            Array.Copy(BigEndian(FILE_CODE), 0, res, 0, 4);
            Array.Copy(BigEndian(FileLength), 0, res, 24, 4);
            Array.Copy(BitConverter.GetBytes(VERSION), 0, res, 28, 4);
            Array.Copy(BitConverter.GetBytes((int)Type), 0, res, 32, 4);
            // The bounds go in X, Y, Z, M order, min before max, as eight doubles from offset 36
            // up to byte 99.
            double[] bounds = { Xmin, Ymin, Xmax, Ymax, Zmin, Zmax, Mmin, Mmax };
            for (int i = 0; i < bounds.Length; i++)
                Array.Copy(BitConverter.GetBytes(bounds[i]), 0, res, 36 + 8 * i, 8);
            return res;
        }

        public void Parse(byte[] data)
        {
            // Input that is too short or carries another file code is rejected before any field
            // changes.
            if (data.Length < 100 || ReadBigEndian(data, 0) != FILE_CODE)
                throw new ArgumentException("Not a shapefile header.", "data");
            FileLength = ReadBigEndian(data, 24);
            Type = (ShapeType)BitConverter.ToInt32(data, 32);
            Xmin = BitConverter.ToDouble(data, 36);
            Ymin = BitConverter.ToDouble(data, 44);
            Xmax = BitConverter.ToDouble(data, 52);
            Ymax = BitConverter.ToDouble(data, 60);
            Zmin = BitConverter.ToDouble(data, 68);
            Zmax = BitConverter.ToDouble(data, 76);
            Mmin = BitConverter.ToDouble(data, 84);
            Mmax = BitConverter.ToDouble(data, 92);
        }

        /// <summary>
        /// This reverses BitConverter's byte order, which gives big-endian only on a little-endian
        /// platform.
        /// </summary>
        internal static byte[] BigEndian(int value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            Array.Reverse(bytes);
            return bytes;
        }

        private static int ReadBigEndian(byte[] data, int offset)
        {
            byte[] bytes = new byte[4];
            Array.Copy(data, offset, bytes, 0, 4);
            Array.Reverse(bytes);
            return BitConverter.ToInt32(bytes, 0);
        }
    }
}

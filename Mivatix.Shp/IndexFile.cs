using System;

namespace Mivatix.Shp
{
    /// <summary>
    /// The index file (.shx) of a shapefile: the 100-byte header followed by one record per shape.
    /// </summary>
    public static class IndexFile
    {
        /// <summary>
        /// One index record: the offset of a shape record in the .shp and its content length,
        /// both in 16-bit words and big-endian.
        /// </summary>
        public struct Record
        {
            public int Offset;
            public int ContentLength;

            /// <summary>
            /// Eight bytes: the offset, then the content length. For example, the first shape after
            /// the 100-byte .shp header has offset 50.
            /// </summary>
            public byte[] Write()
            {
                byte[] res = new byte[8];
                Array.Copy(Header.BigEndian(Offset), 0, res, 0, 4);
                Array.Copy(Header.BigEndian(ContentLength), 0, res, 4, 4);
                return res;
            }
        }
    }
}

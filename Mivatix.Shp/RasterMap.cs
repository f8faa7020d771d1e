/*
 * Holds grid dimensions, two points and a two-dimensional integer index table.
 */
using System;

namespace Mivatix.Shp
{
    public struct RasterMap
    {
        public Mivatix.Shp.Point Offset;
        public Mivatix.Shp.Point Resolution;
        public Int32 Columns, Rows;
        public Int32[,] RecordIndices;
    }
}

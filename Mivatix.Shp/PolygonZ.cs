/*
 * Handles the same polygon record as Polygon, extended with a Z value per point. The layout keeps
 * the 2D header, parts table and X/Y pairs, then appends a 16-byte Z range, minimum then maximum,
 * and 8 bytes of Z per point. Read skips the stored range and takes each Z from its slot, while
 * Write recomputes the range from the points. The clockwise and self-intersection tests use only X
 * and Y. A default instance holds null arrays until Read runs or the caller assigns them.
 */
using System;
using System.Text;

namespace Mivatix.Shp
{
    public struct PolygonZ
    {
        /// <summary>
        /// Holds only the X/Y bounds. The Z range is not kept in any field.
        /// </summary>
        public double[] Box;
        public int NumParts;
        public int NumPoints;
        public int[] Parts;
        public PointZ[] Points;

        public void Read(byte[] data)
        {
            Box = new double[4];
            Box[0] = BitConverter.ToDouble(data, 4);
            Box[1] = BitConverter.ToDouble(data, 12);
            Box[2] = BitConverter.ToDouble(data, 20);
            Box[3] = BitConverter.ToDouble(data, 28);
            NumParts = BitConverter.ToInt32(data, 36);
            NumPoints = BitConverter.ToInt32(data, 40);
            // The check covers the whole Z section. For example, 1 part and 4 points need 60 + 4 +
            // 96 = 160 bytes. Long arithmetic keeps large counts from overflowing.
            if (NumParts < 0 || NumPoints < 0 ||
                60L + 4L * NumParts + 24L * NumPoints > data.Length)
                throw new ArgumentException("Polygon record counts exceed the record length.", "data");
            Parts = new int[NumParts];
            Points = new PointZ[NumPoints];

            int i;
            byte[] buffer = new byte[16];

            for (i = 0; i < NumParts; i++)
            {
                Parts[i] = BitConverter.ToInt32(data, 44 + 4 * i);
            }

            // Point i's Z is at 60 + 4P + 16N + 8i, past the X/Y block and the Z range. For 1 part
            // and 4 points, point 0's Z is at byte 128.
            for (i = 0; i < NumPoints; i++)
            {
                Array.Copy(data, 44 + 4 * NumParts + 16 * i, buffer, 0, 16);
                // Point.Read receives only the X/Y bytes. Z is assigned afterwards.
                Points[i].Read(buffer);
                // the Z values follow the X/Y points and the Z range
                Points[i].Z = BitConverter.ToDouble(data, 60 + 4 * NumParts + 16 * NumPoints + 8 * i);
            }

        }

        public byte[] Write()
        {
            int i;
            // Adds 8 bytes of Z per point plus the 16-byte range to the 2D size, for example 160
            // bytes for 1 part and 4 points.
            int nSize = (60 + 4 * NumParts + 24 * NumPoints);
            byte[] buffer = new byte[nSize];

            Array.Copy(BitConverter.GetBytes((int)ShapeType.PolygonZ), 0, buffer, 0, 4);
            Array.Copy(BitConverter.GetBytes(Box[0]), 0, buffer, 4, 8);
            Array.Copy(BitConverter.GetBytes(Box[1]), 0, buffer, 12, 8);
            Array.Copy(BitConverter.GetBytes(Box[2]), 0, buffer, 20, 8);
            Array.Copy(BitConverter.GetBytes(Box[3]), 0, buffer, 28, 8);
            Array.Copy(BitConverter.GetBytes(NumParts), 0, buffer, 36, 4);
            Array.Copy(BitConverter.GetBytes(NumPoints), 0, buffer, 40, 4);

            for (i = 0; i < NumParts; i++)
            {
                Array.Copy(BitConverter.GetBytes(Parts[i]), 0, buffer, (44 + 4 * i), 4);
            }

            int offset = 44 + 4 * NumParts;//position of points data
            int zOffset = offset + 16 * NumPoints;//position of the Z range, then the Z values
            // The i == 0 tests seed the range from the first point, so all-negative or
            // all-positive Z values come out right. With no points both stay 0.
            double zMin = 0, zMax = 0;
            for (i = 0; i < NumPoints; i++)
            {
                Array.Copy(BitConverter.GetBytes(Points[i].X), 0, buffer, offset + 2 * (8 * i), 8);
                Array.Copy(BitConverter.GetBytes(Points[i].Y), 0, buffer, offset + 2 * (8 * i) + 8, 8);
                // Lands 16 bytes past zOffset, leaving room for the range.
                Array.Copy(BitConverter.GetBytes(Points[i].Z), 0, buffer, zOffset + 16 + 8 * i, 8);
                if (i == 0 || Points[i].Z < zMin) zMin = Points[i].Z;
                if (i == 0 || Points[i].Z > zMax) zMax = Points[i].Z;
            }
            // The range can only be written once every Z has been seen.
            Array.Copy(BitConverter.GetBytes(zMin), 0, buffer, zOffset, 8);
            Array.Copy(BitConverter.GetBytes(zMax), 0, buffer, zOffset + 8, 8);

            return buffer;
        }

        public bool IsClockwise
        {
            get
            {
                int i;
                PointZ P0, P1;
                double nPos = 0;
                for (i = 0; i < NumPoints; i++)
                {
                    // Uses the same shoelace sum as Polygon on X and Y, so Z never changes the
                    // result.
                    int pi = (i + 1) % NumPoints;
                    P0 = Points[i];
                    P1 = Points[pi];
                    // Sum twice the signed area (shoelace): negative for a clockwise ring with the Y axis up
                    nPos += P0.X * P1.Y - P1.X * P0.Y;
                }
                return (nPos < 0);
            }
        }

        public bool IsSelfintersecting
        {
            get
            {
                PointZ[] A = new PointZ[4];
                for (int i = 0; i < this.NumPoints - 1; i++)
                {
                    // IndexOf above 0 means point i+1 starts a later part.
                    if (Array.IndexOf(this.Parts, i + 1) > 0) continue;   // no edge from one part to the next
                    A[0] = this.Points[i];
                    A[1] = this.Points[i + 1];

                    for (int j = i + 2; j < NumPoints - 1; j++)
                    {
                        if (Array.IndexOf(this.Parts, j + 1) > 0) continue;
                        A[2] = this.Points[j];
                        A[3] = this.Points[j + 1];

                        // Calculate lambda
                        double l = (A[3].Y - A[2].Y) * (A[1].X - A[0].X) - (A[3].X - A[2].X) * (A[1].Y - A[0].Y);
                        // Calculate mue(1-segment)
                        double m = (A[3].X - A[2].X) * (A[0].Y - A[2].Y) - (A[3].Y - A[2].Y) * (A[0].X - A[2].X);
                        // m is the fraction along edge i, and m2 the fraction along edge j.
                        // Parallel edges give l = 0, producing infinity or NaN, which fail the
                        // test below.
                        m /= l;
                        // Calculate mue(2-segment)
                        double m2 = (A[1].X - A[0].X) * (A[0].Y - A[2].Y) - (A[1].Y - A[0].Y) * (A[0].X - A[2].X);
                        // Strict bounds exclude edges that merely share an endpoint.
                        m2 /= l;

                        // Check if line intersects
                        if ((m > 0.0 & m < 1.0) & (m2 > 0.0 & m2 < 1.0))
                            return true;
                    }
                }
                return false;

            }
        }
    }
}

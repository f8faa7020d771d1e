/*
 * Reads and writes shapefile geometry: a main .shp file of records and a .shx index that holds
 * each record's offset and length. Each Save method handles one list of shapes. It serializes
 * every shape through its own Write, wraps the bytes in a Record with a 1-based number and a
 * length in 16-bit words, and grows the bounding box and the index offsets as it goes. It then
 * writes the header plus the records to the .shp file, and the same header with the index length
 * plus the index entries to the .shx file. Load does the reverse for a .shp file, routing each
 * record by the type code in its content to the Read method of the matching struct.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;

namespace Mivatix.Shp
{
    /// <summary>
    /// Holds one list per geometry kind. Each Save method writes only its own list, and Load fills
    /// the list chosen by each record's type code.
    /// </summary>
    public class ShapeFile
    {
        /// <summary>
        /// Byte sizes. The file header takes 100 bytes and each record header 8 bytes; both are
        /// also used to derive word offsets (100 / 2 = 50 words).
        /// </summary>
        private const int SIZE_HEADER = 100;
        private const int SIZE_RECORDHEADER = 8;

        /// <summary>
        /// Set only by Load; the Save methods build their own Header and do not touch this field.
        /// </summary>
        public Header FileHeader;
        /// <summary>
        /// Public and replaceable, so a caller can assign null. Only SavePointMFile and
        /// SavePointZFile check for null before reading the count.
        /// </summary>
        public List<Point> Points;
        public List<PointM> PointMs;
        public List<PointZ> PointZs;
        public List<MultiPoint> MultiPoints;
        public List<Polyline> Polylines;
        public List<PolylineZ> PolylineZs;
        public List<Polygon> Polygons;
        public List<PolygonZ> PolygonZs;

        /// <summary>
        /// Starts every list empty, so Save methods and Load can call Count and Add without null
        /// checks unless a caller has replaced a list.
        /// </summary>
        public ShapeFile()
        {
            Points = new List<Point>();
            PointMs = new List<PointM>();
            PointZs = new List<PointZ>();
            MultiPoints = new List<MultiPoint>();
            Polylines = new List<Polyline>();
            PolylineZs = new List<PolylineZ>();
            Polygons = new List<Polygon>();
            PolygonZs = new List<PolygonZ>();
        }

        /// <summary>
        /// Builds each record's bytes and the index before opening any file, because the header
        /// needs the total length and the combined box up front.
        /// </summary>
        public void SavePolygonFile(string path, string fileNameWithoutExtension)
        {
            // Both lengths are counted in bytes here and halved only when they go into the header,
            // which stores word counts.
            int shplength = SIZE_HEADER;
            int shxlength = SIZE_HEADER;
            double[] box = new double[4];
            Record[] records = new Record[Polygons.Count];
            IndexFile.Record[] irecords = new IndexFile.Record[Polygons.Count];

            for (int i = 0; i < Polygons.Count; i++)
            {
                Polygon p = Polygons[i];
                // Copies the first polygon's box so that widening the total box never changes that
                // polygon's own Box array. With an empty list the box stays all zeros in the
                // header.
                if (i == 0)
                    box = (double[])p.Box.Clone();
                // Box slots are read as [Xmin, Ymin, Xmax, Ymax]: slots 0 and 1 only shrink and
                // slots 2 and 3 only grow.
                if (p.Box[0] < box[0])
                    box[0] = p.Box[0];
                if (p.Box[1] < box[1])
                    box[1] = p.Box[1];
                if (p.Box[2] > box[2])
                    box[2] = p.Box[2];
                if (p.Box[3] > box[3])
                    box[3] = p.Box[3];

                // Record numbers start at 1. ContentLength is the byte count halved, so content
                // with an odd byte count would lose a byte on the way back out through
                // Record.Write.
                records[i].RecordNumber = i + 1;
                records[i].Content = p.Write();
                records[i].ContentLength = records[i].Content.Length / 2;
                shplength += SIZE_RECORDHEADER + (records[i].ContentLength * 2);

                // Index offsets are in 16-bit words. The first record starts right after the
                // 100-byte header (50 words), and each later one starts at the previous offset
                // plus the previous content length plus 4 words for its 8-byte record header. For
                // two 20-byte points: offsets 50 and 50 + 10 + 4 = 64.
                if (i == 0)
                    irecords[i].Offset = SIZE_HEADER / 2;
                else
                    irecords[i].Offset = irecords[i - 1].Offset + irecords[i - 1].ContentLength + 4;
                irecords[i].ContentLength = records[i].ContentLength;
                shxlength += SIZE_RECORDHEADER;
            }

            Header h = new Header()
            {
                FileLength = shplength / 2,
                Xmin = box[0],
                Ymin = box[1],
                Xmax = box[2],
                Ymax = box[3],
                Type = ShapeType.Polygon
            };

            string shpFile = Path.Combine(path, string.Format("{0}.shp", fileNameWithoutExtension));
            // FileMode.Create replaces an existing file. This method does not create the folder,
            // so `path` must already exist.
            BinaryWriter shpWriter = new BinaryWriter(File.Open(shpFile, FileMode.Create));
            shpWriter.Write(h.Write());
            for (int i = 0; i < Polygons.Count; i++)
            {
                shpWriter.Write(records[i].Write());
            }
            // The .shp writer is closed before the .shx file is opened. Any exception between
            // opening and closing leaves the stream open.
            shpWriter.Flush();
            shpWriter.Close();

            string shxFile = Path.Combine(path, string.Format("{0}.shx", fileNameWithoutExtension));
            BinaryWriter shxWriter = new BinaryWriter(File.Open(shxFile, FileMode.Create));
            // The same Header object is reused, so the index carries the same type and box. Only
            // the length changes to the index size: 100 + 8 per record bytes, halved.
            h.FileLength = shxlength / 2;
            shxWriter.Write(h.Write());
            for (int i = 0; i < Polygons.Count; i++)
            {
                shxWriter.Write(irecords[i].Write());
            }
            shxWriter.Flush();
            shxWriter.Close();
        }

        /// <summary>
        /// Same steps as SavePolygonFile, applied to Polylines and writing a Polyline type in the
        /// header. Each polyline's Box array must be set before calling, since it is cloned and
        /// compared.
        /// </summary>
        public void SavePolylineFile(string path, string fileNameWithoutExtension)
        {
            int shplength = SIZE_HEADER;
            int shxlength = SIZE_HEADER;
            double[] box = new double[4];
            Record[] records = new Record[Polylines.Count];
            IndexFile.Record[] irecords = new IndexFile.Record[Polylines.Count];

            for (int i = 0; i < Polylines.Count; i++)
            {
                Polyline p = Polylines[i];
                // Clone keeps the later min/max updates from writing into the first polyline's
                // Box.
                if (i == 0)
                    box = (double[])p.Box.Clone();
                if (p.Box[0] < box[0])
                    box[0] = p.Box[0];
                if (p.Box[1] < box[1])
                    box[1] = p.Box[1];
                if (p.Box[2] > box[2])
                    box[2] = p.Box[2];
                if (p.Box[3] > box[3])
                    box[3] = p.Box[3];

                records[i].RecordNumber = i + 1;
                records[i].Content = p.Write();
                records[i].ContentLength = records[i].Content.Length / 2;
                shplength += SIZE_RECORDHEADER + (records[i].ContentLength * 2);

                // Same word-offset chain as the polygon writer: 50 words for the header, then
                // previous offset plus previous length plus 4.
                if (i == 0)
                    irecords[i].Offset = SIZE_HEADER / 2;
                else
                    irecords[i].Offset = irecords[i - 1].Offset + irecords[i - 1].ContentLength + 4;
                irecords[i].ContentLength = records[i].ContentLength;
                shxlength += SIZE_RECORDHEADER;
            }

            Header h = new Header()
            {
                FileLength = shplength / 2,
                Xmin = box[0],
                Ymin = box[1],
                Xmax = box[2],
                Ymax = box[3],
                Type = ShapeType.Polyline
            };

            string shpFile = Path.Combine(path, string.Format("{0}.shp", fileNameWithoutExtension));
            BinaryWriter shpWriter = new BinaryWriter(File.Open(shpFile, FileMode.Create));
            shpWriter.Write(h.Write());
            for (int i = 0; i < Polylines.Count; i++)
            {
                shpWriter.Write(records[i].Write());
            }
            shpWriter.Flush();
            shpWriter.Close();

            string shxFile = Path.Combine(path, string.Format("{0}.shx", fileNameWithoutExtension));
            BinaryWriter shxWriter = new BinaryWriter(File.Open(shxFile, FileMode.Create));
            h.FileLength = shxlength / 2;
            shxWriter.Write(h.Write());
            for (int i = 0; i < Polylines.Count; i++)
            {
                shxWriter.Write(irecords[i].Write());
            }
            shxWriter.Flush();
            shxWriter.Close();
        }

        /// <summary>
        /// Same steps as the other writers, except the box comes from the points' X and Y because
        /// Point has no Box. Two points give a .shp of 100 + 2 × 28 = 156 bytes (FileLength 78) and
        /// a .shx of 116 bytes (58 words).
        /// </summary>
        public void SavePointFile(string path, string fileNameWithoutExtension)
        {
            int shplength = SIZE_HEADER;
            int shxlength = SIZE_HEADER;
            double[] box = new double[4];
            Record[] records = new Record[Points.Count];
            IndexFile.Record[] irecords = new IndexFile.Record[Points.Count];

            for (int i = 0; i < Points.Count; i++)
            {
                Point p = Points[i];

                // Seeding all four slots from the first point makes a lone point produce a box
                // with zero width and height at that point.
                if (i == 0)
                {
                    box[0] = p.X;
                    box[1] = p.Y;
                    box[2] = p.X;
                    box[3] = p.Y;
                }

                if (p.X < box[0])
                    box[0] = p.X;
                if (p.Y < box[1])
                    box[1] = p.Y;
                if (p.X > box[2])
                    box[2] = p.X;
                if (p.Y > box[3])
                    box[3] = p.Y;

                records[i].RecordNumber = i + 1;
                // Point.Write always returns 20 bytes, so each ContentLength is 10 words and each
                // offset step is 14 words.
                records[i].Content = p.Write();
                records[i].ContentLength = records[i].Content.Length / 2;
                shplength += SIZE_RECORDHEADER + (records[i].ContentLength * 2);

                if (i == 0)
                    irecords[i].Offset = SIZE_HEADER / 2;
                else
                    irecords[i].Offset = irecords[i - 1].Offset + irecords[i - 1].ContentLength + 4;
                irecords[i].ContentLength = records[i].ContentLength;
                shxlength += SIZE_RECORDHEADER;
            }

            Header h = new Header()
            {
                FileLength = shplength / 2,
                Xmin = box[0],
                Ymin = box[1],
                Xmax = box[2],
                Ymax = box[3],
                Type = ShapeType.Point
            };

            string shpFile = Path.Combine(path, string.Format("{0}.shp", fileNameWithoutExtension));
            BinaryWriter shpWriter = new BinaryWriter(File.Open(shpFile, FileMode.Create));

            shpWriter.Write(h.Write());
            for (int i = 0; i < Points.Count; i++)
            {
                shpWriter.Write(records[i].Write());
            }
            shpWriter.Flush();
            shpWriter.Close();

            string shxFile = Path.Combine(path, string.Format("{0}.shx", fileNameWithoutExtension));
            BinaryWriter shxWriter = new BinaryWriter(File.Open(shxFile, FileMode.Create));
            h.FileLength = shxlength / 2;
            shxWriter.Write(h.Write());
            for (int i = 0; i < Points.Count; i++)
            {
                shxWriter.Write(irecords[i].Write());
            }
            shxWriter.Flush();

            shxWriter.Close();
        }

        /// <summary>
        /// Unlike the writers above, it tolerates a null PointMs list, creates the target folder if
        /// it is missing, and tracks the M range in addition to X and Y.
        /// </summary>
        public void SavePointMFile(string path, string fileNameWithoutExtension)
        {
            int shplength = SIZE_HEADER;

            int shxlength = SIZE_HEADER;

            int n = 0;

            if (PointMs != null)
                n = PointMs.Count;

            // With no points Init is skipped, so the header box and M range stay at their default
            // zeros rather than the ±2e10 starting values.
            BoundingBox box = new BoundingBox();

            Record[] records = new Record[n];

            IndexFile.Record[] irecords = new IndexFile.Record[n];
            // Init makes the first point's values replace the starting bounds for any coordinate
            // inside ±2e10.
            if (n > 0)
                box.Init();

            for (int i = 0; i < n; i++)
            {
                PointM p = PointMs[i];

                if (p.X < box.Xmin)
                    box.Xmin = p.X;

                if (p.X > box.Xmax)
                    box.Xmax = p.X;

                if (p.Y < box.Ymin)
                    box.Ymin = p.Y;

                if (p.Y > box.Ymax)
                    box.Ymax = p.Y;

                if (p.M < box.Mmin)
                    box.Mmin = p.M;

                if (p.M > box.Mmax)
                    box.Mmax = p.M;

                records[i].RecordNumber = i + 1;
                // PointM.Write returns 28 bytes, so each record is 14 content words plus 4 header
                // words.
                records[i].Content = p.Write();
                records[i].ContentLength = records[i].Content.Length / 2;
                shplength += SIZE_RECORDHEADER + (records[i].ContentLength * 2);

                if (i == 0)
                    irecords[i].Offset = SIZE_HEADER / 2;
                else
                    irecords[i].Offset = irecords[i - 1].Offset + irecords[i - 1].ContentLength + 4;
                irecords[i].ContentLength = records[i].ContentLength;
                shxlength += SIZE_RECORDHEADER;
            }

            Header h = new Header()
            {
                FileLength = shplength / 2,
                Xmin = box.Xmin,
                Xmax = box.Xmax,
                Ymin = box.Ymin,
                Ymax = box.Ymax,
                Mmin = box.Mmin,
                Mmax = box.Mmax,
                Type = ShapeType.PointM
            };

            // The folder is created before either file is opened, so File.Open with
            // FileMode.Create does not fail on a missing directory.
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            string shpFile = Path.Combine(path, string.Format("{0}.shp", fileNameWithoutExtension));
            BinaryWriter shpWriter = new BinaryWriter(File.Open(shpFile, FileMode.Create));

            shpWriter.Write(h.Write());
            for (int i = 0; i < n; i++)
            {
                shpWriter.Write(records[i].Write());
            }
            shpWriter.Flush();
            shpWriter.Close();

            string shxFile = Path.Combine(path, string.Format("{0}.shx", fileNameWithoutExtension));
            BinaryWriter shxWriter = new BinaryWriter(File.Open(shxFile, FileMode.Create));
            h.FileLength = shxlength / 2;
            shxWriter.Write(h.Write());
            for (int i = 0; i < n; i++)
            {
                shxWriter.Write(irecords[i].Write());
            }
            shxWriter.Flush();

            shxWriter.Close();
        }

        /// <summary>
        /// Same as SavePointMFile but also tracks the Z range and writes a PointZ header. Each
        /// record is 36 bytes of content (18 words).
        /// </summary>
        public void SavePointZFile(string path, string fileNameWithoutExtension)
        {
            int shplength = SIZE_HEADER;

            int shxlength = SIZE_HEADER;

            int n = 0;

            if (PointZs != null)
                n = PointZs.Count;

            BoundingBox box = new BoundingBox();

            Record[] records = new Record[n];

            IndexFile.Record[] irecords = new IndexFile.Record[n];

            // Skipped for an empty list, so all header ranges, including Z, stay zero.
            if (n > 0)
                box.Init();

            for (int i = 0; i < n; i++)
            {
                PointZ p = PointZs[i];

                if (p.X < box.Xmin)
                    box.Xmin = p.X;

                if (p.X > box.Xmax)
                    box.Xmax = p.X;

                if (p.Y < box.Ymin)
                    box.Ymin = p.Y;

                if (p.Y > box.Ymax)
                    box.Ymax = p.Y;

                // Z and M each get their own range. Z values never affect the M bounds, nor the
                // reverse.
                if (p.Z < box.Zmin)
                    box.Zmin = p.Z;

                if (p.Z > box.Zmax)
                    box.Zmax = p.Z;

                if (p.M < box.Mmin)
                    box.Mmin = p.M;

                if (p.M > box.Mmax)
                    box.Mmax = p.M;

                records[i].RecordNumber = i + 1;
                records[i].Content = p.Write();
                records[i].ContentLength = records[i].Content.Length / 2;
                shplength += SIZE_RECORDHEADER + (records[i].ContentLength * 2);

                if (i == 0)
                    irecords[i].Offset = SIZE_HEADER / 2;
                else
                    irecords[i].Offset = irecords[i - 1].Offset + irecords[i - 1].ContentLength + 4;
                irecords[i].ContentLength = records[i].ContentLength;
                shxlength += SIZE_RECORDHEADER;
            }

            // Ranges are copied field by field from the box; only the Type differs from the PointM
            // header.
            Header h = new Header()
            {
                FileLength = shplength / 2,
                Xmin = box.Xmin,
                Xmax = box.Xmax,
                Ymin = box.Ymin,
                Ymax = box.Ymax,
                Zmin = box.Zmin,
                Zmax = box.Zmax,
                Mmin = box.Mmin,
                Mmax = box.Mmax,
                Type = ShapeType.PointZ
            };

            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            string shpFile = Path.Combine(path, string.Format("{0}.shp", fileNameWithoutExtension));
            BinaryWriter shpWriter = new BinaryWriter(File.Open(shpFile, FileMode.Create));

            shpWriter.Write(h.Write());
            for (int i = 0; i < n; i++)
            {
                shpWriter.Write(records[i].Write());
            }
            shpWriter.Flush();
            shpWriter.Close();

            string shxFile = Path.Combine(path, string.Format("{0}.shx", fileNameWithoutExtension));
            BinaryWriter shxWriter = new BinaryWriter(File.Open(shxFile, FileMode.Create));
            h.FileLength = shxlength / 2;
            shxWriter.Write(h.Write());
            for (int i = 0; i < n; i++)
            {
                shxWriter.Write(irecords[i].Write());
            }
            shxWriter.Flush();

            shxWriter.Close();
        }

        /// <summary>
        /// Parses the 100-byte header first, reads records until the byte count reaches the file
        /// size, and adds each decoded shape to the list matching its record type. Existing lists
        /// are not cleared except the one reset for the header's type.
        /// </summary>
        public void Load(string file)
        {
            int byteCount = 0;
            BinaryReader br = new BinaryReader(File.OpenRead(file));
            byte[] header = new byte[SIZE_HEADER];
            // Read may return fewer bytes than asked; nBytes is what gets added to byteCount, so a
            // short file ends the loop early.
            int nBytes = br.Read(header, 0, SIZE_HEADER);
            FileHeader = new Header();
            FileHeader.Parse(header);
            byteCount += nBytes;
            // Replaces only the list for the header's declared type. Records of any other type are
            // added to whatever list the object already holds.
            switch (FileHeader.Type)
            {
                case ShapeType.Point:
                    Points = new List<Point>();
                    break;
                case ShapeType.PointM:
                    PointMs = new List<PointM>();
                    break;
                case ShapeType.PointZ:
                    PointZs = new List<PointZ>();
                    break;
                case ShapeType.Polyline:
                    Polylines = new List<Mivatix.Shp.Polyline>();
                    break;
                case ShapeType.PolylineZ:
                    PolylineZs = new List<PolylineZ>();
                    break;
                case ShapeType.Polygon:
                    Polygons = new List<Polygon>();
                    break;
                case ShapeType.PolygonZ:
                    PolygonZs = new List<PolygonZ>();
                    break;
                case ShapeType.MultiPoint:
                    MultiPoints = new List<MultiPoint>();
                    break;
            }

            FileInfo fInfo = new FileInfo(file);

            // A mismatch is only reported. Reading continues, bounded by the real file length
            // rather than the header value.
            if (FileHeader.FileLength * 2 != fInfo.Length)
            {
                Console.WriteLine("Filesize mismatch! Shapefile header info does not match actual file size. The file is probably corrupt.");
            }

            // One Record and one 8-byte buffer are reused for every record. Record.Read reverses
            // bytes inside the buffer, which the next Read call overwrites.
            Record Rec = new Record();
            header = new byte[SIZE_RECORDHEADER];
            // Disposing the reader when the loop ends closes the file stream opened above.
            using (br)
            while (byteCount < fInfo.Length)
            {
                nBytes = br.Read(header, 0, SIZE_RECORDHEADER);
                byteCount += nBytes;
                Rec.Read(header);
                // The long cast keeps a huge length from overflowing when doubled. For example,
                // with 40 bytes left and ContentLength 30, 60 > 40 stops the loop before
                // allocating.
                if (Rec.ContentLength < 0 || (long)Rec.ContentLength * 2 > fInfo.Length - byteCount)
                {
                    Console.WriteLine("Record length exceeds the remaining file size. The file is probably corrupt.");
                    break;
                }
                // A new buffer per record means each shape's Read gets its own array.
                Rec.Content = new byte[Rec.ContentLength * 2];
                nBytes = br.Read(Rec.Content, 0, Rec.ContentLength * 2);
                byteCount += nBytes;
                // save record in appropriate type
                ShapeType rType = (ShapeType)(BitConverter.ToInt32(Rec.Content, 0));
                switch (rType)
                {
                    case ShapeType.NullShape:
                        Console.WriteLine("NullShape");
                        break;
                    case ShapeType.Point:
                        // Point.Read takes the 20-byte form that includes the type code. Any other
                        // content length leaves X and Y at zero.
                        Mivatix.Shp.Point p = new Mivatix.Shp.Point();
                        p.Read(Rec.Content);
                        Points.Add(p);
                        break;
                    case ShapeType.PointM:
                        PointM pm = new PointM();
                        pm.Read(Rec.Content);
                        PointMs.Add(pm);
                        break;
                    case ShapeType.Polyline:
                        Polyline c = new Polyline();
                        c.Read(Rec.Content);
                        Polylines.Add(c);
                        break;
                    case ShapeType.Polygon:
                        Polygon py = new Polygon();
                        py.Read(Rec.Content);
                        Polygons.Add(py);
                        break;
                    case ShapeType.MultiPoint:
                        MultiPoint mp = new MultiPoint();
                        mp.Read(Rec.Content);
                        MultiPoints.Add(mp);
                        break;
                    case ShapeType.PointZ:
                        PointZ pz = new PointZ();
                        pz.Read(Rec.Content);
                        PointZs.Add(pz);
                        break;
                    case ShapeType.PolylineZ:
                        PolylineZ cz = new PolylineZ();
                        cz.Read(Rec.Content);
                        PolylineZs.Add(cz);
                        break;
                    case ShapeType.PolygonZ:
                        PolygonZ pz1 = new PolygonZ();
                        pz1.Read(Rec.Content);
                        PolygonZs.Add(pz1);
                        break;
                    case ShapeType.MultiPointZ:
                        Console.WriteLine("MultiPointZ");
                        break;
                    case ShapeType.PolylineM:
                        Console.WriteLine("PolylineM");
                        break;
                    case ShapeType.PolygonM:
                        Console.WriteLine("PolygonM");
                        break;
                    case ShapeType.MultiPointM:
                        Console.WriteLine("MultiPointM");
                        break;
                    case ShapeType.MultiPatch:
                        Console.WriteLine("MultiPatch");
                        break;
                }
            }
        }
    }

    public struct BoundingBox
    {
        public double Xmin;
        public double Xmax;
        public double Ymin;
        public double Ymax;
        public double Zmin;
        public double Zmax;
        public double Mmin;
        public double Mmax;

        public void Init()
        {
            this.Xmin = 2.0E10;
            this.Ymin = 2.0E10;
            this.Zmin = 2.0E10;
            this.Mmin = 2.0E10;
            this.Xmax = -2.0E10;
            this.Ymax = -2.0E10;
            this.Zmax = -2.0E10;
            this.Mmax = -2.0E10;
        }
    }

    public struct Record
    {
        public Int32 RecordNumber;
        public Int32 ContentLength;
        public byte[] Content;

        /// <summary>
        /// Fills the number and the length from an 8-byte record header whose integers are
        /// big-endian. Any other buffer length returns without changing either field.
        /// </summary>
        public void Read(byte[] header)
        {
            if (header.Length != 8)
                return;

            // record header integers are stored in big-endian byte order
            Array.Reverse(header, 0, 4);
            RecordNumber = BitConverter.ToInt32(header, 0);

            Array.Reverse(header, 4, 4);
            ContentLength = BitConverter.ToInt32(header, 4);
        }

        /// <summary>
        /// Produces the 8-byte header followed by exactly ContentLength × 2 content bytes, so
        /// Content must hold at least that many. For 20 bytes of content: 8 + 10 × 2 = 28 bytes.
        /// </summary>
        public byte[] Write()
        {
            int length = 8 + ContentLength * 2;
            byte[] bVal = new byte[length];

            Array.Copy(BitConverter.GetBytes(RecordNumber),
                0, bVal, 0, 4);
            // Flips each integer to big-endian after copying its machine-order bytes, mirroring
            // Read.
            Array.Reverse(bVal, 0, 4);

            Array.Copy(BitConverter.GetBytes(ContentLength),
                0, bVal, 4, 4);
            Array.Reverse(bVal, 4, 4);

            Array.Copy(Content, 0, bVal, 8, ContentLength * 2);
            return bVal;
        }
    }

    public struct Point
    {
        public double X;
        public double Y;

        public Point(double x, double y)
        {
            this.X = x;
            this.Y = y;
        }

        /// <summary>
        /// Accepts either the bare 16-byte X/Y pair, as used inside multipoints and polylines, or
        /// the 20-byte record form with a leading type code. Other lengths leave the fields
        /// unchanged.
        /// </summary>
        public void Read(byte[] data)
        {
            if (data.Length == 16)
                // Point without Shape type
            {
                X = BitConverter.ToDouble(data, 0);
                Y = BitConverter.ToDouble(data, 8);
            }
            else if (data.Length == 20)
                // Point with Shape type
            {
                X = BitConverter.ToDouble(data, 4);
                Y = BitConverter.ToDouble(data, 12);
            }
            else
            {
            }
        }

        /// <summary>
        /// Always writes the 20-byte form: a fixed type code, then X at byte 4 and Y at byte 12, in
        /// machine byte order.
        /// </summary>
        public byte[] Write()
        {
            byte[] res = new byte[20];
            Array.Copy(BitConverter.GetBytes(1), 0, res, 0, 4);
            Array.Copy(BitConverter.GetBytes(X), 0, res, 4, 8);
            Array.Copy(BitConverter.GetBytes(Y), 0, res, 12, 8);
            return res;
        }
    }

    public struct PointM
    {
        public double X;
        public double Y;
        public double M;

        public PointM(double x, double y, double m)
        {
            this.X = x;
            this.Y = y;
            this.M = m;
        }

        /// <summary>
        /// Same pattern as Point.Read with an added M value: 24 bytes without the type code, 28
        /// with it, and any other size ignored.
        /// </summary>
        public void Read(byte[] data)
        {
            if (data.Length == 24)
                //PointM without Shape type
            {
                X = BitConverter.ToDouble(data, 0);
                Y = BitConverter.ToDouble(data, 8);
                M = BitConverter.ToDouble(data, 16);
            }
            else if (data.Length == 28)
                // PointM with Shape type
            {
                X = BitConverter.ToDouble(data, 4);
                Y = BitConverter.ToDouble(data, 12);
                M = BitConverter.ToDouble(data, 20);
            }
            else
            {
            }
        }

        /// <summary>
        /// Always 28 bytes: type code, X, Y, then M at byte 20.
        /// </summary>
        public byte[] Write()
        {
            byte[] res = new byte[28];
            Array.Copy(BitConverter.GetBytes(21), 0, res, 0, 4);
            Array.Copy(BitConverter.GetBytes(X), 0, res, 4, 8);
            Array.Copy(BitConverter.GetBytes(Y), 0, res, 12, 8);
            Array.Copy(BitConverter.GetBytes(M), 0, res, 20, 8);
            return res;
        }
    }

    public struct PointZ
    {
        public double X;
        public double Y;
        public double Z;
        public double M;

        public PointZ(double x, double y, double z, double m)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
            this.M = m;
        }

        /// <summary>
        /// Accepts three sizes. The 16-byte form sets only X and Y and leaves Z and M untouched,
        /// which PolylineZ.Read relies on before filling Z itself.
        /// </summary>
        public void Read(byte[] data)
        {
            if (data.Length == 16)
                // X and Y only
            {
                X = BitConverter.ToDouble(data, 0);
                Y = BitConverter.ToDouble(data, 8);
            }
            else if (data.Length == 32)
                // X, Y, Z and M without shape type
            {
                X = BitConverter.ToDouble(data, 0);
                Y = BitConverter.ToDouble(data, 8);
                Z = BitConverter.ToDouble(data, 16);
                M = BitConverter.ToDouble(data, 24);
            }
            else if (data.Length == 36)
                // X, Y, Z and M with shape type
            {
                X = BitConverter.ToDouble(data, 4);
                Y = BitConverter.ToDouble(data, 12);
                Z = BitConverter.ToDouble(data, 20);
                M = BitConverter.ToDouble(data, 28);
            }
            else
            {
            }
        }

        /// <summary>
        /// Always 36 bytes, with Z at byte 20 and M at byte 28 after the type code, X and Y.
        /// </summary>
        public byte[] Write()
        {
            byte[] res = new byte[36];
            Array.Copy(BitConverter.GetBytes(11), 0, res, 0, 4);
            Array.Copy(BitConverter.GetBytes(X), 0, res, 4, 8);
            Array.Copy(BitConverter.GetBytes(Y), 0, res, 12, 8);
            Array.Copy(BitConverter.GetBytes(Z), 0, res, 20, 8);
            Array.Copy(BitConverter.GetBytes(M), 0, res, 28, 8);
            return res;
        }
    }

    public struct MultiPoint
    {
        public double[] Box;
        public int NumPoints;
        public Point[] Points;

        /// <summary>
        /// Layout: type code at 0, four box doubles at bytes 4 to 35, the point count at 36, then
        /// 16 bytes per point from byte 40. For example, three points need at least 40 + 48 = 88
        /// bytes.
        /// </summary>
        public void Read(byte[] data)
        {
            this.Box = new double[4];
            this.Box[0] = BitConverter.ToDouble(data, 4);
            this.Box[1] = BitConverter.ToDouble(data, 12);
            this.Box[2] = BitConverter.ToDouble(data, 20);
            this.Box[3] = BitConverter.ToDouble(data, 28);
            NumPoints = BitConverter.ToInt32(data, 36);
            // Checks the count against the buffer before allocating, using long arithmetic so a
            // large count cannot overflow. A negative or too-large count throws ArgumentException,
            // which Load does not catch.
            if (NumPoints < 0 || 16L * NumPoints > data.Length - 40L)
                throw new ArgumentException("Point count does not match the record length.", "data");
            this.Points = new Point[NumPoints];
            byte[] pBytes = new byte[16];
            for (int i = 0; i < NumPoints; i++)
            {
                Array.Copy(data, 40 + 16 * i, pBytes, 0, 16);
                // Indexing an array of structs gives the element itself, so Read fills the stored
                // point rather than a copy.
                Points[i].Read(pBytes);
            }
        }

        /// <summary>
        /// Box and Points must be set and hold at least four values and NumPoints points. Points go
        /// at 40 + 16 × i, with X first, then Y.
        /// </summary>
        public byte[] Write()
        {
            int nLength = 40 + 16 * this.NumPoints;
            byte[] res = new byte[nLength];
            Array.Copy(BitConverter.GetBytes(8), 0, res, 0, 4);
            Array.Copy(BitConverter.GetBytes(Box[0]), 0, res, 4, 8);
            Array.Copy(BitConverter.GetBytes(Box[1]), 0, res, 12, 8);
            Array.Copy(BitConverter.GetBytes(Box[2]), 0, res, 20, 8);
            Array.Copy(BitConverter.GetBytes(Box[3]), 0, res, 28, 8);
            Array.Copy(BitConverter.GetBytes(NumPoints), 0, res, 36, 4);
            for (int i = 0; i < NumPoints; i++)
            {
                Array.Copy(BitConverter.GetBytes(Points[i].X), 0, res, 40 + 2 * (8 * i), 8);
                Array.Copy(BitConverter.GetBytes(Points[i].Y), 0, res, 40 + 2 * (8 * i) + 8, 8);
            }
            return res;
        }
    }

    public struct Polyline
    {
        public double[] Box;
        public int NumParts;
        public int NumPoints;
        public int[] Parts;
        public Point[] Points;

        public Polyline(int nParts, int nPoints)
        {
            this.NumParts = nParts;
            this.NumPoints = nPoints;
            this.Parts = new int[nParts];
            this.Points = new Point[nPoints];
            this.Box = new double[4];
        }

        /// <summary>
        /// Layout: type code, box at 4, part count at 36, point count at 40, part start indices
        /// from byte 44, then 16-byte points. For example, 2 parts and 5 points need 44 + 8 + 80 =
        /// 132 bytes.
        /// </summary>
        public void Read(byte[] data)
        {
            this.Box = new double[4];
            this.Box[0] = BitConverter.ToDouble(data, 4);
            this.Box[1] = BitConverter.ToDouble(data, 12);
            this.Box[2] = BitConverter.ToDouble(data, 20);
            this.Box[3] = BitConverter.ToDouble(data, 28);
            this.NumParts = BitConverter.ToInt32(data, 36);
            this.NumPoints = BitConverter.ToInt32(data, 40);
            // Both counts are checked in long arithmetic before any array is allocated, so corrupt
            // counts throw instead of overrunning the buffer.
            if (NumParts < 0 || NumPoints < 0 || 4L * NumParts + 16L * NumPoints > data.Length - 44L)
                throw new ArgumentException("Part or point count does not match the record length.", "data");
            this.Parts = new int[NumParts];
            this.Points = new Point[NumPoints];
            for (int i = 0; i < NumParts; i++)
            {
                Parts[i] = BitConverter.ToInt32(data, 44 + 4 * i);
            }

            byte[] pBytes = new byte[16];
            for (int i = 0; i < NumPoints; i++)
            {
                // Points begin after the part index table, so their position shifts by 4 bytes for
                // each part.
                Array.Copy(data, 44 + 4 * this.NumParts + 16 * i, pBytes, 0, 16);
                Points[i].Read(pBytes);
            }
        }

        /// <summary>
        /// Writes the same layout Read parses. Parts and Points must hold at least NumParts and
        /// NumPoints entries, and the arrays from the two-count constructor satisfy that.
        /// </summary>
        public byte[] Write()
        {
            int nLength = 44 + 4 * NumParts + 16 * NumPoints;
            byte[] res = new byte[nLength];
            Array.Copy(BitConverter.GetBytes(3), 0, res, 0, 4);
            Array.Copy(BitConverter.GetBytes(Box[0]), 0, res, 4, 8);
            Array.Copy(BitConverter.GetBytes(Box[1]), 0, res, 12, 8);
            Array.Copy(BitConverter.GetBytes(Box[2]), 0, res, 20, 8);
            Array.Copy(BitConverter.GetBytes(Box[3]), 0, res, 28, 8);
            Array.Copy(BitConverter.GetBytes(NumParts), 0, res, 36, 4);
            Array.Copy(BitConverter.GetBytes(NumPoints), 0, res, 40, 4);

            for (int i = 0; i < NumParts; i++)
            {
                Array.Copy(BitConverter.GetBytes(Parts[i]), 0, res, 44 + 4 * i, 4);
            }

            int offset = 44 + 4 * NumParts;
            for (int i = 0; i < NumPoints; i++)
            {
                Array.Copy(BitConverter.GetBytes(Points[i].X), 0, res, offset + 2 * (8 * i), 8);
                Array.Copy(BitConverter.GetBytes(Points[i].Y), 0, res, offset + 2 * (8 * i) + 8, 8);
            }
            return res;
        }
    }

    public struct PolylineZ
    {
        public double[] Box;
        public int NumParts;
        public int NumPoints;
        public int[] Parts;
        public PointZ[] Points;

        public PolylineZ(int nParts, int nPoints)
        {
            this.NumParts = nParts;
            this.NumPoints = nPoints;
            this.Parts = new int[nParts];
            this.Points = new PointZ[nPoints];
            this.Box = new double[4];
        }

        /// <summary>
        /// Extends the polyline layout: after the X/Y points come a 16-byte Z range and then one
        /// 8-byte Z per point. The bound check reserves those 16 bytes (44 + 16 = 60) and 24 bytes
        /// per point (16 for X/Y, 8 for Z).
        /// </summary>
        public void Read(byte[] data)
        {
            ShapeType st = (ShapeType)BitConverter.ToInt32(data, 0);
            this.Box = new double[4];
            this.Box[0] = BitConverter.ToDouble(data, 4);
            this.Box[1] = BitConverter.ToDouble(data, 12);
            this.Box[2] = BitConverter.ToDouble(data, 20);
            this.Box[3] = BitConverter.ToDouble(data, 28);
            this.NumParts = BitConverter.ToInt32(data, 36);
            this.NumPoints = BitConverter.ToInt32(data, 40);
            if (NumParts < 0 || NumPoints < 0 || 4L * NumParts + 24L * NumPoints > data.Length - 60L)
                throw new ArgumentException("Part or point count does not match the record length.", "data");
            this.Parts = new int[NumParts];
            this.Points = new PointZ[NumPoints];
            for (int i = 0; i < NumParts; i++)
            {
                Parts[i] = BitConverter.ToInt32(data, 44 + 4 * i);
            }

            // Passing 16-byte slices selects PointZ.Read's X/Y-only branch. Z is filled from the Z
            // block below, and M keeps its default zero.
            byte[] pBytes = new byte[16];
            for (int i = 0; i < NumPoints; i++)
            {
                Array.Copy(data, 44 + 4 * this.NumParts + 16 * i, pBytes, 0, 16);
                Points[i].Read(pBytes);
            }

            int zStartIdx = 44 + 4 * NumParts;                              // Start index of the X/Y point data
            int zMmin = zStartIdx + 16 * NumPoints;                         // Index of the Z range (minimum, maximum)
            int zMmax = zMmin + 16 + 8 * NumPoints;                         // Index following the Z values
            double zMax = BitConverter.ToDouble(data, zMmin);
            double zMin = BitConverter.ToDouble(data, zMmin + 8);
            for (int i = 0; i < NumPoints; i++)                             // Read Z data from byte array
            {
                // Z values start 16 bytes past the end of the X/Y block, just after the range
                // pair. For example, with 1 part and 3 points the X/Y block ends at 96 and the Z
                // values begin at 112.
                Points[i].Z = BitConverter.ToDouble(data, zMmin + 16 + i * 8);
            }


        }

        /// <summary>
        /// Writes the polyline layout plus a Z range and per-point Z values. M values are not
        /// written. For example, 1 part and 3 points give 44 + 4 + 48 + 16 + 24 = 136 bytes.
        /// </summary>
        public byte[] Write()
        {
            int nLength = 44 + 4 * NumParts + 16 * NumPoints + 16 + 8 * NumPoints;
            byte[] res = new byte[nLength];
            Array.Copy(BitConverter.GetBytes(13), 0, res, 0, 4);
            Array.Copy(BitConverter.GetBytes(Box[0]), 0, res, 4, 8);
            Array.Copy(BitConverter.GetBytes(Box[1]), 0, res, 12, 8);
            Array.Copy(BitConverter.GetBytes(Box[2]), 0, res, 20, 8);
            Array.Copy(BitConverter.GetBytes(Box[3]), 0, res, 28, 8);
            Array.Copy(BitConverter.GetBytes(NumParts), 0, res, 36, 4);
            Array.Copy(BitConverter.GetBytes(NumPoints), 0, res, 40, 4);

            for (int i = 0; i < NumParts; i++)
            {
                Array.Copy(BitConverter.GetBytes(Parts[i]), 0, res, 44 + 4 * i, 4);
            }

            int offset = 44 + 4 * NumParts;
            double zMin = 0;
            double zMax = 0;
            for (int i = 0; i < NumPoints; i++)
            {
                Array.Copy(BitConverter.GetBytes(Points[i].X), 0, res, offset + 2 * (8 * i), 8);
                Array.Copy(BitConverter.GetBytes(Points[i].Y), 0, res, offset + 2 * (8 * i) + 8, 8);
                // The i == 0 test seeds both bounds from the first point. With no points, both
                // stay 0 in the range written below.
                if (i == 0 || Points[i].Z < zMin)
                    zMin = Points[i].Z;
                if (i == 0 || Points[i].Z > zMax)
                    zMax = Points[i].Z;
            }

            // The range pair is written minimum first, then maximum, right after the X/Y block,
            // followed by the Z values in point order.
            int zOffset = offset + 16 * NumPoints;
            Array.Copy(BitConverter.GetBytes(zMin), 0, res, zOffset, 8);
            Array.Copy(BitConverter.GetBytes(zMax), 0, res, zOffset + 8, 8);
            for (int i = 0; i < NumPoints; i++)
            {
                Array.Copy(BitConverter.GetBytes(Points[i].Z), 0, res, zOffset + 16 + 8 * i, 8);
            }
            return res;
        }
    }
}

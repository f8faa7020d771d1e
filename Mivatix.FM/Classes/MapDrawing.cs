/*
 * Renders a 2D map onto a GDI+ surface. It draws task lines, reference lines, points of interest,
 * an optional height map, labels, a title, a compass and a legend, and it also handles mouse
 * panning, zooming and compass dragging. Update fits the bounding box of the line and height-map
 * data into DrawingArea and stores the result in mapScale and mapOffset. Every Draw* method then
 * maps world coordinates with screen = mapScale * (world + mapOffset) and flips Y against
 * DrawingArea.Height. Pan and Zoom change MapCenter or MapZoom, call Update(true), which raises
 * Changed, and invalidate the PictureBox so that Draw runs again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Mivatix.Crs;

namespace Mivatix.FM.Classes
{
    /// <summary>
    /// Holds the data to show and the view state. mapScale and mapOffset are only recomputed in
    /// Update, so Update must run after the data, DrawingArea, MapZoom or MapCenter change; before
    /// the first Update, mapScale is 0 and everything collapses onto the bottom-left corner.
    /// </summary>
    public class MapDrawing
    {
        #region Properties

        /// <summary>
        /// HideLabels suppresses every label kind at once; the three flags below each suppress a
        /// single kind.
        /// </summary>
        public bool HideLabels { get; set; }
        public bool HidePoiLabels { get; set; }
        public bool HideRefLineLabels { get; set; }
        public bool HideTaskLabels { get; set; }

        /// <summary>
        /// When true, Draw paints the height map in place of the task lines and their labels.
        /// </summary>
        public bool DisplayHeightMap { get; set; }
 

        /// <summary>
        /// Write-only; Draw centres it at the top. Unlike Address, setting it does not raise
        /// Changed.
        /// </summary>
        public string Title { set { mapTitle = value; } }
        public string Address { get { return mapAddress; } set { mapAddress = value; if (Changed != null) Changed(this, EventArgs.Empty); } }

        /// <summary>
        /// Draw's legend switch only paints something for Gradient, GPS, DrivingDirection and ATOB;
        /// the other values draw no legend.
        /// </summary>
        public enum LegendType
        {
            None,
            Gradient,
            GPS,
            DrivingDirection,
            ATOB,
            TaskData,
            HeigthMap,
            Lines
        }

        public LegendType legendType = LegendType.None;
        /// <summary>
        /// Gradient legend values: legendValue4 is printed at the top of the bar (y 110) and
        /// legendValue0 at the bottom (y 510), 100 px apart.
        /// </summary>
        public float legendValue0 = 0.0f;
        public float legendValue1 = 1.0f;
        public float legendValue2 = 2.0f;
        public float legendValue3 = 3.0f;
        public float legendValue4 = 4.0f;
        public float legendAverage = 0.0f;
        /// <summary>
        /// Unit suffix appended to every Gradient legend value and to the average.
        /// </summary>
        public string legendAddition = "cm";

        /// <summary>
        /// Multiplier on the fit-to-window scale in Update; Zoom changes it in 0.1 steps and clamps
        /// it to ZOOM_MIN..ZOOM_MAX.
        /// </summary>
        public float MapZoom = 0.75f;
        /// <summary>
        /// Point markers on lines are 2 * MarkerSize pixels wide; a value of 0 or less turns off
        /// line markers and height-map cells.
        /// </summary>
        public float MarkerSize = 2;
        public const float ZOOM_MIN = 0.2f;
        public const float ZOOM_MAX = 15f;
        public const int MARKER_MIN = 2;
        public const int MARKER_MAX = 6;
        #endregion

        #region Private

        private readonly Bitmap compassImage;
        /// <summary>
        /// Screen rectangle of the compass in unrotated pixels; BeginDrag and Drag move it, and
        /// CompassHitTest tests against it.
        /// </summary>
        private Rectangle compassRect;
        private readonly Bitmap legendImage;
        private Rectangle legendRect;
        /// <summary>
        /// World-to-screen transform written by Update: screen X = mapScale * (world X +
        /// mapOffset.X).
        /// </summary>
        private PointF mapOffset;
        private double mapScale;
        private string mapTitle;
        private string mapAddress;

        /// <summary>
        /// Last mouse positions. Pan and Zoom compare the current point with these to get per-move
        /// deltas, so Begin* must run first.
        /// </summary>
        private Point panPoint;
        private Point zoomPoint;
        private Point dragPoint;

        #endregion

        #region Public

        /// <summary>
        /// Class containing all information about task data field (or ref fields?)
        /// </summary>
        // Lines en Polygoon
        public struct Line
        {
            public string Label;
            public Color LineColor;
            public List<Cartesian> Points;
            public int PartFieldID;
            public float workWidth; // werkbreedte
            public bool HideLabel;  // hide label gebruiker kan keuze maken

            /// <summary>
            /// Returns {minX, minY, maxX, maxY}. For null or empty Points it returns the inverted
            /// sentinel box, which leaves any running min/max unchanged.
            /// </summary>
            public double[] BoundingBox
            {
                get
                {
                    double[] bb = new double[4] { 20000000000,   // minX
                                                  20000000000,   // minY
                                                  -20000000000,  // maxX
                                                  -20000000000   // maxY
                                                };

                    if (Points == null)
                        return bb;

                    if (Points.Count == 0)
                        return bb;

                    foreach (Cartesian point in Points)
                    {
                        bb[0] = Math.Min(point.X, bb[0]);
                        bb[1] = Math.Min(point.Y, bb[1]);
                        bb[2] = Math.Max(point.X, bb[2]);
                        bb[3] = Math.Max(point.Y, bb[3]);
                    }

                    return bb;
                }
            }

            /// <summary>
            /// Picks the point at the middle index. Points must hold at least one element, which
            /// DrawTaskLabels checks before it reads this.
            /// </summary>
            public Cartesian Middle
            {
                get
                {
                    // The count is rounded down to even and then halved: 5 points → 4 → index 2; 4
                    // points → index 2; 1 point → index 0.
                    int middle = Points.Count;

                    if (middle % 2 != 0)
                        middle--;

                    return Points[middle / 2];
                }
            }

            public bool IsHit(int x, int y)
            {
                return true;
            }
       }

        /// <summary>
        /// X and Y are world coordinates; Z is the height that DrawHeightMap sorts into colour
        /// bands.
        /// </summary>
        public struct Point3D
        {
            public float X;
            public float Y;
            public float Z;
        }

        /// <summary>
        /// Size is scaled by 3 to get the drawn circle diameter in pixels.
        /// </summary>
        public struct PointOfInterest
        {
            public string Name;
            public string Description;
            public int Size;
            public Color Color;
            public Cartesian Point;
        }

        /// <summary>
        /// Only Width and Height are read, both for fitting and for the Y flip; Location is never
        /// used.
        /// </summary>
        public Rectangle DrawingArea;
        /// <summary>
        /// These are lists of structs, so changing a field of an element means assigning a modified
        /// copy back into the list.
        /// </summary>
        public List<Line> TaskLines;
        public List<Line> ReferenceLines;
        public List<Point3D> HeightMap;
        /// <summary>
        /// Not created by the constructor; it stays null until a caller sets it or Clear runs,
        /// which is why the POI drawers check for null.
        /// </summary>
        public List<PointOfInterest> POIs;
        /// <summary>
        /// Pan offset in screen pixels. Update divides it by mapScale and adds it to mapOffset, so
        /// it shifts the view by exactly that many pixels (Y positive is up).
        /// </summary>
        public Point MapCenter;
        /// <summary>
        /// World-unit edge length of one height-map cell.
        /// </summary>
        public float GridSize;
        /// <summary>
        /// View rotation in degrees, applied to the map layers and compass in Draw and to drag
        /// vectors in Pan.
        /// </summary>
        public float Rotation;
        public bool IsDragging;
        public bool IsPanning;
        public bool IsZooming;

        #endregion

        public delegate void ChangedEventHandler(object sender, EventArgs e);
        public event ChangedEventHandler Changed;

        /// <summary>
        /// Sets the drawing size and default compass and legend rectangles, loads the embedded
        /// images and creates empty line and height-map lists.
        /// </summary>
        public MapDrawing(Size drawingSize)
        {
            DrawingArea.Size = drawingSize;
            IsDragging = false;
            dragPoint = new Point();

            compassRect = new Rectangle(10, 10, 100, 100);
            legendRect = new Rectangle(10, 120, 25, 400);

            System.Reflection.Assembly thisExe;
            thisExe = System.Reflection.Assembly.GetExecutingAssembly();

            // These manifest resource names must match resources embedded in the executing
            // assembly, or the Bitmap cannot be created.
            compassImage = new Bitmap(thisExe.GetManifestResourceStream("Mivatix.FM.Graphics.kompas.png"));
            legendImage = new Bitmap(thisExe.GetManifestResourceStream("Mivatix.FM.Graphics.graph.png"));

            TaskLines = new List<Line>();
            ReferenceLines = new List<Line>();
            HeightMap = new List<Point3D>();
        }

        #region Private functions

        // Draws pois points
        private void DrawPoiPoints(Graphics g)
        {
            // Draws each POI as a filled circle in its own colour, centred on the transformed
            // point.
            if (POIs == null)
                return;

            Pen pen = new Pen(Color.DarkGray);
            SolidBrush br = new SolidBrush(Color.Orange);

            foreach (PointOfInterest p in POIs)
            {
                PointF screenPoint = new PointF();

                // Worked example with mapScale 1.5, mapOffset (66.67, 150), DrawingArea height
                // 600: world (200, 50) → (400, 300) → Y flipped to 300.
                screenPoint.X = (float)(mapScale * (p.Point.X + mapOffset.X));
                screenPoint.Y = (float)(mapScale * (p.Point.Y + mapOffset.Y));
                screenPoint.Y = DrawingArea.Height - screenPoint.Y;

                
                pen.Color = p.Color;
                br.Color = p.Color;

                float size = p.Size * 3;
                g.FillEllipse(br, screenPoint.X - size / 2, screenPoint.Y - size / 2, size, size);
            }
        }

        // Draw reference lines
        private void DrawReferenceLines(Graphics g)
        {
            Pen pen = new Pen(Color.DarkGray);
            SolidBrush br = new SolidBrush(Color.Orange);

            // Draws each reference line as a polyline in its colour, with a dot on each vertex;
            // ReferenceLines must not be null.
            foreach (Line line in ReferenceLines)
            {
                // Lines with no points are skipped, so an empty entry produces no drawing calls.
                if (line.Points == null || line.Points.Count == 0)
                    continue;

                PointF[] points = new PointF[line.Points.Count];

                for (int i = 0; i < line.Points.Count; i++)
                {
                    points[i].X = (float)(mapScale * (line.Points[i].X + mapOffset.X));
                    points[i].Y = (float)(mapScale * (line.Points[i].Y + mapOffset.Y));
                    points[i].Y = DrawingArea.Height - points[i].Y;
                }

                pen.Color = line.LineColor;

                g.DrawLines(pen, points);

                // MarkerSize ≤ 0 skips only the vertex dots; the polyline itself is already drawn.
                if (MarkerSize <= 0)
                    continue;

                br.Color = line.LineColor;
                float size = MarkerSize * 2;

                for (int i = 0; i < line.Points.Count; i++)
                {
                    g.FillEllipse(br, points[i].X - size / 2, points[i].Y - size / 2, size, size);
                }
            }
            // The pen and brush are shared by all lines, with their colour changed per line, and
            // are released once after the loop.
            pen.Dispose();
            br.Dispose();
        }

        // Draw POI labels
        private void DrawReferencePOILabels(Graphics g)
        {
            // Labels show name and description in a box offset from the POI.
            if (HideLabels || HidePoiLabels)
                return;

            if (POIs == null)
                return;

            string label = "";

            foreach (PointOfInterest p in POIs)
            {
                if (string.IsNullOrEmpty(p.Name))
                    continue;

                PointF screenPoint = new PointF();

                screenPoint.X = (float)p.Point.X;
                screenPoint.Y = (float)p.Point.Y;

                screenPoint.X = (float)(mapScale * (screenPoint.X + mapOffset.X));
                screenPoint.Y = (float)(mapScale * (screenPoint.Y + mapOffset.Y));
                screenPoint.Y = DrawingArea.Height - screenPoint.Y;

                // Only a POI whose name equals the previous drawn label is skipped; a repeat
                // separated by another name is drawn again.
                if (label == p.Name)
                    continue;
                label = p.Name;

                DrawLabel(g, p.Name + "\n" + p.Description, screenPoint, Color.Black);
            }
        }

        // Draw line labels
        private void DrawReferenceLineLabels(Graphics g)
        {
            if (HideLabels || HideRefLineLabels)
                return;

            string label = "";

            foreach (Line line in ReferenceLines)
            {
                if (string.IsNullOrEmpty(line.Label) || line.HideLabel)
                    continue;

                if (line.Points == null || line.Points.Count == 0)
                    continue;

                PointF screenPoint = new PointF();

                // Labels sit on the middle vertex when there are more than two points; otherwise
                // they sit at the bounding-box centre, which is the segment midpoint for two
                // points and the point itself for one.
                if (line.Points.Count > 2)
                {
                    int index = line.Points.Count / 2;

                    screenPoint.X = (float)(line.Points[index].X);
                    screenPoint.Y = (float)(line.Points[index].Y);
                }
                else
                {
                    screenPoint.X = (float)(line.BoundingBox[0] + (line.BoundingBox[2] - line.BoundingBox[0]) / 2);
                    screenPoint.Y = (float)(line.BoundingBox[1] + (line.BoundingBox[3] - line.BoundingBox[1]) / 2);
                }

                screenPoint.X = (float)(mapScale * (screenPoint.X + mapOffset.X));
                screenPoint.Y = (float)(mapScale * (screenPoint.Y + mapOffset.Y));
                screenPoint.Y = DrawingArea.Height - screenPoint.Y;

                // As with POIs, consecutive lines sharing a label get only the first one labelled.
                if (label == line.Label)
                    continue;

                label = line.Label;

                DrawLabel(g, line.Label, screenPoint, line.LineColor);
            }
        }

        // Draw lines
        private void DrawTaskLines(Graphics g)
        {
            Pen pen = new Pen(Color.DarkGray);
            SolidBrush br = new SolidBrush(Color.Orange);

            // Same projection and marker logic as DrawReferenceLines; only the pen width differs.
            foreach (Line line in TaskLines)
            {
                if (line.Points == null || line.Points.Count == 0)
                    continue;

                PointF[] points = new PointF[line.Points.Count];

                for (int i = 0; i < line.Points.Count; i++)
                {
                    points[i].X = (float)(mapScale * (line.Points[i].X + mapOffset.X));
                    points[i].Y = (float)(mapScale * (line.Points[i].Y + mapOffset.Y));
                    points[i].Y = DrawingArea.Height - points[i].Y;
                }

                pen.Color = line.LineColor;

                // In line mode the stroke is 1 px. Otherwise workWidth is converted from world
                // units to pixels, so with workWidth 3 and mapScale 1.5 the stroke is 4.5 px wide.
                if (Controller.CoverageDataTypes.Lines == Controller.drawItem)
                { pen.Width = 1; }
                else { pen.Width = line.workWidth * (float)mapScale; }

                g.DrawLines(pen, points);

                if (MarkerSize <= 0)
                    continue;

                br.Color = line.LineColor;
                float size = MarkerSize * 2;

                for (int i = 0; i < line.Points.Count; i++)
                {
                    g.FillEllipse(br, points[i].X - size / 2, points[i].Y - size / 2, size, size);
                }
            }
            pen.Dispose();
            br.Dispose();
        }

        // Draw line labels
        private void DrawTaskLabels(Graphics g)
        {
            if (HideLabels || HideTaskLabels)
                return;

            string label = "";

            foreach (Line line in TaskLines)
            {
                if (string.IsNullOrEmpty(line.Label) || line.HideLabel)
                    continue;

                if (line.Points == null || line.Points.Count == 0)
                    continue;

                PointF screenPoint = new PointF();

                // Anchored at Middle, unlike reference-line labels, which use a bounding-box
                // centre for short lines.
                screenPoint.X = (float)(line.Middle.X);
                screenPoint.Y = (float)(line.Middle.Y);

                

                screenPoint.X = (float)(mapScale * (screenPoint.X + mapOffset.X));
                screenPoint.Y = (float)(mapScale * (screenPoint.Y + mapOffset.Y));
                screenPoint.Y = DrawingArea.Height - screenPoint.Y;

                if (label == line.Label)
                    continue;

                label = line.Label;

                DrawLabel(g, line.Label, screenPoint, line.LineColor);
            }
        }

        // Draw heightmap if wanted
        private void DrawHeightMap(Graphics gr)
        {
            // Colour bands are derived from the mean and population standard deviation of all Z
            // values.
            float average = 0.0f;

            foreach (Point3D point in HeightMap)
            {
                average += point.Z;
            }
            // An empty HeightMap gives 0/0 here, so the band bounds and legend texts become NaN;
            // no cells are drawn because the point loop has nothing to visit.
            average = average / HeightMap.Count;

            float variance = 0.0f;

            foreach (Point3D point in HeightMap)
            {
                float diff = point.Z - average;
                variance += diff * diff;
            }

            float standardDeviation = (float)Math.Sqrt(variance / HeightMap.Count);

            List<HeightRange> rangeList = new List<HeightRange>();

            // With mean 10 and deviation 2 the bands are: Lime 9–11, SkyBlue 7–9, RoyalBlue below
            // 7, Gold 11–13, Red 13 and above.
            var hr1 = new HeightRange
            {
                MinValue = average - standardDeviation / 2,
                MaxValue = average + standardDeviation / 2,
                Color = Color.Lime
            };
            var hr2 = new HeightRange
            {
                MinValue = hr1.MinValue - standardDeviation,
                MaxValue = hr1.MinValue,
                Color = Color.SkyBlue
            };
            var hr3 = new HeightRange
            {
                MinValue = float.MinValue,   // "< max" in the legend: everything below
                MaxValue = hr2.MinValue,
                Color = Color.RoyalBlue
            };
            var hr4 = new HeightRange
            {
                MinValue = hr1.MaxValue,
                MaxValue = hr1.MaxValue + standardDeviation,
                Color = Color.Gold
            };
            var hr5 = new HeightRange
            {
                MinValue = hr4.MaxValue,
                MaxValue = float.MaxValue,   // "> min" in the legend: everything above
                Color = Color.Red
            };
            
            // The order sets both the legend (highest band on top) and the label format chosen by
            // index below: 0 is Red, printed "> min", and 4 is RoyalBlue, printed "< max".
            rangeList.Add(hr5);
            rangeList.Add(hr4);
            rangeList.Add(hr1);
            rangeList.Add(hr2);
            rangeList.Add(hr3);

            SolidBrush brush = new SolidBrush(Color.Red);

            // Legend rows start at y = 150 (120 + 30) and step down 30 px: a 40×20 swatch with its
            // range text to the right.
            int y = 120;
            int i = 0;
            foreach (HeightRange hr in rangeList)
            {
                brush = new SolidBrush(hr.Color);
                y += 20;
                y += 10;

                gr.FillRectangle(brush, 10, y, 40, 20);
                Pen pen = new Pen(Color.Black);
                gr.DrawRectangle(pen, 10, y, 40, 20);

                brush = new SolidBrush(Color.Black);

                string strMin;
                switch (i)
                {
                    case 0:
                        strMin = string.Format("> {0:F2}", hr.MinValue);
                        break;
                    
                    case 4:
                        strMin = string.Format("< {0:F2}", hr.MaxValue);
                        break;
                    
                    default:
                        strMin = string.Format("{0:F2} - {1:F2}", hr.MinValue, hr.MaxValue);
                        break;
                }

                gr.DrawString(strMin,
                              new Font(FontFamily.GenericSansSerif, 9, FontStyle.Bold),
                              brush,
                              60, y + 3);

                i++;
            }

            // Each cell's top-left corner sits on the transformed point, so a cell extends right
            // and down from its sample rather than being centred on it.
            foreach (Point3D point in HeightMap)
            {
                PointF screenPoint = new PointF();

                screenPoint.X = (float)(mapScale * (point.X + mapOffset.X));
                screenPoint.Y = (float)(mapScale * (point.Y + mapOffset.Y));
                screenPoint.Y = DrawingArea.Height - screenPoint.Y;

                if (MarkerSize <= 0)
                    continue;

                // The first band with Min ≤ Z < Max sets the colour. If none matches, the brush
                // keeps the colour it had from the previous point.
                foreach (HeightRange range in rangeList)
                {
                    if (point.Z >= range.MinValue && point.Z < range.MaxValue)
                    {
                        brush.Color = range.Color;
                        break;
                    }
                }

                // Cell size in pixels: with GridSize 2 and mapScale 1.5 the cell is 3 px square.
                float size = (float)(GridSize * mapScale);

                gr.FillRectangle(brush, screenPoint.X, screenPoint.Y, size, size);
            }
        }

        private struct HeightRange
        {
            public float MinValue;
            public float MaxValue;
            public Color Color;
        }

        // Draws labels
        private static void DrawLabel(Graphics g, string label, PointF location, Color borderColor)
        {
            // Draws text in a filled box placed 10 px right of and below the anchor, with a border
            // in borderColor and a leader line from the anchor to the box.
            Pen pen = new Pen(borderColor);
            Font font = new Font("Courier New", 10);

            StringFormat format = new StringFormat()
            {
                LineAlignment = StringAlignment.Center,
                Alignment = StringAlignment.Center
            };

            SizeF size = g.MeasureString(label, font);
            RectangleF rect = new RectangleF(location.X + 10, location.Y + 10, size.Width, size.Height);
            // Widens the box by 2 px on each side and trims 1 px from top and bottom, so the text
            // has a horizontal margin.
            rect.Inflate(2, -1);

            g.FillRectangle(new SolidBrush(SystemColors.Info),
                            rect);

            g.DrawString(label,
                         font,
                         new SolidBrush(Color.Black),
                         rect, format);

            g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
            // The leader line runs to the box's top-left corner, which lies 8 px right and 11 px
            // below the anchor after Inflate.
            g.DrawLine(pen, location, rect.Location);
        }

        #endregion

        #region Interaction

        /// <summary>
        /// Tests against the unrotated compass rectangle in screen pixels.
        /// </summary>
        public bool CompassHitTest(Point pt)
        {
            return compassRect.Contains(pt);
        }

        /// <summary>
        /// Moves the compass so the grab offset stored by BeginDrag is kept under the cursor.
        /// </summary>
        public void Drag(Point pt, PictureBox pct)
        {
            // The old and new rectangles are both invalidated, so the previous compass image is
            // erased and the new one painted.
            pct.Invalidate(compassRect, false);
            compassRect.X = pt.X - dragPoint.X;
            compassRect.Y = pt.Y - dragPoint.Y;
            pct.Invalidate(compassRect, false);
        }

        /// <summary>
        /// Converts the mouse movement since the last call into a MapCenter shift, then refits and
        /// repaints.
        /// </summary>
        public void Pan(Point pt, PictureBox pct)
        {
            float x = pt.X - panPoint.X;
            // Screen Y grows downward but map Y grows upward, hence the reversed subtraction.
            float y = panPoint.Y - pt.Y; // picture box to cartesian inversion

            // Applies the standard rotation matrix. At Rotation 90, a 10 px drag to the right (x
            // 10, y 0) gives xx 0 and yy 10, so MapCenter.Y grows by 10.
            double r = Rotation * Math.PI / 180;
            double xx = Math.Cos(r) * x - Math.Sin(r) * y;
            double yy = Math.Sin(r) * x + Math.Cos(r) * y;

            // The casts truncate, so sub-pixel movement on each event is dropped.
            MapCenter.X += (int)(xx);
            MapCenter.Y += (int)(yy);

            // Advancing panPoint makes each call apply only the movement since the previous call.
            panPoint = pt;
            // Update(true) recomputes mapOffset from the new MapCenter and raises Changed.
            Update(true);
            pct.Invalidate();
        }

        /// <summary>
        /// Only the sign of the horizontal mouse movement matters: each move changes MapZoom by
        /// ±0.1, whatever the distance.
        /// </summary>
        public void Zoom(Point pt, PictureBox pct)
        {
            int dx = pt.X - zoomPoint.X;
            zoomPoint = pt;

            // Starting at 0.75, six leftward moves reach 0.15, which the clamp below raises to
            // 0.2.
            if (dx < 0)
                MapZoom -= 0.1f;
            else if (dx > 0)
                MapZoom += 0.1f;

            if (MapZoom < ZOOM_MIN)
                MapZoom = ZOOM_MIN;

            if (MapZoom > ZOOM_MAX)
                MapZoom = ZOOM_MAX;

            Update(true);
            pct.Invalidate();
        }

        /// <summary>
        /// Stores where inside the compass the press happened, so that Drag keeps that point under
        /// the cursor.
        /// </summary>
        public void BeginDrag(Point pt)
        {
            dragPoint.X = pt.X - compassRect.X;
            dragPoint.Y = pt.Y - compassRect.Y;
            IsDragging = true;
        }

        public void BeginPan(Point pt)
        {
            panPoint.X = pt.X;
            panPoint.Y = pt.Y;
            IsPanning = true;
        }

        public void BeginZoom(Point pt)
        {
            zoomPoint.X = pt.X;
            zoomPoint.Y = pt.Y;
            IsZooming = true;
        }

        public void EndDrag()
        {
            IsDragging = false;
        }

        public void EndPan()
        {
            IsPanning = false;
        }

        public void EndZoom()
        {
            IsZooming = false;
        }

        #endregion // Interaction

        /// <summary>
        /// Paints the rotated map layers first, then unrotated overlays: title, address, the
        /// compass rotated about its own centre, and the legend.
        /// </summary>
        public void Draw(Graphics g)
        {
            SolidBrush blackBrush = new SolidBrush(Color.Black);
            float x, y;

            // Rotation
            x = DrawingArea.Size.Width / 2;
            y = DrawingArea.Size.Height / 2;

            // Rotates about the centre of DrawingArea by translating there, rotating and
            // translating back.
            g.TranslateTransform(x, y);
            g.RotateTransform(Rotation);
            g.TranslateTransform(-x, -y);


            // Order is the z-order: reference lines lie under task data or the height map, and all
            // labels are drawn last so they stay on top.
            DrawReferenceLines(g);
            if (!DisplayHeightMap)
                DrawTaskLines(g);
            if (DisplayHeightMap)
                DrawHeightMap(g);
            DrawPoiPoints(g);
            DrawReferenceLineLabels(g);
            DrawReferencePOILabels(g);

            if (!DisplayHeightMap)
                DrawTaskLabels(g);

            // Clears the map rotation so the title, address and legend are drawn upright.
            g.ResetTransform();

            // Title
            Font titleFont = new Font("Trebuchet MS", 12, FontStyle.Bold);
            StringFormat center = new StringFormat()
                {
                    LineAlignment = StringAlignment.Center,
                    Alignment = StringAlignment.Center
                };

            // The title sits centred at y 20 and the address at y 40.
            g.DrawString(mapTitle, titleFont, blackBrush, DrawingArea.Width / 2f, 20, center);

            // Address
            Font textFont = new Font("Trebuchet MS", 10, FontStyle.Regular);
            g.DrawString(mapAddress, textFont, blackBrush, DrawingArea.Width / 2f, 40, center);

            // Compass
            Rectangle compassArea = compassRect;
            // The compass image is drawn 1 px inside compassRect on each side.
            compassArea.Inflate(-1, -1);
            x = compassRect.Left + compassRect.Width / 2;
            y = compassRect.Top + compassRect.Height / 2;

            // Rotates the compass by the same Rotation as the map, about the compass's own centre.
            g.TranslateTransform(x, y);
            g.RotateTransform(Rotation);
            g.TranslateTransform(-x, -y);
            g.DrawImage(compassImage, compassArea);
            g.ResetTransform();

            // Legend
            Rectangle legendArea = legendRect;
            legendArea.Inflate(-1, -1);
            // The variable is reused with top-left alignment, so legend texts start at their given
            // points.
            center = new StringFormat()
            {
                LineAlignment = StringAlignment.Near,
                Alignment = StringAlignment.Near
            };

            switch (legendType)
            {
                case LegendType.None:
                    break;

                case LegendType.Gradient:
                    // The gradient bitmap fills legendArea (10,120 to 35,520), and the five values
                    // are printed beside it every 100 px, from legendValue4 at the top to
                    // legendValue0 at the bottom.
                    g.DrawImage(legendImage, legendArea);
                    g.DrawString(string.Format("{0:N2}" + legendAddition, legendValue4), titleFont, blackBrush, 40, 110, center);
                    g.DrawString(string.Format("{0:N2}" + legendAddition, legendValue3), titleFont, blackBrush, 40, 210, center);
                    g.DrawString(string.Format("{0:N2}" + legendAddition, legendValue2), titleFont, blackBrush, 40, 310, center);
                    g.DrawString(string.Format("{0:N2}" + legendAddition, legendValue1), titleFont, blackBrush, 40, 410, center);
                    g.DrawString(string.Format("{0:N2}" + legendAddition, legendValue0), titleFont, blackBrush, 40, 510, center);
                    g.DrawString("Average: " + string.Format("{0:N2}" + legendAddition, legendAverage), titleFont, blackBrush, 10, 530, center);
                    break;

                case LegendType.GPS:

                    // Each GPS row is a 25 px swatch with a 3 px border, spaced 30 px apart from y
                    // 110, with its text at x 40.
                    g.DrawRectangle(new Pen(Color.Black,3), new Rectangle(10, 110, 25, 25));
                    g.FillRectangle(new SolidBrush(Color.FromArgb(255, 0, 0)), new Rectangle(10, 110, 25, 25));
                    g.DrawString("Stand alone GPS", titleFont, blackBrush, 40, 110, center);

                    g.DrawRectangle(new Pen(Color.Black, 3), new Rectangle(10, 140, 25, 25));
                    g.FillRectangle(new SolidBrush(Color.FromArgb(255, 192, 0)), new Rectangle(10, 140, 25, 25));
                    g.DrawString("SBAS (WAAS/EGNOSS/MSAS)", titleFont, blackBrush, 40, 140, center);

                    g.DrawRectangle(new Pen(Color.Black, 3), new Rectangle(10, 170, 25, 25));
                    g.FillRectangle(new SolidBrush(Color.FromArgb(255, 255, 0)), new Rectangle(10, 170, 25, 25));
                    g.DrawString("RTK-Float", titleFont, blackBrush, 40, 170, center);

                    g.DrawRectangle(new Pen(Color.Black, 3), new Rectangle(10, 200, 25, 25));
                    g.FillRectangle(new SolidBrush(Color.FromArgb(0, 255, 0)), new Rectangle(10, 200, 25, 25));
                    g.DrawString("RTK-FIX", titleFont, blackBrush, 40, 200, center);

                    g.DrawRectangle(new Pen(Color.Black, 3), new Rectangle(10, 230, 25, 25));
                    g.FillRectangle(new SolidBrush(Color.FromArgb(0, 112, 192)), new Rectangle(10, 230, 25, 25));
                    g.DrawString("DGPS", titleFont, blackBrush, 40, 230, center);

                    g.DrawRectangle(new Pen(Color.Black, 3), new Rectangle(10, 260, 25, 25));
                    g.FillRectangle(new SolidBrush(Color.FromArgb(0, 176, 240)), new Rectangle(10, 260, 25, 25));
                    g.DrawString("Satellite GS", titleFont, blackBrush, 40, 260, center);
                    break;

                case LegendType.DrivingDirection:

                    g.DrawRectangle(new Pen(Color.Black, 3), new Rectangle(10, 110, 25, 25));
                    g.FillRectangle(new SolidBrush(Color.Lime), new Rectangle(10, 110, 25, 25));
                    g.DrawString("Forward", titleFont, blackBrush, 40, 110, center);

                    g.DrawRectangle(new Pen(Color.Black, 3), new Rectangle(10, 140, 25, 25));
                    g.FillRectangle(new SolidBrush(Color.Violet), new Rectangle(10, 140, 25, 25));
                    g.DrawString("Reverse", titleFont, blackBrush, 40, 140, center);
                    break;

                case LegendType.ATOB:
                    g.DrawRectangle(new Pen(Color.Black, 3), new Rectangle(10, 110, 25, 25));
                    g.FillRectangle(new SolidBrush(Color.Lime), new Rectangle(10, 110, 25, 25));
                    g.DrawString("To A", titleFont, blackBrush, 40, 110, center);

                    g.DrawRectangle(new Pen(Color.Black, 3), new Rectangle(10, 140, 25, 25));
                    g.FillRectangle(new SolidBrush(Color.Yellow), new Rectangle(10, 140, 25, 25));
                    g.DrawString("To B", titleFont, blackBrush, 40, 140, center);
                    break;
            }
        }

        /// <summary>
        /// Fits the bounding box of all task lines, reference lines and height-map points into
        /// DrawingArea at MapZoom, centred and then shifted by MapCenter. POIs are not part of the
        /// fit.
        /// </summary>
        public void Update(bool withEvents)
        {
            // Only TaskLines is checked for null; ReferenceLines and HeightMap must also be
            // non-null for the loops below.
            if (TaskLines == null)
                return;

            // data boundaries
            double maxX, minX;
            double maxY, minY;

            // Starts from an inverted sentinel box so the first real coordinate replaces both
            // extremes.
            maxY = maxX = -20000000000;
            minY = minX = 20000000000;

            foreach (Line line in TaskLines)
            {
                // A line with no points returns the sentinel box, which leaves these extremes
                // unchanged.
                minX = Math.Min(line.BoundingBox[0], minX);
                minY = Math.Min(line.BoundingBox[1], minY);
                maxX = Math.Max(line.BoundingBox[2], maxX);
                maxY = Math.Max(line.BoundingBox[3], maxY);
            }

            foreach (Line line in ReferenceLines)
            {
                minX = Math.Min(line.BoundingBox[0], minX);
                minY = Math.Min(line.BoundingBox[1], minY);
                maxX = Math.Max(line.BoundingBox[2], maxX);
                maxY = Math.Max(line.BoundingBox[3], maxY);
            }

            foreach (Point3D point in HeightMap)
            {
                minX = Math.Min(point.X, minX);
                minY = Math.Min(point.Y, minY);
                maxX = Math.Max(point.X, maxX);
                maxY = Math.Max(point.Y, maxY);
            }

            double dataWidth = maxX - minX;
            double dataHeight = maxY - minY;

            // scale and offset calculation
            mapOffset = new PointF();

            // All data on one vertical or horizontal line gives a zero span, so the scale is set
            // to 0 instead of dividing by zero; mapOffset then stays at (0,0).
            if (dataWidth == 0 || dataHeight == 0)
            {
                mapScale = 0.0;
            }
            else
            {
                // The smaller axis scale keeps all data visible. Example: an 800×600 area with
                // data 400 wide and 100 high gives xScale 2 and yScale 6, so the scale is 2, or
                // 1.5 after a MapZoom of 0.75.
                double xScale = (DrawingArea.Width) / (maxX - minX);
                double yScale = (DrawingArea.Height) / (maxY - minY);
                mapScale = Math.Min(xScale, yScale);
                mapScale *= MapZoom;

                double offsetRealX = minX + (maxX - minX) / 2;
                double offsetRealY = minY + (maxY - minY) / 2;

                // Chosen so the data centre lands on the screen centre: with scale 1.5 and centre
                // (200, 50), offset X = 800/3 − 200 ≈ 66.67 and offset Y = 600/3 − 50 = 150.
                mapOffset.X = (float)((DrawingArea.Width / (2 * mapScale)) - offsetRealX);
                mapOffset.Y = (float)((DrawingArea.Height / (2 * mapScale)) - offsetRealY);

                // fix pan error
                mapOffset.X += (float)(MapCenter.X / mapScale);
                mapOffset.Y += (float)(MapCenter.Y / mapScale);
            }

            // Passing false lets callers refit silently, without triggering Changed handlers.
            if (withEvents && Changed != null)
                Changed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Replaces all data lists, including POIs, with new empty lists and raises Changed.
        /// </summary>
        public void Clear()
        {
            ReferenceLines = new List<Line>();
            TaskLines = new List<Line>();
            HeightMap = new List<Point3D>();
            POIs = new List<PointOfInterest>();

            // mapScale and mapOffset keep their old values until the next Update.
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
    }
}

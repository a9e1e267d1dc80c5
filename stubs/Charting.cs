// Charting.cs - a stand-in written for this project. It replaces
// System.Windows.Forms.DataVisualization.Charting, which can't be had here (Mono ships only an
// empty shell whose ChartAreas.Add throws NotImplementedException), with only the members that
// Dialog_Graph.cs calls. The Chart draws itself: the axes of its first chart area scaled to all
// points of all series, a few tick values, the axis titles, and each series as a line with
// circle markers.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// This stub's enum holds only Line, while the library's SeriesChartType has many chart types;
    /// OnPaint here draws every series as lines whatever ChartType says.
    /// </summary>
    public enum SeriesChartType { Line = 3 }

    public enum MarkerStyle { None = 0, Circle = 2 }

    public abstract class ChartNamedElement
    {
        public string Name { get; set; } = "";
    }

    /// <summary>A list that tells its chart to redraw when it changes.</summary>
    public class ChartElementCollection<T> : Collection<T>
    {
        internal Action Changed;
        void Notify() { Changed?.Invoke(); }
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); Notify(); }
        protected override void SetItem(int index, T item) { base.SetItem(index, item); Notify(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Notify(); }
        protected override void ClearItems() { base.ClearItems(); Notify(); }
    }

    public class ChartNamedElementCollection<T> : ChartElementCollection<T> where T : ChartNamedElement
    {
        public T this[string name]
        {
            get
            {
                T found = this.FirstOrDefault(e => e.Name == name);
                if (found == null) throw new ArgumentException("No chart element named '" + name + "'.");
                return found;
            }
        }
    }

    public class Axis
    {
        public string Title { get; set; } = "";
        public bool IsMarginVisible { get; set; } = true;
    }

    public class ChartArea : ChartNamedElement
    {
        public ChartArea() { }
        public ChartArea(string name) { Name = name; }
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
    }

    /// <summary>
    /// Legend has no members in this stub and OnPaint never draws a legend, whereas the library's
    /// Chart draws one for series that are visible in a legend.
    /// </summary>
    public class Legend : ChartNamedElement { }

    public class Title : ChartNamedElement
    {
        public string Text { get; set; } = "";
    }

    public class DataPoint
    {
        public DataPoint() { }
        public DataPoint(double xValue, double yValue) { XValue = xValue; YValues = new[] { yValue }; }
        public double XValue { get; set; }
        public double[] YValues { get; set; } = new double[1];
    }

    public class DataPointCollection : ChartElementCollection<DataPoint> { }

    public class Series : ChartNamedElement
    {
        public Series() { Points.Changed = () => Changed?.Invoke(); }
        public Series(string name) : this() { Name = name; }
        internal Action Changed;
        public string ChartArea { get; set; } = "";
        public SeriesChartType ChartType { get; set; } = SeriesChartType.Line;
        public string Legend { get; set; } = "";
        public bool IsVisibleInLegend { get; set; } = true;
        public int BorderWidth { get; set; } = 1;
        public MarkerStyle MarkerStyle { get; set; } = MarkerStyle.None;
        public int MarkerSize { get; set; } = 5;
        public DataPointCollection Points { get; } = new DataPointCollection();
    }

    public class SeriesCollection : ChartNamedElementCollection<Series>
    {
        internal Action Redraw;
        protected override void InsertItem(int index, Series item) { item.Changed = Redraw; base.InsertItem(index, item); }
        protected override void SetItem(int index, Series item) { item.Changed = Redraw; base.SetItem(index, item); }
    }

    public class Chart : Control, ISupportInitialize
    {
        static readonly Color[] Palette =
        {
            Color.RoyalBlue, Color.OrangeRed, Color.SeaGreen, Color.DarkOrchid, Color.Goldenrod, Color.Teal,
        };

        public Chart()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            BackColor = Color.White;
            Action redraw = () => Invalidate();
            ChartAreas.Changed = redraw;
            Legends.Changed = redraw;
            Titles.Changed = redraw;
            Series.Changed = redraw;
            Series.Redraw = redraw;
        }

        public ChartNamedElementCollection<ChartArea> ChartAreas { get; } = new ChartNamedElementCollection<ChartArea>();
        public ChartNamedElementCollection<Legend> Legends { get; } = new ChartNamedElementCollection<Legend>();
        public SeriesCollection Series { get; } = new SeriesCollection();
        public ChartNamedElementCollection<Title> Titles { get; } = new ChartNamedElementCollection<Title>();

        public void BeginInit() { }
        public void EndInit() { Invalidate(); }

        // The value range of one axis: padded (when its margin is visible), a flat range widened,
        // and the ends put on whole ticks.
        static void Range(double min, double max, bool margin, out double lo, out double hi, out double step)
        {
            if (min > max) { min = 0; max = 1; }
            if (max - min <= Math.Max(Math.Abs(min), Math.Abs(max)) * 1e-12)
            {
                double d = Math.Abs(min) > 0 ? Math.Abs(min) * 0.1 : 1;
                min -= d; max += d;
            }
            else if (margin)
            {
                double pad = (max - min) * 0.05;
                min -= pad; max += pad;
            }
            double raw = (max - min) / 5, mag = Math.Pow(10, Math.Floor(Math.Log10(raw))), f = raw / mag;
            step = (f < 1.5 ? 1 : f < 3.5 ? 2 : f < 7.5 ? 5 : 10) * mag;
            lo = min; hi = max;
            if (margin)
            {
                lo = Math.Floor(min / step) * step;
                hi = Math.Ceiling(max / step) * step;
            }
        }

        static string Label(double v, double step)
        {
            v = Math.Round(v / step) * step;
            if (Math.Abs(v) < step * 1e-9) v = 0;
            return v.ToString("G6");
        }

        static double[] Ticks(double lo, double hi, double step)
        {
            var ticks = new System.Collections.Generic.List<double>();
            for (double t = Math.Ceiling(lo / step - 1e-9) * step; t <= hi + step * 1e-9 && ticks.Count < 50; t += step)
                ticks.Add(t);
            return ticks.ToArray();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            if (ChartAreas.Count == 0) return;
            // Only the first chart area is drawn, and each series' ChartArea name is ignored,
            // unlike the library, which places each series in the area it names.
            ChartArea area = ChartAreas[0];
            g.SmoothingMode = SmoothingMode.AntiAlias;

            var pts = Series.SelectMany(s => s.Points)
                .Where(p => !double.IsNaN(p.XValue) && !double.IsInfinity(p.XValue) &&
                            !double.IsNaN(p.YValues[0]) && !double.IsInfinity(p.YValues[0])).ToList();
            double xmin = 0, xmax = 1, ymin = 0, ymax = 1;
            if (pts.Count > 0)
            {
                xmin = pts.Min(p => p.XValue); xmax = pts.Max(p => p.XValue);
                ymin = pts.Min(p => p.YValues[0]); ymax = pts.Max(p => p.YValues[0]);
            }
            Range(xmin, xmax, area.AxisX.IsMarginVisible, out double x0, out double x1, out double xs);
            Range(ymin, ymax, area.AxisY.IsMarginVisible, out double y0, out double y1, out double ys);
            double[] xt = Ticks(x0, x1, xs), yt = Ticks(y0, y1, ys);

            Font font = Font;
            float fh = font.GetHeight(g);
            // All titles are joined into one centred line here, while the library lays out each
            // Title as its own element.
            string title = string.Join(" ", Titles.Select(t => t.Text).Where(t => !string.IsNullOrEmpty(t)));
            float labelW = yt.Select(t => g.MeasureString(Label(t, ys), font).Width).DefaultIfEmpty(0).Max();
            float left = 6 + (string.IsNullOrEmpty(area.AxisY.Title) ? 0 : fh + 4) + labelW + 4;
            float top = 10 + (title.Length > 0 ? fh + 4 : 0);
            float bottom = 4 + fh + 2 + (string.IsNullOrEmpty(area.AxisX.Title) ? 0 : fh + 4) + 4;
            float right = 10 + g.MeasureString(Label(x1, xs), font).Width / 2;
            var plot = new RectangleF(left, top, Width - left - right, Height - top - bottom);
            if (plot.Width < 10 || plot.Height < 10) return;

            Func<double, float> px = v => plot.Left + (float)((v - x0) / (x1 - x0) * plot.Width);
            Func<double, float> py = v => plot.Bottom - (float)((v - y0) / (y1 - y0) * plot.Height);

            using (var text = new SolidBrush(ForeColor))
            using (var grid = new Pen(Color.Gainsboro))
            using (var axis = new Pen(Color.Black))
            {
                var center = new StringFormat { Alignment = StringAlignment.Center };
                var rightAlign = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center };
                if (title.Length > 0) g.DrawString(title, font, text, Width / 2f, 6, center);
                foreach (double t in xt)
                {
                    float x = px(t);
                    g.DrawLine(grid, x, plot.Top, x, plot.Bottom);
                    g.DrawLine(axis, x, plot.Bottom, x, plot.Bottom + 4);
                    g.DrawString(Label(t, xs), font, text, x, plot.Bottom + 5, center);
                }
                foreach (double t in yt)
                {
                    float y = py(t);
                    g.DrawLine(grid, plot.Left, y, plot.Right, y);
                    g.DrawLine(axis, plot.Left - 4, y, plot.Left, y);
                    g.DrawString(Label(t, ys), font, text, plot.Left - 5, y, rightAlign);
                }
                g.DrawLine(axis, plot.Left, plot.Top, plot.Left, plot.Bottom);
                g.DrawLine(axis, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
                if (!string.IsNullOrEmpty(area.AxisX.Title))
                    g.DrawString(area.AxisX.Title, font, text, plot.Left + plot.Width / 2, plot.Bottom + 5 + fh + 4, center);
                if (!string.IsNullOrEmpty(area.AxisY.Title))
                {
                    GraphicsState state = g.Save();
                    g.TranslateTransform(6, plot.Top + plot.Height / 2);
                    g.RotateTransform(-90);
                    g.DrawString(area.AxisY.Title, font, text, 0, 0, center);
                    g.Restore(state);
                }
            }

            g.SetClip(RectangleF.Inflate(plot, 4, 4));
            for (int i = 0; i < Series.Count; i++)
            {
                Series s = Series[i];
                PointF[] p = s.Points
                    .Where(d => !double.IsNaN(d.XValue) && !double.IsInfinity(d.XValue) &&
                                !double.IsNaN(d.YValues[0]) && !double.IsInfinity(d.YValues[0]))
                    .Select(d => new PointF(px(d.XValue), py(d.YValues[0]))).ToArray();
                // Colours come from this stub's own six-colour list by series index, repeating
                // after six, not from the library's palette settings.
                Color c = Palette[i % Palette.Length];
                if (p.Length > 1)
                    using (var pen = new Pen(c, Math.Max(1, s.BorderWidth)) { LineJoin = LineJoin.Round })
                        g.DrawLines(pen, p);
                if (s.MarkerStyle == MarkerStyle.Circle && s.MarkerSize > 0)
                    using (var brush = new SolidBrush(c))
                        foreach (PointF q in p)
                            g.FillEllipse(brush, q.X - s.MarkerSize / 2f, q.Y - s.MarkerSize / 2f, s.MarkerSize, s.MarkerSize);
            }
            g.ResetClip();
        }
    }
}

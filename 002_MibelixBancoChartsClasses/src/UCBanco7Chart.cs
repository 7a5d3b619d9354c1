using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Mibelix.Banco.Charts.Classes;
using Mibelix.Banco.Charts.Main;

namespace Mibelix.Banco.Charts.Controls
{
    /// <summary>
    /// Chart control of the evaluations. showData draws a DataContainerBanco; every setting redraws
    /// the data last shown, so settings may come before or after showData.
    /// </summary>
    public class UCBanco7Chart : UserControl
    {
        /// <summary>
        /// Chart types 16 to 28 of ChartTypeAsInt (the numbers of the evaluation's type list):
        /// Linie, Linie-Welle, Treppe, the same in 3D, Fläche, -, Fläche-Welle, 3D-Fläche, -,
        /// Fläche-3D-Welle, and 28 the pie of the comparison.
        /// </summary>
        private static readonly SeriesChartType[] Typen = {
            SeriesChartType.Line, SeriesChartType.Spline, SeriesChartType.StepLine,
            SeriesChartType.Line, SeriesChartType.Spline, SeriesChartType.StepLine,
            SeriesChartType.Area, SeriesChartType.Area, SeriesChartType.SplineArea,
            SeriesChartType.Area, SeriesChartType.Area, SeriesChartType.SplineArea,
            SeriesChartType.Pie };

        private Chart chart;
        private ChartArea area;
        private Legend legend;
        private DataContainerBanco mData;
        private int mChartType;
        private bool mWithoutGradient, mBlackAndWhite, mShowLabels, mShowPercent;

        public UCBanco7Chart()
        {
            chart = new Chart();
            chart.Dock = DockStyle.Fill;
            area = new ChartArea("Bereich");
            chart.ChartAreas.Add(area);
            legend = new Legend("Legende");
            legend.Enabled = false;
            chart.Legends.Add(legend);
            Controls.Add(chart);
        }

        /// <summary>
        /// 0-15: Säule (0-7) or Balken (8-15), +2 in 3D, +4 as cylinder; 16-28: see Typen.
        /// </summary>
        public int ChartTypeAsInt
        {
            get { return mChartType; }
            set { mChartType = value; Zeichne(); }
        }

        public bool WithoutGradient
        {
            get { return mWithoutGradient; }
            set { mWithoutGradient = value; Zeichne(); }
        }

        public bool BlackAndWhite
        {
            get { return mBlackAndWhite; }
            set { mBlackAndWhite = value; Zeichne(); }
        }

        public bool ShowLegend
        {
            get { return legend.Enabled; }
            set { legend.Enabled = value; }
        }

        public bool ShowLabels
        {
            get { return mShowLabels; }
            set { mShowLabels = value; Zeichne(); }
        }

        public bool ShowPercent
        {
            get { return mShowPercent; }
            set { mShowPercent = value; Zeichne(); }
        }

        /// <summary>
        /// Background colour of the chart area as ARGB.
        /// </summary>
        public int BackgroundColorAreaAsRgb
        {
            get { return area.BackColor.ToArgb(); }
            set { area.BackColor = Color.FromArgb(value); }
        }

        /// <summary>
        /// Every n-th label of the x axis is shown.
        /// </summary>
        public int AxisXInterval
        {
            get { return (int)area.AxisX.Interval; }
            set { area.AxisX.Interval = value; }
        }

        /// <summary>
        /// Format of the x-axis labels; empty shows the labels as given.
        /// </summary>
        public string AxisXCustomLabel
        {
            get { return area.AxisX.LabelStyle.Format; }
            set { area.AxisX.LabelStyle.Format = value; }
        }

        public void showData(DataContainerBanco data)
        {
            mData = data;
            Zeichne();
        }

        private void Zeichne()
        {
            chart.Series.Clear();
            if (mData == null)
                return;

            int t = mChartType;
            SeriesChartType typ;
            bool b3D;
            if (t >= 0 && t < 16)
            {
                typ = t < 8 ? SeriesChartType.Column : SeriesChartType.Bar;
                b3D = (t & 2) != 0;
            }
            else
            {
                typ = Typen[t < 16 ? 0 : System.Math.Min(t, 28) - 16];
                b3D = t == 19 || t == 20 || t == 21 || t == 25 || t == 27;
            }
            area.Area3DStyle.Enable3D = b3D;

            for (int i = 0; i < mData.Serien.Count; i++)
            {
                DataItemBancoSeria seria = mData.Serien[i];
                // Series names must be unique in the chart; the text goes to the legend.
                Series s = new Series("Serie" + i);
                s.ChartArea = area.Name;
                s.Legend = legend.Name;
                s.LegendText = seria.Text;
                s.ChartType = typ;
                s.Color = Farbe(seria.Color);
                if (t >= 0 && t < 16 && (t & 4) != 0)
                    s["DrawingStyle"] = "Cylinder";
                s.BackGradientStyle = mWithoutGradient ? GradientStyle.None : GradientStyle.TopBottom;
                s.IsValueShownAsLabel = mShowLabels || mShowPercent;
                if (mShowPercent)
                    s.Label = "#PERCENT{P0}";
                foreach (DataPoint p in seria.Points)
                {
                    DataPoint punkt = p.Clone();
                    if (!p.Color.IsEmpty)
                        punkt.Color = Farbe(p.Color.ToArgb());
                    s.Points.Add(punkt);
                }
                chart.Series.Add(s);
            }
        }

        /// <summary>
        /// The colour, or its grey value when BlackAndWhite is set.
        /// </summary>
        private Color Farbe(int argb)
        {
            Color c = Color.FromArgb(argb);
            if (!mBlackAndWhite)
                return c;
            int grau = (c.R * 30 + c.G * 59 + c.B * 11) / 100;
            return Color.FromArgb(c.A, grau, grau, grau);
        }
    }
}

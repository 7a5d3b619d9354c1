using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;

namespace Mibelix.Banco.Charts.Classes
{
    /// <summary>
    /// One series of a chart: legend text, ARGB colour and its points.
    /// </summary>
    public class DataItemBancoSeria
    {
        private List<DataPoint> _points = new List<DataPoint>();

        public string Text { get; set; }
        public int Color { get; set; }

        public List<DataPoint> Points
        {
            get { return _points; }
        }

        /// <summary>
        /// Adds the point at x with its axis label; it takes the colour of the series.
        /// </summary>
        public void addDataPoint(int x, double value, string text)
        {
            DataPoint point = new DataPoint(x, value);
            point.AxisLabel = text;
            _points.Add(point);
        }

        /// <summary>
        /// Adds the point with a colour of its own (ARGB), e.g. one colour per piece of a pie.
        /// </summary>
        public void addDataPointWithColor(int x, double value, string text, int color)
        {
            addDataPoint(x, value, text);
            _points[_points.Count - 1].Color = System.Drawing.Color.FromArgb(color);
        }
    }
}

using Mibelix.Banco.Charts.Main;

namespace Mibelix.Banco.Auswertung
{
    /// <summary>
    /// Plain replacement of the wizard window for Mono (no WPF): only the check boxes of its pages
    /// that the calculation reads.
    /// </summary>
    public class MibelixAuswertung
    {
        public Auswahl a = new Auswahl();
        public Vorschau vo = new Vorschau();
    }

    public class Haken
    {
        public bool? IsChecked = false;
    }

    public class Auswahl
    {
        public Haken chkSumme = new Haken();
        public Haken chkUnterkat = new Haken();

        public void chkClick(clsCheckView cKat)
        {
        }
    }

    public class Vorschau
    {
        public Haken chkNoSaldo = new Haken();
    }

    /// <summary>
    /// Copy of the period entry of Auswahl.xaml.cs, which holds a WPF page.
    /// </summary>
    public class clsChartIntervals
    {
        public string Interval { get; set; }
        public int Index { get; set; }
    }
}

namespace Mibelix.Banco.WpfWizControls
{
    /// <summary>
    /// The WPF half of the range control; the date half (MibelixNetBereich.Datum.cs) is the real one.
    /// </summary>
    public partial class MibelixNetBereich
    {
        public MibelixNetBereich(bool bCurrentMonth)
        {
            mCurrentMonth = bCurrentMonth;
        }
    }
}

namespace Mibelix.Banco.Charts.Controls
{
    /// <summary>
    /// Plain replacement of the chart control (Mono's DataVisualization cannot create a Chart):
    /// keeps the settings and the data last shown.
    /// </summary>
    public class UCBanco7Chart
    {
        public int ChartTypeAsInt { get; set; }
        public bool WithoutGradient { get; set; }
        public bool BlackAndWhite { get; set; }
        public bool ShowLegend { get; set; }
        public bool ShowLabels { get; set; }
        public bool ShowPercent { get; set; }
        public int BackgroundColorAreaAsRgb { get; set; }
        public int AxisXInterval { get; set; }
        public string AxisXCustomLabel { get; set; }
        public DataContainerBanco Data { get; private set; }

        public void showData(DataContainerBanco data)
        {
            Data = data;
        }
    }
}

namespace Mibelix.Banco.Option
{
    /// <summary>
    /// Plain replacement of the WPF progress window.
    /// </summary>
    public class MibelixProgress
    {
        public MibelixProgress(string Titel, string Text)
        {
            this.Text = Text;
        }

        public double MinWidth { get; set; }
        public double Progress { get; set; }
        public string Text { get; set; }

        public void Show()
        {
        }

        public void Close()
        {
        }
    }
}

namespace System.Windows.Input
{
    /// <summary>
    /// Plain replacement of the WPF wait cursor.
    /// </summary>
    public static class Mouse
    {
        public static object OverrideCursor { get; set; }
    }

    public static class Cursors
    {
        public static readonly object Wait = new object();
    }
}

/*
 * Hosts a Banco7 chart inside this WPF user control and swaps it for the chart that an evaluation
 * dialog produces. The constructor puts a default chart into host. DoAuswertung,
 * LadeStartAuswertung and ChangeStartAuswertung each build a MibelixAuswertung with a mode string,
 * put its chart into host, and return a result or variant string. LadeStartAuswertung and a
 * DoAuswertung call with a connection store that connection in mdb, so a later DoAuswertung call
 * without one reuses it. The option setters at the end act only on the chart set by the most
 * recent call.
 */
using Mibelix.Banco.Auswertung;
using Mibelix.Banco.Charts.Controls;
using Mibelix.Banco.Db;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Mibelix.Banco.WpfWizControls
{
    /// <summary>
    /// Interaction logic for MibelixAuswForm.xaml
    /// </summary>
    public partial class MibelixAuswForm : UserControl
    {
        /// <summary>
        /// Chart currently shown in host. Each load or dialog call replaces it, so the option
        /// setters below affect only the latest chart.
        /// </summary>
        private UCBanco7Chart mChart = null;
        private Connection mdb = null;
        private string sAuswData = "";

        public MibelixAuswForm()
        {
            this.InitializeComponent();
            this.mChart = new UCBanco7Chart();
            this.mChart.ChartTypeAsInt = 0;
            this.mChart.BackColor = System.Drawing.Color.CadetBlue;
            // A chart appears only once it is assigned to host.Child; changing mChart alone does
            // not change what is shown.
            this.host.Child = this.mChart;
            this.mChart.ShowLegend = true;
            this.mChart.WithoutGradient = true;
        }

        public string DoAuswertung(Connection db = null, string option = "")
        {
            string sResult;

            try
            {
                // A null argument keeps the stored connection, so a first call with null passes
                // whatever mdb holds, which is null before any connection was given.
                if ((db != null))
                    this.mdb = db;

                var ds = new MibelixAuswertung(this.mdb, option);
                ds.ShowDialog();

                sResult = ds.Result;
                // Only an "OK" result updates AuswData; any other result keeps the previous data,
                // but the dialog's chart is still taken and hosted below.
                if (sResult == "OK")
                {
                    this.sAuswData = ds.AuswData;
                }

                this.mChart = ds.GetChart();
                this.host.Child = this.mChart;
                ds.Close();

                return sResult;
            }
            catch (Exception ex)
            {
                // Errors are shown in a message box and reach the caller as an empty string
                // instead of an exception.
                System.Windows.Forms.MessageBox.Show(ex.Message);
                return "";
            }
        }

        public string LadeStartAuswertung(Connection db)
        {
            this.mChart = new UCBanco7Chart();
            this.mChart.ChartTypeAsInt = 0;
            mdb = db;
            // In "LoadStart" mode the new chart is handed to MibelixAuswertung and no dialog is
            // shown; the variant string is read before the form is closed.
            var ad = new MibelixAuswertung(db, "LoadStart", mChart);
            string sResult = ad.VariantenString;
            this.host.Child = this.mChart;
            ad.Close();
            return sResult;
        }

        public string ChangeStartAuswertung(Connection db)
        {
            var ds = new MibelixAuswertung(db, "ChangeStart");
            ds.ShowDialog();

            // On a non-OK result the current chart stays in host and an empty string is returned;
            // host is made visible in both branches.
            if (ds.Result == "OK")
            {
                this.mChart = ds.GetChart();
                this.host.Child = this.mChart;
                this.host.Visibility = System.Windows.Visibility.Visible;
                return ds.VariantenString;
            }
            else
            {
                this.host.Visibility = System.Windows.Visibility.Visible;
                return string.Empty;
            }

        }

        public string AuswData
        {
            get
            {
                return this.sAuswData;
            }
        }


        public void SetChart(UCBanco7Chart chart)
        {
            this.mChart = new UCBanco7Chart();
            this.mChart = chart;
            this.host.Child = this.mChart;
        }

        public void ChartTypeAsInt(int iTyp)
        {
            this.mChart.ChartTypeAsInt = iTyp;
        }

        public void ShowLegend(bool bShow)
        {
            this.mChart.ShowLegend = bShow;
        }

        public void BlackAndWhite(bool bBW)
        {
            this.mChart.BlackAndWhite = bBW;
        }

        public void ShowLabels(bool bShow)
        {
            this.mChart.ShowLabels = bShow;
        }

        public void ShowPercent(bool bShow)
        {
            this.mChart.ShowPercent = bShow;
        }
    }
}

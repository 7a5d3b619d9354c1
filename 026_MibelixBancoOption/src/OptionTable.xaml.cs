/*
 * Lays out option rows in the spOptionen panel, appending OptionControls, headers and other
 * elements in call order with fixed margins. Clear empties the panel. Save reaches only the
 * OptionControl children and skips headers and containers, so whatever those containers hold must
 * be saved by their owner.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Mibelix.Banco.Option
{
    /// <summary>
    /// Interaction logic for OptionTable.xaml
    /// </summary>
    public partial class OptionTable : Grid
    {
        public OptionTable()
        {
            InitializeComponent();
        }
        #region Spezial
        public void Add(OptionControl opt)
        {
            opt.Margin = new Thickness(2, 4, 2, 4);
            spOptionen.Children.Add(opt);
        }

        /// <summary>
        /// The element must not still belong to another panel, because a WPF element can have only
        /// one parent; Umsatz removes it from grd before calling this.
        /// </summary>
        public void AddContainer(FrameworkElement ctl)
        {
            ctl.Margin = new Thickness(2, 1, 0, 1);
            spOptionen.Children.Add(ctl);
        }

        /// <summary>
        /// A negative MarginLeft, such as the -2 used in Umsatz, shifts the element slightly left
        /// of the panel edge.
        /// </summary>
        public void AddContainer(FrameworkElement ctl, double MarginLeft)
        {
            ctl.Margin = new Thickness(MarginLeft, 1, 0, 1);
            spOptionen.Children.Add(ctl);
        }

        public void AddHeader(string Text)
        {
            System.Windows.Controls.Label lbl = new Label();
            lbl.Content = Text;
            lbl.Background = Brushes.AntiqueWhite;
            lbl.Opacity = 1;
            lbl.Height = 24;
            lbl.FontWeight = System.Windows.FontWeights.Bold;
            lbl.Margin = new Thickness(0, 6, 0, 3);
            spOptionen.Children.Add(lbl);
        }

        public void Clear()
        {
            spOptionen.Children.Clear();
        }

        public void Save()
        {
            foreach(Object obj in spOptionen.Children)
                if (obj is OptionControl)
                    ((OptionControl)obj).Save();
        }
        #endregion
    }
}

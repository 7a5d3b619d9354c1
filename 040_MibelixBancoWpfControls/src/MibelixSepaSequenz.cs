/*
 * Offers the four SEPA direct-debit sequence types in a ComboBox and converts the selection to and
 * from the sequence codes FRST, RCUR, FNAL and OOFF by item position.
 */
using System;
using System.Windows.Controls;

namespace Mibelix.Banco.WpfControls
{
    public class MibelixSepaSequenz : ComboBox
    {
        /// <summary>
        /// Preselects the first entry; exceptions while filling the list are swallowed.
        /// </summary>
        public MibelixSepaSequenz()
        {
            try
            { 
                this.Items.Add("Erstmalig");
                this.Items.Add("Wiederkehrend");
                this.Items.Add("Letztmals");
                this.Items.Add("Einmalig");
                this.SelectedIndex = 0;
                this.Text = "Erstmalig";
            }
            catch (Exception)
            { }

        }

        /// <summary>
        /// The item order in the constructor must match these indexes. Any index other than 0 to 2,
        /// including -1 for no selection, reads as OOFF, and any unknown or null value written
        /// selects the fourth entry.
        /// </summary>
        public String Sequenz
        {
            get
            {
                if (this.SelectedIndex == 0) return "FRST";
                else if (this.SelectedIndex == 1) return "RCUR";
                else if (this.SelectedIndex == 2) return "FNAL";
                else return "OOFF";
            }

            set
            {
                if (value == "FRST") this.SelectedIndex = 0;
                else if (value == "RCUR") this.SelectedIndex = 1;
                else if (value == "FNAL") this.SelectedIndex = 2;
                else this.SelectedIndex = 3;
            }

        }
    }
}

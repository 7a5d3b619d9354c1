/*
 * Defines two bindable item models: clsKonto, a flat row with a check box and account fields, and
 * clsCheckView, a node in a checkable tree that wraps a KategorieDaten. Both raise PropertyChanged
 * only for isChecked. clsCheckView also forwards each check change to the window held in
 * Global.gfrmAusw while that window's chkUnterkat box is checked. It derives its name, subtext and
 * text color from the wrapped KategorieDaten.
 */
using Mibelix.Banco.Db;
using Mibelix.Banco.Option;
using Mibelix.Banco.Procs;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Mibelix.Banco.Auswertung
{
    /// <summary>
    /// Only isChecked notifies bindings; the other properties are filled before display, and later
    /// changes to them do not refresh the view.
    /// </summary>
    public class clsKonto : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnChanged(string prop)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        private bool _isChecked = false;
        public bool isChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                _isChecked = value;
                OnChanged("isChecked");
            }
        }

        private string _Kontonummer;
        public string Kontonummer
        {
            get
            {
                return _Kontonummer;
            }
            set
            {
                _Kontonummer = value;
            }
        }

        private string _Kontoname;
        public string Kontoname
        {
            get
            {
                return _Kontoname;
            }
            set
            {
                _Kontoname = value;
            }
        }

        private int _KontoID;
        public int KontoID
        {
            get
            {
                return _KontoID;
            }
            set
            {
                _KontoID = value;
            }
        }

        private int _BankID;
        public int BankID
        {
            get
            {
                return _BankID;
            }
            set
            {
                _BankID = value;
            }
        }

        /// <summary>
        /// Saldo is held as text, so any number formatting happens before it is assigned.
        /// </summary>
        private string _Saldo;
        public string Saldo
        {
            get
            {
                return _Saldo;
            }
            set
            {
                _Saldo = value;
            }
        }

        private string _Waehrung;
        public string Waehrung
        {
            get
            {
                return _Waehrung;
            }
            set
            {
                _Waehrung = value;
            }
        }
    }

    public class clsCheckView : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnChanged(string prop)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
            // After the bindings are notified, the change is handed to chkClick, but only while
            // chkUnterkat is checked. Reading IsChecked.Value needs that box's state to be
            // non-null, because .Value on a null bool? throws.
            if (Global.gfrmAusw.a.chkUnterkat.IsChecked.Value)
            {
                Global.gfrmAusw.a.chkClick(this);
            }
        }

        private bool _isChecked = false;
        public bool isChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                _isChecked = value;
                OnChanged("isChecked");
            }
        }

        /// <summary>
        /// Children returns this list by reference, so callers build the tree by adding to it
        /// directly.
        /// </summary>
        private List<clsCheckView> mChildren = new List<clsCheckView>();
        private bool _Empfaenger;
        public bool Empfaenger
        {
            get
            {
                return _Empfaenger;
            }
            set
            {
                _Empfaenger = value;
            }
        }

        private Mibelix.Banco.Procs.KategorieDaten _dKat;
        public Mibelix.Banco.Procs.KategorieDaten dKat
        {
            get
            {
                return _dKat;
            }
            set
            {
                _dKat = value;
            }
        }

        public List<clsCheckView> Children
        {
            get
            {
                return mChildren;
            }
        }

        /// <summary>
        /// Name, SubText and Einnahme read from dKat, which must be set first.
        /// </summary>
        public string Name
        {
            get
            {
                return dKat.Name;
            }
        }

        private int _OutlineLevel;
        public int OutlineLevel
        {
            get
            {
                return _OutlineLevel;
            }
            set
            {
                _OutlineLevel = value;
            }
        }

        public string SubText
        {
            get
            {
                // Nodes with Empfaenger set show no subtext and never touch dKat here.
                if (Empfaenger == true)
                    return "";
                else
                    return dKat.SubText;
            }
        }

        public bool Einnahme
        {
            get
            {
                return dKat.Einnahme;
            }
        }
        public System.Windows.Media.Brush GetColor
        {
            get
            {
                // Empfaenger is tested first, so those nodes never read dKat. Any other node with
                // an ID below -1, for example -2, is black. A node with ID -1 or above is green
                // when Einnahme is true and red otherwise.
                if (Empfaenger == true || dKat.ID < -1)
                    return Brushes.Black;
                else if (Einnahme == true)
                    return Brushes.Green;
                else
                    return Brushes.Red;
            }
        }
    }
}

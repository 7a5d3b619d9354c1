/*
 * Declares the controls of each wizard page as fields and subscribes the page's handlers to their
 * events. The handlers themselves are not declared here and must exist in the other half of each
 * partial class. Each field initializer runs before any constructor body, so every control already
 * exists when InitializeComponent attaches handlers or sets values. Most pages then make their
 * root Grid the page's Content and put their radio buttons into groups with RadioButton.Gruppe.
 * The wizard, by contrast, is only created inside MibelixImport.InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

// What the build generates from the XAML files of 024 and of the wizard (MibelixNetWizard): the
// named controls, the values the XAML sets and the event wiring, on the plain types of Wpf.cs.

namespace Mibelix.Banco.Wizard
{
    public partial class MibelixWizard
    {
        /// <summary>
        /// Navigation buttons of the wizard frame; each Click goes to the handler of the same name.
        /// </summary>
        internal Button btnBack = new Button(), btnForward = new Button(), btnFinish = new Button(), btnClose = new Button();
        internal StackPanel spSteps = new StackPanel();
        internal ContentControl ccPage = new ContentControl();

        /// <summary>
        /// Only wires the four buttons. spSteps and ccPage get no handlers or values here.
        /// </summary>
        private void InitializeComponent()
        {
            btnBack.Click += btnBack_Click;
            btnForward.Click += btnForward_Click;
            btnFinish.Click += btnFinish_Click;
            btnClose.Click += btnClose_Click;
        }
    }
}

namespace Mibelix.Banco.Import
{
    public partial class MibelixImport
    {
        /// <summary>
        /// Unlike the page controls, this field has no initializer, so it stays null until
        /// InitializeComponent runs.
        /// </summary>
        internal Mibelix.Banco.Wizard.MibelixWizard wiz;

        /// <summary>
        /// Each call builds a new MibelixWizard and makes it the whole window content, replacing
        /// any earlier one.
        /// </summary>
        private void InitializeComponent()
        {
            Closed += Window_Closed;
            wiz = new Mibelix.Banco.Wizard.MibelixWizard();
            Content = wiz;
        }
    }

    public partial class Start
    {
        internal Grid grd = new Grid();
        /// <summary>
        /// All six buttons go into one RadioButton.Gruppe call, and each has its own Checked
        /// handler.
        /// </summary>
        internal RadioButton rbUms = new RadioButton(), rbEmpf = new RadioButton(), rbMandat = new RadioButton(),
            rbZahlungen = new RadioButton(), rbKat = new RadioButton(), rbOPOS = new RadioButton();
        internal Image imgUms = new Image(), imgEmpf = new Image(), imgMandat = new Image(), imgZahl = new Image(),
            imgKat = new Image(), imgOPOS = new Image();
        internal ComboBox cbo = new ComboBox();

        /// <summary>
        /// The six images get no handlers or values here, and the combo box cbo is not wired
        /// either.
        /// </summary>
        private void InitializeComponent()
        {
            Content = grd;
            RadioButton.Gruppe(rbUms, rbEmpf, rbMandat, rbZahlungen, rbKat, rbOPOS);
            rbUms.Checked += rbUms_Checked;
            rbEmpf.Checked += rbEmpf_Checked;
            rbMandat.Checked += rbMandat_Checked;
            rbZahlungen.Checked += rbZahlungen_Checked;
            rbKat.Checked += rbKat_Checked;
            rbOPOS.Checked += rbOPOS_Checked;
        }
    }

    public partial class Konto
    {
        internal Grid grd = new Grid();
        internal RadioButton rbKonto = new RadioButton(), rbAutoKonto = new RadioButton();
        internal ComboBox cboKonto = new ComboBox();

        /// <summary>
        /// The two konto choices form their own group, and only the combo box reports changes.
        /// </summary>
        private void InitializeComponent()
        {
            Content = grd;
            RadioButton.Gruppe(rbKonto, rbAutoKonto);
            cboKonto.SelectionChanged += cboKonto_SelectionChanged;
        }
    }

    public partial class Format
    {
        internal Grid grd = new Grid(), grdQIFDatum = new Grid();
        internal RadioButton rbCSV = new RadioButton(), rbQIF = new RadioButton(), rbQIFMM = new RadioButton(),
            rbQIFTT = new RadioButton(), rbMT940 = new RadioButton(), rbOFX = new RadioButton(), rbCAMT = new RadioButton(),
            rbDTAUS = new RadioButton(), rbDTAZV = new RadioButton(), rbXML = new RadioButton();

        /// <summary>
        /// The two QIF date-order buttons are passed to a separate Gruppe call from the eight
        /// format buttons. rbQIFTT is checked before its Checked handler is subscribed, so
        /// rbQIFTT_Checked is not yet attached when that default is set.
        /// </summary>
        private void InitializeComponent()
        {
            Content = grd;
            RadioButton.Gruppe(rbCSV, rbQIF, rbMT940, rbOFX, rbCAMT, rbDTAUS, rbDTAZV, rbXML);
            RadioButton.Gruppe(rbQIFMM, rbQIFTT);
            rbCSV.Checked += rbCSV_Checked;
            rbQIF.Checked += rbQIF_Checked;
            rbQIFMM.Checked += rbQIFMM_Checked;
            rbQIFTT.IsChecked = true;
            rbQIFTT.Checked += rbQIFTT_Checked;
            rbMT940.Checked += rbMT940_Checked;
            rbOFX.Checked += rbOFX_Checked;
            rbCAMT.Checked += rbCAMT_Checked;
            rbDTAUS.Checked += rbDTAUS_Checked;
            rbDTAZV.Checked += rbDTAZV_Checked;
            rbXML.Checked += rbXML_Checked;
        }
    }

    public partial class Felder
    {
        internal Grid grd = new Grid();
        internal Button btnInfo = new Button(), btnLoad = new Button(), btnDelete = new Button(), btnZuord = new Button(),
            btnZuordDel = new Button();
        internal ComboBox cboProfil = new ComboBox();
        internal Label lblBanCo = new Label(), lblImport = new Label();
        internal DataGrid grdBanCo = new DataGrid(), grdIn = new DataGrid(), grdZuord = new DataGrid();

        /// <summary>
        /// Besides the five button clicks, only the Loaded event of the root grid is subscribed.
        /// The combo box, labels and three data grids get no handlers.
        /// </summary>
        private void InitializeComponent()
        {
            Content = grd;
            grd.Loaded += grd_Loaded;
            btnInfo.Click += btnInfo_Click;
            btnLoad.Click += btnLoad_Click;
            btnDelete.Click += btnDelete_Click;
            btnZuord.Click += btnZuord_Click;
            btnZuordDel.Click += btnZuordDel_Click;
        }
    }

    public partial class Datei
    {
        internal Grid grd = new Grid();
        internal Button btnFind = new Button(), btnAdd = new Button(), btnDel = new Button(), btnCopy = new Button();
        internal TextBox txtDatei = new TextBox(), txtCopy = new TextBox();
        internal StackPanel lstBox = new StackPanel(), spSammel = new StackPanel(), spUTF8 = new StackPanel();
        internal ListBox lstFile = new ListBox();
        internal CheckBox chkXMLDurch = new CheckBox(), chkXMLCopy = new CheckBox(), chkXMLDelete = new CheckBox(),
            chkImportSammelToOne = new CheckBox(), chkConvUmlaute = new CheckBox(), chkUTF8 = new CheckBox();
        internal TextBlock txtInfo = new TextBlock(), txtUTF8 = new TextBlock();

        /// <summary>
        /// lstBox, spSammel and chkConvUmlaute start collapsed, and only the XML pass-through box
        /// has both Checked and Unchecked handlers. The other check boxes get no handlers here.
        /// </summary>
        private void InitializeComponent()
        {
            Content = grd;
            btnFind.Click += btnFind_Click;
            lstBox.Visibility = Visibility.Collapsed;
            btnAdd.Click += btnAdd_Click;
            btnDel.Click += btnDel_Click;
            spSammel.Visibility = Visibility.Collapsed;
            chkXMLDurch.Checked += chkXMLDurch_Checked;
            chkXMLDurch.Unchecked += chkXMLDurch_Unchecked;
            btnCopy.Click += btnCopy_Click;
            chkConvUmlaute.Visibility = Visibility.Collapsed;
        }
    }

    public partial class Info
    {
        internal Grid grd = new Grid();
        internal TextBlock lblInfoTop = new TextBlock(), lblInfoBot = new TextBlock();

        /// <summary>
        /// Only the grid is set; both text blocks keep their defaults.
        /// </summary>
        private void InitializeComponent()
        {
            Content = grd;
        }
    }

    public partial class Option
    {
        internal Grid grd = new Grid();
        internal Label lblInfo = new Label(), lblCallback = new Label(), lblWaeh = new Label(), lblSaldo = new Label(),
            lblSummeGut = new Label(), lblSummeLas = new Label(), lblName = new Label();
        internal Border spSaldo = new Border(), spProfil = new Border(), spSumme = new Border(), spGutLast = new Border(),
            spSammelEinz = new Border(), spZahlSend = new Border(), spDate = new Border();
        internal TextBox txtSaldo = new TextBox(), txtProfil = new TextBox(), txtSammelName = new TextBox();
        internal Image img = new Image();
        internal CheckBox chkProfil = new CheckBox(), chkMultiPay = new CheckBox(), chkCheckEmpf = new CheckBox(),
            chkAuftrag = new CheckBox(), chkZahlSend = new CheckBox();
        internal RadioButton rbGut = new RadioButton(), rbLas = new RadioButton(), rbSammel = new RadioButton(),
            rbEinzel = new RadioButton(), rbSofort = new RadioButton(), rbDate = new RadioButton(), rbFile = new RadioButton();
        internal StackPanel spTyp = new StackPanel();
        internal ComboBox cbTyp = new ComboBox();
        internal DatePicker dtAm = new DatePicker();

        /// <summary>
        /// There are three independent radio groups: credit or debit, collective or single, and
        /// immediate, dated or file. rbGut and rbLas each react to both Click and Checked, whereas
        /// rbSammel and rbEinzel react only to Click. chkCheckEmpf shares chkMultiPay_Click with
        /// chkMultiPay, so that handler runs for either box. The currency label is fixed to "EUR".
        /// </summary>
        private void InitializeComponent()
        {
            Content = grd;
            grd.Loaded += grd_Loaded;
            lblWaeh.Content = "EUR";
            RadioButton.Gruppe(rbGut, rbLas);
            RadioButton.Gruppe(rbSammel, rbEinzel);
            RadioButton.Gruppe(rbSofort, rbDate, rbFile);
            rbGut.Click += rbGut_Click;
            rbGut.Checked += rbGut_Checked;
            rbLas.Click += rbLas_Click;
            rbLas.Checked += rbLas_Checked;
            rbSammel.Click += rbSammel_Click;
            rbEinzel.Click += rbEinzel_Click;
            chkMultiPay.Click += chkMultiPay_Click;
            chkCheckEmpf.Click += chkMultiPay_Click;
        }
    }

    public partial class Vorschau
    {
        internal Grid grd = new Grid();
        internal Label lblInfo = new Label();
        internal DataGrid grdVorschau = new DataGrid();

        /// <summary>
        /// The preview grid reports only PreviewMouseUp.
        /// </summary>
        private void InitializeComponent()
        {
            Content = grd;
            grdVorschau.PreviewMouseUp += grdVorschau_PreviewMouseUp;
        }
    }
}

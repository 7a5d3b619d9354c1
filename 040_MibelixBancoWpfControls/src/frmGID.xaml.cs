/*
 * Dialog for entering or choosing a SEPA creditor ID, using either a single-ID layout or a list of
 * several IDs, depending on a program option. The constructor that takes a connection loads the
 * stored IDs into mGID, picks the mode and preselects the matching entry. It then calls ShowForm,
 * which hides the unused grid, sizes the window and sets the prompt text. In list mode, edits in
 * the text boxes are written straight into the selected list item through SetChangedText.
 * cmdOk_Click validates the entered ID, stores it and closes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Mibelix.Banco.Option;
using Mibelix.Banco.Procs;
using Mibelix.Banco.Sepa;
using Mibelix.Banco.Db;

namespace Mibelix.Banco.WpfControls
{
    /// <summary>
    /// Interaktionslogik für frmGID.xaml
    /// </summary>
    public partial class frmGID : Window
    {
        #region private members
        private string mGlaeubigerID;
        private bool mbMulti = false;
        /// <summary>
        /// Every stored creditor ID; in list mode the list view takes its Items as source, and
        /// adds, deletes and edits all change this collection before Save writes it through mDb.
        /// </summary>
        private clsGlaeubigerID mGID = new clsGlaeubigerID();
        private Connection mDb = null;
        /// <summary>
        /// Becomes true only on the full save path in cmdOk_Click; ShowForm resets it to false each
        /// time it runs.
        /// </summary>
        private bool mbResult = false;
        #endregion

        /// <summary>
        /// Konstruktor für eine nakte ID ohne Gläubigerliste
        /// </summary>
        public frmGID()
        {
            // With no connection and mbMulti left false, ShowForm always picks the single layout
            // here.
            InitializeComponent();
            ShowForm();
        }

        /// <summary>
        /// Konstruktor mit db, falls die Weiche Mutli/Single gestellt werden
        /// soll.
        /// </summary>
        public frmGID(Connection db, string glaeubigerID)
        {
            try
            {
                // The ID is stored before ShowForm runs, because ShowForm chooses its prompt by
                // checking this value.
                GlaeubigerID = glaeubigerID;
                InitializeComponent();
                mDb = db;
                mGID.Load(db);
                // Whether several IDs may be kept is decided by a program option.
                mbMulti = MibelixOption.IsAllowed(MibelixOption.mibelixFunctions.SepaGIDMutli, false);
                if (mbMulti)
                {
                    lvGIDs.ItemsSource = mGID.Items;
                    // im selected ist? dann auswählen
                    for (int i = 0; i < mGID.Count; i++)
                    {
                        if (mGID.Item(i).GlaeubigerID == GlaeubigerID)
                        {
                            lvGIDs.SelectedItem = mGID.Item(i);
                            break;
                        }
                    }
                    // If nothing matched, for example with a blank or unknown ID, fall back to the
                    // first entry so the non-empty list always has a selection.
                    if (mGID.Count > 0 && lvGIDs.SelectedItem == null)
                    {
                        lvGIDs.SelectedIndex = 0;
                    }
                }
                else
                {
                    // Single mode only shows and edits the first stored ID.
                    if (mGID.Count > 0)
                        txtSingleID.Text = mGID.Item(0).GlaeubigerID;
                    // Without a passed ID, the first stored ID becomes the current value, so
                    // ShowForm treats it as chosen if it is valid.
                    if (string.IsNullOrEmpty(GlaeubigerID))
                        GlaeubigerID = txtSingleID.Text;
                }
                ShowForm();
            }
            catch (Exception xc)
            {
                // Load or option errors are only shown; the window keeps whatever state was
                // reached before the failure.
                MessageBox.Show(xc.Message, "frmGID Init");
            }
        }

        /// <summary>
        /// Öffentliches Property für die gewählte Gläubiger ID
        /// </summary>
        public string GlaeubigerID
        {
            get { return mGlaeubigerID; }
            set { mGlaeubigerID = value; }
        }

        /// <summary>
        /// hat Weiche ok geklickt
        /// </summary>
        public bool Result
        {
            get
            {
                return mbResult;
            }
        }

        /// <summary>
        /// Reads the ID from the box of the active mode; if the SEPA check fails, a message is
        /// shown and the dialog stays open.
        /// </summary>
        private void cmdOk_Click(object sender, RoutedEventArgs e)
        {
            string strGid = "";
            if (mbMulti)
                strGid = txtMultiID.Text;
            else
                strGid = txtSingleID.Text;
            if (!SepaCheck.CheckGlaubigerID(strGid))
            {
                MessageBox.Show("Die Gläubiger-ID ist ungültig!");
            }
            else
            {
                if (mbMulti == false)
                {
                    // Single mode with nothing stored yet: the ID is added through the connection
                    // and the dialog closes at once, without setting GlaeubigerID or Result and
                    // without calling Save.
                    if (mGID.Count == 0)
                    {
                        mGID.Add(strGid, 0, mDb);
                        Close();
                        return;
                    }
                    else
                        mGID.Item(0).GlaeubigerID = strGid;      // erste anpassen
                }
                GlaeubigerID = strGid;
                // Save writes the whole collection, so in list mode it also stores names and IDs
                // edited in the list and entries added by NewId.
                mGID.Save(mDb);
                mbResult = true;
                Close();
            }
        }

        /// <summary>
        /// Layout: list mode hides the single grid at height 470, and single mode hides the list
        /// grid at height 260. The prompt depends on whether GlaeubigerID passes the SEPA check
        /// and, in list mode, on whether any IDs are stored.
        /// </summary>
        private void ShowForm()
        {
            mbResult = false;
            bool bCheck = SepaCheck.CheckGlaubigerID(GlaeubigerID);
            if (mbMulti)
            {
                Height = 470;
                grdSingle.Visibility = Visibility.Hidden;
                if (bCheck)     // wir machen erst mal nichts
                {
                    lblMultiTitel.Text = "Für den aktuellen Auftrag ist diese Gläubiger-ID gewählt.\n" +
                        "Sie können bei Bedarf eine andere Gläubiger-ID wählen oder neu eingeben.";
                }
                else if (mGID.Count == 0)
                {
                    lblMultiTitel.Text = "Sie haben noch keine Gläubiger-ID eingegeben.\n" +
                        "Geben Sie jetzt Ihre (erste) Gläubiger-ID ein.\n" +
                        "Diese ID wird dann automatisch für alle zukünftigen Aufträge verwendet.";
                    imgMultiOk.Visibility = Visibility.Hidden;
                    // With an empty list, a blank entry is created right away so the user has
                    // something to type into.
                    NewId();
                }
                else
                {
                    lblMultiTitel.Text = "Aktuell ist diese Gläubiger-ID gewählt.\n" +
                        "Sie können bei Bedarf eine andere Gläubiger-ID wählen oder neu eingeben.";
                }
            }
            else
            {
                if (bCheck)
                {
                    lblSingleTitel.Text = "Für den aktuellen Auftrag ist diese Gläubiger-ID gewählt.\n" +
                        "Sie können bei Bedarf eine andere Gläubiger-ID eingeben.";
                }
                else
                {
                    lblSingleTitel.Text = "Sie haben noch keine Gläubiger-ID in MIBELIX-BanCo hinterlegt.\n" +
                    "Bitte geben Sie Ihre Gläubiger-ID ein.\n" +
                    "Diese ID wird dann automatisch für alle zukünftigen Aufträge verwendet.";
                    imgSingleOk.Visibility = Visibility.Hidden;
                }
                Height = 260;
                grdMulti.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Removes the selected entry and saves the collection at once; without a selection nothing
        /// happens.
        /// </summary>
        private void cmdDelete_Click(object sender, RoutedEventArgs e)
        {
            if (lvGIDs.SelectedItem is clsGlaeubigerDaten)
            {
                clsGlaeubigerDaten item = (clsGlaeubigerDaten)lvGIDs.SelectedItem;
                if (item != null)
                {
                    mGID.Items.Remove(item);
                    mGID.Save(mDb);
                }
            }
        }

        private void cmdNew_Click(object sender, RoutedEventArgs e)
        {
            NewId();
            // After NewId the list holds at least one item, so ShowForm no longer reaches the
            // empty-list branch and its second NewId call.
            ShowForm();
        }

        /// <summary>
        /// Adds a blank entry and selects it before filling the boxes, so the text-changed handlers
        /// write "DE" and an empty name into this new entry.
        /// </summary>
        private void NewId()
        {
            clsGlaeubigerDaten d = new clsGlaeubigerDaten();
            mGID.Items.Add(d);
            lvGIDs.SelectedItem = d;
            txtMultiID.Text = "DE";
            txtBezeichnung.Text = "";
        }

        private void lvGIDs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lvGIDs.SelectedItem is clsGlaeubigerDaten)
            {
                clsGlaeubigerDaten item = (clsGlaeubigerDaten)lvGIDs.SelectedItem;
                if (item != null)
                {
                    txtMultiID.Text = item.GlaeubigerID;
                    txtBezeichnung.Text = item.Name;
                }
            }
        }

        /// <summary>
        /// Each change is copied into the selected entry first, then the tick or cross icon is set
        /// from the SEPA check of the current text.
        /// </summary>
        private void txtMultiID_TextChanged(object sender, TextChangedEventArgs e)
        {
            SetChangedText(true);
            if (SepaCheck.CheckGlaubigerID(txtMultiID.Text))
            {
                imgMultiOk.Visibility = Visibility.Visible;
                imgMultiFalse.Visibility = Visibility.Hidden;
            }
            else
            {
                imgMultiOk.Visibility = Visibility.Hidden;
                imgMultiFalse.Visibility = Visibility.Visible;
            }
        }

        private void txtBezeichnung_TextChanged(object sender, TextChangedEventArgs e)
        {
            SetChangedText(false);
        }

        /// <summary>
        /// bGID chooses the target field: true copies the ID box and false copies the name box.
        /// Items.Refresh redraws the list because the entry is changed in place.
        /// </summary>
        private void SetChangedText(bool bGID)
        {
            if (lvGIDs.SelectedItem is clsGlaeubigerDaten)
            {
                clsGlaeubigerDaten item = (clsGlaeubigerDaten)lvGIDs.SelectedItem;
                if (item != null)
                {
                    if (bGID)
                        item.GlaeubigerID = txtMultiID.Text;
                    else
                        item.Name = txtBezeichnung.Text;
                    lvGIDs.Items.Refresh();
                }
            }
        }

        /// <summary>
        /// Only the validity icons change here; the text is read when OK is clicked.
        /// </summary>
        private void txtSingleID_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (SepaCheck.CheckGlaubigerID(txtSingleID.Text))
            {
                imgSingleOk.Visibility = Visibility.Visible;
                imgSingleFalse.Visibility = Visibility.Hidden;
            }
            else
            {
                imgSingleOk.Visibility = Visibility.Hidden;
                imgSingleFalse.Visibility = Visibility.Visible;
            }
        }

    }
}

/*
 * A dialog where the user chooses and orders favourite functions and sets a few ribbon options.
 * Values are read from MibelixOption on Load and written back only when Ok is pressed. ShowCurrent
 * splits the stored favourites and the full list from PriviFen.AllFavs on '|' and puts each name
 * into either lstCurrent or lstAll. Names then move between the two lists by buttons or drag and
 * drop, and mbDragFromAll makes each list accept drops only from the other. Ok joins lstCurrent
 * back into the same '|' format and sets Result to true, while Cancel sets it to false and writes
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Text;
using Mibelix.Banco.Controls.Classes;
using Mibelix.Banco.Option;

namespace Mibelix.Banco.Controls.Customization {
    public class frmCustom : Form {
        private Button cmdOk;
        private Button cmdCancel;
        private Label lblAnzahl;
        private ComboBox cboAnzahl;
        private GroupBox grpGrund;
        private Label label2;
        private ComboBox cboAbruf;
        private Label lblAbruf;
        private GroupBox grpFav;
        private CheckBox chkShow;
        private Label label1;
        private Label lblTitel;
        private Label lblAlle;
        private ListBox lstAll;
        private ListBox lstCurrent;
        private Button cmdEntf;
        private Button cmdHinzu;
        private Button cmdDown;
        private Button cmdUp;
        private GroupBox groupBox1;
        private CheckBox chkMinimized;
        private ComboBox cboFontSize;
        private Label lblFontSize;
        private ComboBox cboIcons;
        private Label lblIcons;

        /// <summary>
        /// Stays false unless cmdOk_Click sets it, so closing the window any other way reads as a
        /// cancel.
        /// </summary>
        private bool mbResult;
        public bool Result {
            get => mbResult;
            set => mbResult = value;
        }

        /// <summary>
        /// Set by the MouseDown handler that starts a drag and read by both DragOver handlers, so
        /// it always names the source list of the drag in progress.
        /// </summary>
        private bool mbDragFromAll = false;
        private IContainer components = null;

        public frmCustom() {
            InitializeComponent();
        }

        private void frmCustom_Load(object sender, EventArgs e) {
            ShowCurrent();
            // Favoriten
            chkShow.Checked = MibelixOption.GetFlag(MibelixOption.mibelixFlags.ci_Favs_Hinweis);

            // Grundfunktionen
            if (MibelixOption.GetFlag(MibelixOption.mibelixFlags.ci_GetKtoAlle))
                cboAbruf.SelectedIndex = 0;
            else cboAbruf.SelectedIndex = 1;
            // Einstellungen
            chkMinimized.Checked = MibelixOption.GetFlag(MibelixOption.mibelixFlags.ci_MinimizedRibbon);

            string s = MibelixOption.ReadIni("Ribbon", "FontSize", true);
            int n = 8;
            // TryParse sets n to 0 when parsing fails, so the clamp below turns an unreadable
            // value into 8. For example, "12" clamps to 11 and selects index 3.
            int.TryParse(s, out n);
            if (n < 8) n = 8; else if (n > 11) n = 11;
            // The four font-size items begin at 8 points, so the index is the size minus 8.
            cboFontSize.SelectedIndex = n - 8;

            // Menüleiste minimiert anzeigen
            chkMinimized.Checked = MibelixOption.GetFlag(MibelixOption.mibelixFlags.ci_MinimizedRibbon);

            // Symbole
            s = MibelixOption.GetSetting(MibelixOption.mibelixSettings.cuRibbon);
            n = 0;
            int.TryParse(s, out n);
            // Clamped to the two icon choices: 0 is the first item and 1 the second.
            if (n < 0) n = 0; else if (n > 1) n = 1;
            cboIcons.SelectedIndex = n;
        }

        private void ShowCurrent() {
            // Both strings are '|'-separated lists of function names; the stored one also fixes
            // the display order of the favourites.
            string lStr = MibelixOption.GetSetting(MibelixOption.mibelixSettings.ci_Favoriten);
            string lstr2 = PriviFen.AllFavs;
            string[] teile = lStr.Split('|');
            string[] teile2 = lstr2.Split('|');

            foreach (string teil1 in teile) {
                string a = teil1;
                // These two stored short names are mapped to the longer names first, so they match
                // the entries in the full list.
                if (a == "Konten") a = "Konten verwalten"; else
                   if (a == "Benutzerwechsel") a = "Benutzer wechseln";
                lstCurrent.Items.Add(a);
                // Entferne die Funktion aus der Liste aller Funktionen
                int i = 0;
                // Every matching entry is blanked, duplicates included. A stored name that is
                // missing from the full list is still shown under favourites.
                while (i < teile2.Length) {
                    if (a == teile2[i]) {
                        teile2[i] = "";
                    }
                    i++;
                }
            }
            // Gib die anderen Funktonen aus
            foreach (string teil1 in teile2) {
                // Blanked entries are the ones already shown as favourites, so each name appears
                // in at most one list.
                if (teil1 != "") {
                    lstAll.Items.Add(teil1);
                }
            }
        }

        private void lstCurrent_MouseDown(object sender, MouseEventArgs e) {
            try {
                if (lstCurrent.Items.Count == 0) return;
                // A click below the last item gives no valid index, so the indexer throws and the
                // catch below ends the handler without starting a drag.
                int lIndex = lstCurrent.IndexFromPoint(e.X, e.Y);
                string lText = lstCurrent.Items[lIndex].ToString();
                mbDragFromAll = false;
                // DoDragDrop returns only after the drop ends. It returns All only when lstAll
                // accepted the drop, because lstCurrent_DragOver allows nothing while
                // mbDragFromAll is false.
                DragDropEffects dde1 = DoDragDrop(lText, DragDropEffects.All);
                if (dde1 == DragDropEffects.All) {
                    // The index is found again from the same point, and the moved item is removed
                    // from this list after it was added to the other one.
                    lstCurrent.Items.RemoveAt(lstCurrent.IndexFromPoint(e.X, e.Y));
                } else {
                    // When nothing was dropped, the button states are refreshed for the selection
                    // that the click may have changed.
                    lstCurrent_SelectedIndexChanged(sender, null);
                }
            }
            catch (Exception)
            {
                // don't care
            }
        }

        private void lstAll_DragOver(object sender, DragEventArgs e) {
            // Without this, Effect keeps its default and the drop is refused, so an item dragged
            // within lstAll is never duplicated or removed.
            if (!mbDragFromAll) e.Effect = DragDropEffects.All;
        }

        private void lstAll_DragDrop(object sender,
                                        System.Windows.Forms.DragEventArgs e) {
            if (!mbDragFromAll) {
                if (e.Data.GetDataPresent(DataFormats.StringFormat)) {
                    string lText = (string)e.Data.GetData(DataFormats.StringFormat);
                    lstAll.Items.Add(lText);
                }
            }
        }

        /// <summary>
        /// No source check is needed here because lstCurrent_DragOver allows a drop only when the
        /// drag started in lstAll.
        /// </summary>
        private void lstCurrent_DragDrop(object sender, DragEventArgs e) {
            if (e.Data.GetDataPresent(DataFormats.StringFormat)) {
                string lText = (string)e.Data.GetData(DataFormats.StringFormat);
                lstCurrent.Items.Add(lText);
            }
        }

        private void lstCurrent_DragOver(object sender, DragEventArgs e) {
            if (mbDragFromAll) e.Effect = DragDropEffects.All;
        }

        private void lstAll_MouseDown(object sender, MouseEventArgs e) {
            try {
                if (lstAll.Items.Count == 0) return;
                int lIndex = lstAll.IndexFromPoint(e.X, e.Y);
                // This mirrors lstCurrent_MouseDown with the roles swapped; a drop that lstCurrent
                // accepts moves the item into the favourites.
                string lText = lstAll.Items[lIndex].ToString();
                mbDragFromAll = true;
                DragDropEffects dde1 = DoDragDrop(lText, DragDropEffects.All);
                if (dde1 == DragDropEffects.All) {
                    lstAll.Items.RemoveAt(lstAll.IndexFromPoint(e.X, e.Y));
                } else {
                    lstAll_SelectedIndexChanged(sender, null);
                }
            }
            catch (Exception)
            {
                // don't care
            }
        }

        private void cmdOk_Click(object sender, EventArgs e) {
            var s = new StringBuilder();
            // The list order is kept, and this gives the format that ShowCurrent splits. An empty
            // list writes an empty string.
            foreach (string i in lstCurrent.Items) {
                if (s.Length > 0) s.Append("|");
                s.Append(i);
            }
            string s2 = s.ToString();
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.ci_Favoriten, s2);
            MibelixOption.SetFlag(MibelixOption.mibelixFlags.ci_Favs_Hinweis, chkShow.Checked);
            // Grundfunktionen
            bool b = true;
            // Index 0 is "alle Konten abrufen", which maps to true; the second entry maps to
            // false.
            if (cboAbruf.SelectedIndex > 0) b = false;
            MibelixOption.SetFlag(MibelixOption.mibelixFlags.ci_GetKtoAlle, b);
            // Einstellungen
            // Menüleiste minimiert anzeigen
            MibelixOption.SetFlag(MibelixOption.mibelixFlags.ci_MinimizedRibbon, chkMinimized.Checked);
            if (cboFontSize.SelectedIndex >= 0) {
                // This reverses the mapping in Load: index 2 is stored as "10".
                int n = cboFontSize.SelectedIndex + 8;
                MibelixOption.WriteIni("Ribbon", "FontSize", n.ToString(), true);
            }
            // Symbole
            if (cboIcons.SelectedIndex >= 0) {
                int n = cboIcons.SelectedIndex;
                MibelixOption.SetSetting(MibelixOption.mibelixSettings.cuRibbon, n.ToString());
            }
            Result = true;
            Close();
        }

        /// <summary>
        /// Moves the selected name into favourites, then keeps a selection at the same position in
        /// lstAll. If the last item was moved, the new last item is selected: with 3 items, moving
        /// index 2 selects index 1.
        /// </summary>
        private void cmdHinzu_Click(object sender, EventArgs e) {
            object o1 = lstAll.SelectedItem;
            if (o1 != null) {
                int i = lstAll.SelectedIndex;
                lstAll.Items.RemoveAt(lstAll.SelectedIndex);
                lstCurrent.Items.Add(o1);
                if (lstAll.Items.Count > 0) {
                    if (i < lstAll.Items.Count) {
                        lstAll.SelectedIndex = i;
                    } else {
                        lstAll.SelectedIndex = i - 1;
                    }
                }
            }
        }

        /// <summary>
        /// Same as cmdHinzu_Click in reverse: the name goes back to the end of lstAll and the
        /// favourites selection stays in place.
        /// </summary>
        private void cmdEntf_Click(object sender, EventArgs e) {
            object o1 = lstCurrent.SelectedItem;
            if (o1 != null) {
                int i = lstCurrent.SelectedIndex;
                lstCurrent.Items.RemoveAt(lstCurrent.SelectedIndex);
                lstAll.Items.Add(o1);
                if (lstCurrent.Items.Count > 0) {
                    if (i < lstCurrent.Items.Count) {
                        lstCurrent.SelectedIndex = i;
                    } else {
                        lstCurrent.SelectedIndex = i - 1;
                    }
                }
            }
        }

        private void cmdCancel_Click(object sender, EventArgs e) {
            Result = false;
            Close();
        }

        /// <summary>
        /// Swaps the selected favourite with the one above it. Selecting it again raises
        /// SelectedIndexChanged, which updates the up and down buttons for the new position.
        /// </summary>
        private void cmdUp_Click(object sender, EventArgs e) {
            int i = lstCurrent.SelectedIndex;
            if (i > 0) {
                object o1 = lstCurrent.SelectedItem;
                lstCurrent.Items.RemoveAt(i);
                lstCurrent.Items.Insert(i - 1, o1);
                lstCurrent.SelectedItem = o1;
            }
        }

        private void cmdDown_Click(object sender, EventArgs e) {
            int i = lstCurrent.SelectedIndex;
            // Refuses a move past the last item, so a selection at index Count-1 stays where it
            // is.
            if (i >= 0 && i < lstCurrent.Items.Count - 1) {
                object o1 = lstCurrent.SelectedItem;
                lstCurrent.Items.RemoveAt(i);
                lstCurrent.Items.Insert(i + 1, o1);
                lstCurrent.SelectedItem = o1;
            }
        }

        private void lstAll_SelectedIndexChanged(object sender, EventArgs e) {
            int i = lstAll.SelectedIndex;
            if (i >= 0) cmdHinzu.Enabled = true; else cmdHinzu.Enabled = false;
        }

        /// <summary>
        /// Remove needs a selection, up needs an item above it and down needs an item below it.
        /// </summary>
        private void lstCurrent_SelectedIndexChanged(object sender, EventArgs e) {
            int i = lstCurrent.SelectedIndex;
            if (i >= 0) cmdEntf.Enabled = true; else cmdEntf.Enabled = false;

            if (i > 0) {
                cmdUp.Enabled = true;
            } else cmdUp.Enabled = false;

            if (i >= 0 && i < lstCurrent.Items.Count - 1) cmdDown.Enabled = true; else cmdDown.Enabled = false;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places the controls and wires all event handlers used above, including Load.
        /// The constructor must call it before the form is shown. cboAnzahl and its label are
        /// created hidden and are never read.
        /// </summary>
        private void InitializeComponent() {
            this.cmdOk = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.lblAnzahl = new System.Windows.Forms.Label();
            this.cboAnzahl = new System.Windows.Forms.ComboBox();
            this.grpGrund = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cboAbruf = new System.Windows.Forms.ComboBox();
            this.lblAbruf = new System.Windows.Forms.Label();
            this.grpFav = new System.Windows.Forms.GroupBox();
            this.chkShow = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblTitel = new System.Windows.Forms.Label();
            this.lblAlle = new System.Windows.Forms.Label();
            this.lstAll = new System.Windows.Forms.ListBox();
            this.lstCurrent = new System.Windows.Forms.ListBox();
            this.cmdEntf = new System.Windows.Forms.Button();
            this.cmdHinzu = new System.Windows.Forms.Button();
            this.cmdDown = new System.Windows.Forms.Button();
            this.cmdUp = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cboIcons = new System.Windows.Forms.ComboBox();
            this.lblIcons = new System.Windows.Forms.Label();
            this.cboFontSize = new System.Windows.Forms.ComboBox();
            this.lblFontSize = new System.Windows.Forms.Label();
            this.chkMinimized = new System.Windows.Forms.CheckBox();
            this.grpGrund.SuspendLayout();
            this.grpFav.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdOk
            // 
            this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdOk.Location = new System.Drawing.Point(175, 658);
            this.cmdOk.Margin = new System.Windows.Forms.Padding(3, 4, 3, 2);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(110, 26);
            this.cmdOk.TabIndex = 10;
            this.cmdOk.Text = "Ok";
            this.cmdOk.UseVisualStyleBackColor = true;
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdCancel.Location = new System.Drawing.Point(307, 658);
            this.cmdCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 2);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(110, 26);
            this.cmdCancel.TabIndex = 11;
            this.cmdCancel.Text = "Abbrechen";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // lblAnzahl
            // 
            this.lblAnzahl.AutoSize = true;
            this.lblAnzahl.Location = new System.Drawing.Point(18, 365);
            this.lblAnzahl.Name = "lblAnzahl";
            this.lblAnzahl.Size = new System.Drawing.Size(240, 15);
            this.lblAnzahl.TabIndex = 12;
            this.lblAnzahl.Text = "Anzahl Elemente bei \"Häufige Funktionen\":";
            this.lblAnzahl.Visible = false;
            // 
            // cboAnzahl
            // 
            this.cboAnzahl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAnzahl.FormattingEnabled = true;
            this.cboAnzahl.Location = new System.Drawing.Point(275, 361);
            this.cboAnzahl.Name = "cboAnzahl";
            this.cboAnzahl.Size = new System.Drawing.Size(71, 23);
            this.cboAnzahl.TabIndex = 13;
            this.cboAnzahl.Visible = false;
            // 
            // grpGrund
            // 
            this.grpGrund.Controls.Add(this.label2);
            this.grpGrund.Controls.Add(this.cboAbruf);
            this.grpGrund.Controls.Add(this.lblAbruf);
            this.grpGrund.Location = new System.Drawing.Point(12, 12);
            this.grpGrund.Name = "grpGrund";
            this.grpGrund.Size = new System.Drawing.Size(569, 107);
            this.grpGrund.TabIndex = 20;
            this.grpGrund.TabStop = false;
            this.grpGrund.Text = "Grundfunktionen";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(9, 28);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(540, 41);
            this.label2.TabIndex = 22;
            this.label2.Text = "In den Grundfunktionen finden Sie \"Übersicht\", \"Umsätze\", \"Konten abrufen\", \"Überweisu" +
                "ng\" und \"Auswertung\".";
            // 
            // cboAbruf
            // 
            this.cboAbruf.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAbruf.FormattingEnabled = true;
            this.cboAbruf.Items.AddRange(new object[] {
            "alle Konten abrufen",
            "auf Übersichtsseite gewählte Konten abrufen"});
            this.cboAbruf.Location = new System.Drawing.Point(181, 72);
            this.cboAbruf.Name = "cboAbruf";
            this.cboAbruf.Size = new System.Drawing.Size(314, 23);
            this.cboAbruf.TabIndex = 21;
            // 
            // lblAbruf
            // 
            this.lblAbruf.AutoSize = true;
            this.lblAbruf.Location = new System.Drawing.Point(9, 75);
            this.lblAbruf.Name = "lblAbruf";
            this.lblAbruf.Size = new System.Drawing.Size(169, 15);
            this.lblAbruf.TabIndex = 20;
            this.lblAbruf.Text = "Bei Funktion \'Konten abrufen\' ";
            // 
            // grpFav
            // 
            this.grpFav.Controls.Add(this.chkShow);
            this.grpFav.Controls.Add(this.label1);
            this.grpFav.Controls.Add(this.lblTitel);
            this.grpFav.Controls.Add(this.lblAlle);
            this.grpFav.Controls.Add(this.lstAll);
            this.grpFav.Controls.Add(this.lstCurrent);
            this.grpFav.Controls.Add(this.cmdEntf);
            this.grpFav.Controls.Add(this.cmdHinzu);
            this.grpFav.Controls.Add(this.cmdDown);
            this.grpFav.Controls.Add(this.cmdUp);
            this.grpFav.Location = new System.Drawing.Point(12, 125);
            this.grpFav.Name = "grpFav";
            this.grpFav.Size = new System.Drawing.Size(569, 390);
            this.grpFav.TabIndex = 21;
            this.grpFav.TabStop = false;
            this.grpFav.Text = "Favoriten";
            // 
            // chkShow
            // 
            this.chkShow.AutoSize = true;
            this.chkShow.Checked = true;
            this.chkShow.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShow.Location = new System.Drawing.Point(12, 363);
            this.chkShow.Name = "chkShow";
            this.chkShow.Size = new System.Drawing.Size(537, 19);
            this.chkShow.TabIndex = 27;
            this.chkShow.Text = "Hinweis anzeigen, wenn Funktion häufig aufgerufen wird, die nicht bei Favoriten v" +
                "orhanden ist";
            this.chkShow.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(314, 48);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(166, 15);
            this.label1.TabIndex = 26;
            this.label1.Text = "Bei den Favoriten vorhanden:";
            // 
            // lblTitel
            // 
            this.lblTitel.AutoSize = true;
            this.lblTitel.Location = new System.Drawing.Point(9, 25);
            this.lblTitel.Name = "lblTitel";
            this.lblTitel.Size = new System.Drawing.Size(440, 15);
            this.lblTitel.TabIndex = 25;
            this.lblTitel.Text = "Bitte wählen Sie, welche Funktionen Sie im Bereich \"Favoriten\" sehen möchten.";
            // 
            // lblAlle
            // 
            this.lblAlle.AutoSize = true;
            this.lblAlle.Location = new System.Drawing.Point(9, 48);
            this.lblAlle.Name = "lblAlle";
            this.lblAlle.Size = new System.Drawing.Size(133, 15);
            this.lblAlle.TabIndex = 24;
            this.lblAlle.Text = "Verfügbare Funktionen:";
            // 
            // lstAll
            // 
            this.lstAll.AllowDrop = true;
            this.lstAll.FormattingEnabled = true;
            this.lstAll.ItemHeight = 15;
            this.lstAll.Location = new System.Drawing.Point(11, 67);
            this.lstAll.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.lstAll.Name = "lstAll";
            this.lstAll.Size = new System.Drawing.Size(181, 289);
            this.lstAll.TabIndex = 23;
            this.lstAll.SelectedIndexChanged += new System.EventHandler(this.lstAll_SelectedIndexChanged);
            this.lstAll.DragDrop += new System.Windows.Forms.DragEventHandler(this.lstAll_DragDrop);
            this.lstAll.DragOver += new System.Windows.Forms.DragEventHandler(this.lstAll_DragOver);
            this.lstAll.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lstAll_MouseDown);
            // 
            // lstCurrent
            // 
            this.lstCurrent.AllowDrop = true;
            this.lstCurrent.FormattingEnabled = true;
            this.lstCurrent.ItemHeight = 15;
            this.lstCurrent.Location = new System.Drawing.Point(317, 67);
            this.lstCurrent.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.lstCurrent.Name = "lstCurrent";
            this.lstCurrent.Size = new System.Drawing.Size(181, 289);
            this.lstCurrent.TabIndex = 22;
            this.lstCurrent.SelectedIndexChanged += new System.EventHandler(this.lstCurrent_SelectedIndexChanged);
            this.lstCurrent.DragDrop += new System.Windows.Forms.DragEventHandler(this.lstCurrent_DragDrop);
            this.lstCurrent.DragOver += new System.Windows.Forms.DragEventHandler(this.lstCurrent_DragOver);
            this.lstCurrent.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lstCurrent_MouseDown);
            // 
            // cmdEntf
            // 
            this.cmdEntf.Enabled = false;
            this.cmdEntf.Location = new System.Drawing.Point(200, 212);
            this.cmdEntf.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cmdEntf.Name = "cmdEntf";
            this.cmdEntf.Size = new System.Drawing.Size(110, 26);
            this.cmdEntf.TabIndex = 21;
            this.cmdEntf.Text = "<< Entfernen";
            this.cmdEntf.UseVisualStyleBackColor = true;
            this.cmdEntf.Click += new System.EventHandler(this.cmdEntf_Click);
            // 
            // cmdHinzu
            // 
            this.cmdHinzu.Enabled = false;
            this.cmdHinzu.Location = new System.Drawing.Point(200, 176);
            this.cmdHinzu.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cmdHinzu.Name = "cmdHinzu";
            this.cmdHinzu.Size = new System.Drawing.Size(110, 26);
            this.cmdHinzu.TabIndex = 20;
            this.cmdHinzu.Text = "Hinzufügen >>";
            this.cmdHinzu.UseVisualStyleBackColor = true;
            this.cmdHinzu.Click += new System.EventHandler(this.cmdHinzu_Click);
            // 
            // cmdDown
            // 
            this.cmdDown.Enabled = false;
            this.cmdDown.Location = new System.Drawing.Point(506, 212);
            this.cmdDown.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cmdDown.Name = "cmdDown";
            this.cmdDown.Size = new System.Drawing.Size(50, 39);
            this.cmdDown.TabIndex = 19;
            this.cmdDown.Text = "nach unten";
            this.cmdDown.UseVisualStyleBackColor = true;
            this.cmdDown.Click += new System.EventHandler(this.cmdDown_Click);
            // 
            // cmdUp
            // 
            this.cmdUp.Enabled = false;
            this.cmdUp.Location = new System.Drawing.Point(506, 167);
            this.cmdUp.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cmdUp.Name = "cmdUp";
            this.cmdUp.Size = new System.Drawing.Size(50, 39);
            this.cmdUp.TabIndex = 18;
            this.cmdUp.Text = "nach oben";
            this.cmdUp.UseVisualStyleBackColor = true;
            this.cmdUp.Click += new System.EventHandler(this.cmdUp_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cboIcons);
            this.groupBox1.Controls.Add(this.lblIcons);
            this.groupBox1.Controls.Add(this.cboFontSize);
            this.groupBox1.Controls.Add(this.lblFontSize);
            this.groupBox1.Controls.Add(this.chkMinimized);
            this.groupBox1.Location = new System.Drawing.Point(12, 521);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(569, 126);
            this.groupBox1.TabIndex = 22;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Einstellungen";
            // 
            // cboIcons
            // 
            this.cboIcons.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboIcons.FormattingEnabled = true;
            this.cboIcons.Items.AddRange(new object[] {
            "bunt",
            "einfarbig"});
            this.cboIcons.Location = new System.Drawing.Point(95, 90);
            this.cboIcons.Name = "cboIcons";
            this.cboIcons.Size = new System.Drawing.Size(97, 23);
            this.cboIcons.TabIndex = 32;
            // 
            // lblIcons
            // 
            this.lblIcons.AutoSize = true;
            this.lblIcons.Location = new System.Drawing.Point(9, 93);
            this.lblIcons.Name = "lblIcons";
            this.lblIcons.Size = new System.Drawing.Size(58, 15);
            this.lblIcons.TabIndex = 31;
            this.lblIcons.Text = "Symbole:";
            // 
            // cboFontSize
            // 
            this.cboFontSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFontSize.FormattingEnabled = true;
            this.cboFontSize.Items.AddRange(new object[] {
            "8 Punkt",
            "9 Punkt",
            "10 Punkt",
            "11 Punkt"});
            this.cboFontSize.Location = new System.Drawing.Point(95, 58);
            this.cboFontSize.Name = "cboFontSize";
            this.cboFontSize.Size = new System.Drawing.Size(97, 23);
            this.cboFontSize.TabIndex = 30;
            // 
            // lblFontSize
            // 
            this.lblFontSize.AutoSize = true;
            this.lblFontSize.Location = new System.Drawing.Point(9, 61);
            this.lblFontSize.Name = "lblFontSize";
            this.lblFontSize.Size = new System.Drawing.Size(438, 15);
            this.lblFontSize.TabIndex = 29;
            this.lblFontSize.Text = "Schriftgröße:                                        (Änderung wird erst nach" +
                " Neustart wirksam)";
            // 
            // chkMinimized
            // 
            this.chkMinimized.AutoSize = true;
            this.chkMinimized.Checked = true;
            this.chkMinimized.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkMinimized.Location = new System.Drawing.Point(12, 29);
            this.chkMinimized.Name = "chkMinimized";
            this.chkMinimized.Size = new System.Drawing.Size(438, 19);
            this.chkMinimized.TabIndex = 28;
            this.chkMinimized.Text = "Menüleiste minimiert anzeigen (Änderung wird erst nach Neustart wirksam)";
            this.chkMinimized.UseVisualStyleBackColor = true;
            // 
            // frmCustom
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(593, 695);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.grpFav);
            this.Controls.Add(this.grpGrund);
            this.Controls.Add(this.cboAnzahl);
            this.Controls.Add(this.lblAnzahl);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOk);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "frmCustom";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Menüleiste anpassen";
            this.Load += new System.EventHandler(this.frmCustom_Load);
            this.grpGrund.ResumeLayout(false);
            this.grpGrund.PerformLayout();
            this.grpFav.ResumeLayout(false);
            this.grpFav.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

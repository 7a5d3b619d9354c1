/*
 * Progress window for a background bank job. One of the Do* methods stores the mode string, bank
 * ID or bank set and exit behaviour, then starts the BackgroundWorker, which hands the MibelixNet
 * object to SendAsync. The Show* methods and Callback let the worker thread update the list,
 * progress bar, status label and title, each re-posting itself to the UI thread when needed. On
 * completion the process exit code is set from Success and the form closes, then either the
 * application exits or the SendFinished handler gets the result.
 */
using Mibelix.Banco.Option;
using Mibelix.Banco.Procs;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Mibelix.Banco.NetClient
{
  public class frmConnection : Form
  {
    private int mBankID;

    private System.Windows.Forms.Button cmdClose;
    private System.Windows.Forms.PictureBox picBack;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Label lblStatus;
    private System.Windows.Forms.ProgressBar progressBar;
    private System.Windows.Forms.ListBox lstOut;
    private System.Windows.Forms.Label lblProtokoll;
    private System.Windows.Forms.Label lblFortschritt;
    private System.Windows.Forms.Label lblAktuell;
    private System.ComponentModel.BackgroundWorker backWorker;

    public event SendFinishedEventHandler SendFinished;


    private string mBackPicture = "";
    /// <summary>
    /// Status value passed unchanged to SendAsync; only the send overloads set it.
    /// </summary>
    private int mStatus = 0;

    private clsBanken mBanken = null;
    private string mModus = "";
    /// <summary>
    /// True makes completion end the application; false raises SendFinished instead.
    /// </summary>
    private bool mExit = false;

    private System.ComponentModel.IContainer components = null;

    public frmConnection(SendFinishedEventHandler sendFinished)
    {
      SendFinished = sendFinished;
      mBackPicture = MibelixOption.GetSetting(MibelixOption.mibelixSettings.Layout_Background);
      InitializeComponent();
    }
    public void ShowProgress(string Text)
    {
      if (InvokeRequired)
      {
        // BeginInvoke queues the call on the UI thread and returns at once, so the worker does not
        // wait for the list to redraw.
        BeginInvoke((MethodInvoker)(() => ShowProgress(Text)));
      }
      else
      {
        try
        {
          lstOut.Items.Add(Text);
          // Scrolls so the newest row stays visible.
          lstOut.TopIndex = lstOut.Items.Count - 1;
          lstOut.Refresh();
        }
        catch (System.Exception ex)
        {
          System.Windows.Forms.MessageBox.Show("Exception bei frmConn.ShowProgress:" + ex.ToString());
        }
      }
    }
    public void ShowProgressLastRow(string Text)
    {
      if (InvokeRequired)
      {
        BeginInvoke((MethodInvoker)(() => ShowProgressLastRow(Text)));
      }
      else
      {
        try
        {
          // Overwrites the newest row, so at least one row must already have been added through
          // ShowProgress.
          lstOut.Items[lstOut.Items.Count - 1] = Text;
          lstOut.Refresh();
        }
        catch (System.Exception ex)
        {
          System.Windows.Forms.MessageBox.Show("Exception bei frmConn.ShowProgress:" + ex.ToString());
        }
      }
    }
    public void ShowProgress(int progress)
    {
      if (InvokeRequired)
      {
        BeginInvoke((MethodInvoker)(() => ShowProgress(progress)));
      }
      else
      {
        // Clamped to the bar's default 0 to 100 range: 130 shows as 100 and -5 as 0.
        if (progress < 0) progress = 0;
        if (progress > 100) progress = 100;
        progressBar.Value = progress;
        progressBar.Refresh();
      }
    }
    public void ShowStatus(string Text)
    {
      if (InvokeRequired)
      {
        BeginInvoke((MethodInvoker)(() => ShowStatus(Text)));
      }
      else
        lblStatus.Text = Text;
    }
    public void ShowAktion(string Text)
    {
      if (InvokeRequired)
      {
        BeginInvoke((MethodInvoker)(() => ShowAktion(Text)));
      }
      else
        this.Text = Text;
    }

    private void cmdClose_Click(object sender, EventArgs e)
    {
      try
      {
        // While a send runs, the button only sets CancelSend and leaves the form open; it closes
        // in RunWorkerCompleted once the worker ends.
        if (mBanken.SendActive)
        {
          ShowProgress("Sendevorgang wird abgebrochen - bitte warten Sie");
          mBanken.CancelSend = true;
        }
        else
          Close();
      }
      catch
      {
        // Before any Do* method has run mBanken is null, so the access above throws and this
        // closes the form.
        Close();
      }
    }
    private void frmConnection_Load(object sender, EventArgs e)
    {
      if (mBackPicture.Length != 0)
        picBack.Load(mBackPicture);
    }


    #region die Worker


    private void backWorker_DoWork(object sender, DoWorkEventArgs e)
    {
      MibelixNet ebic = (MibelixNet)e.Argument;
      // Runs on the worker thread; the mode, status and bank ID were set by the Do* method before
      // RunWorkerAsync.
      mBanken.Success = ebic.SendAsync(mModus, mBanken, mStatus, mBankID);
    }

    // Hier beginnt der Anstoß
    public void DoSend(MibelixNet ebic, clsBanken Banken, int Status)
    {
      mStatus = Status;
      mBanken = Banken;
      cmdClose.Text = "Abbrechen";
      // This overload ends the application after completion; the four-argument overload sets mExit
      // false so SendFinished is raised instead.
      mExit = true;
      mModus = "send";
      backWorker.RunWorkerAsync(ebic);
    }
    public void DoSend(MibelixNet ebic, clsBanken Banken, int Status, bool bSendHbci)
    {
      mStatus = Status;
      mBanken = Banken;
      cmdClose.Text = "Abbrechen";
      mExit = false;
      mModus = "send";
      backWorker.RunWorkerAsync(ebic);
    }
    public void DoSync(MibelixNet ebic, int BankID)
    {
      mBankID = BankID;
      // Sync and the other bank-ID modes start with a fresh, empty bank set rather than one
      // supplied by the caller.
      mBanken = new clsBanken();
      cmdClose.Text = "Abbrechen";
      mExit = true;
      mModus = "sync";
      backWorker.RunWorkerAsync(ebic);
    }
    /// <summary>
    /// Mit Aufruf von 
    /// frmConn.DoSyncBankKeys(ebic, Banken.BankID, true);
    /// </summary>
    public void DoSyncBankKeys(MibelixNet ebic, int BankID, bool bExitEXE)
    {
      try
      {
        mBankID = BankID;
        mBanken = new clsBanken();
        mExit = bExitEXE;
        cmdClose.Text = "Abbrechen";
        mModus = "bankkeys";
        backWorker.RunWorkerAsync(ebic);
      }
      catch
      { }
    }
    public void DoBankKeysAndSync(MibelixNet ebic, int BankID)
    {
      mBankID = BankID;
      mBanken = new clsBanken();
      cmdClose.Text = "Abbrechen";
      mExit = true;
      mModus = "keysync";
      backWorker.RunWorkerAsync(ebic);
    }
    public void DoProtokoll(MibelixNet ebic, int BankID, bool bExitEXE)
    {
      mBankID = BankID;
      mBanken = new clsBanken();
      cmdClose.Text = "Abbrechen";
      mExit = bExitEXE;
      mModus = "protokoll";
      backWorker.RunWorkerAsync(ebic);
    }
    private void backWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      if (InvokeRequired)
      {
        BeginInvoke((MethodInvoker)(() => ShowAktion(Text)));
      }
      else
      {
        if (mBanken != null)
        {
          mBanken.SendActive = false;
        }
        // Exit code 0 on success and 1 otherwise; with mExit true this becomes the result of the
        // process.
        if (mBanken.Success)
          System.Environment.ExitCode = 0;
        else
          System.Environment.ExitCode = 1;

        Close();

        if (mExit)
          Application.Exit();
        else
          if (SendFinished != null)
        {
          // Reads Success before mBanken is cleared on the next line.
          SendFinished(mBanken.Success);
        }
        mBanken = null;
      }
    }
    public void Callback(int Typ, string Text)
    {
      // Forwards only the text to the status label; ShowStatus handles the switch to the UI
      // thread.
      ShowStatus(Text);
    }


    #endregion

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmConnection));
      this.cmdClose = new System.Windows.Forms.Button();
      this.picBack = new System.Windows.Forms.PictureBox();
      this.panel1 = new System.Windows.Forms.Panel();
      this.lblStatus = new System.Windows.Forms.Label();
      this.progressBar = new System.Windows.Forms.ProgressBar();
      this.lstOut = new System.Windows.Forms.ListBox();
      this.lblProtokoll = new System.Windows.Forms.Label();
      this.lblFortschritt = new System.Windows.Forms.Label();
      this.lblAktuell = new System.Windows.Forms.Label();
      this.backWorker = new System.ComponentModel.BackgroundWorker();
      ((System.ComponentModel.ISupportInitialize)(this.picBack)).BeginInit();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // cmdClose
      // 
      this.cmdClose.Location = new System.Drawing.Point(121, 370);
      this.cmdClose.Name = "cmdClose";
      this.cmdClose.Size = new System.Drawing.Size(108, 24);
      this.cmdClose.TabIndex = 6;
      this.cmdClose.Text = "Ok";
      this.cmdClose.UseVisualStyleBackColor = true;
      this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
      // 
      // picBack
      // 
      this.picBack.Location = new System.Drawing.Point(-3, -47);
      this.picBack.Name = "picBack";
      this.picBack.Size = new System.Drawing.Size(172, 462);
      this.picBack.TabIndex = 7;
      this.picBack.TabStop = false;
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.cmdClose);
      this.panel1.Controls.Add(this.lblStatus);
      this.panel1.Controls.Add(this.progressBar);
      this.panel1.Controls.Add(this.lstOut);
      this.panel1.Controls.Add(this.lblProtokoll);
      this.panel1.Controls.Add(this.lblFortschritt);
      this.panel1.Controls.Add(this.lblAktuell);
      this.panel1.Location = new System.Drawing.Point(158, 12);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(355, 403);
      this.panel1.TabIndex = 5;
      // 
      // lblStatus
      // 
      this.lblStatus.AutoSize = true;
      this.lblStatus.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblStatus.Location = new System.Drawing.Point(81, 5);
      this.lblStatus.Name = "lblStatus";
      this.lblStatus.Size = new System.Drawing.Size(148, 16);
      this.lblStatus.TabIndex = 10;
      this.lblStatus.Text = "Sendevorgang starten";
      // 
      // progressBar
      // 
      this.progressBar.Location = new System.Drawing.Point(84, 36);
      this.progressBar.Name = "progressBar";
      this.progressBar.Size = new System.Drawing.Size(268, 14);
      this.progressBar.TabIndex = 9;
      // 
      // lstOut
      // 
      this.lstOut.FormattingEnabled = true;
      this.lstOut.ItemHeight = 16;
      this.lstOut.Location = new System.Drawing.Point(6, 85);
      this.lstOut.Name = "lstOut";
      this.lstOut.Size = new System.Drawing.Size(346, 276);
      this.lstOut.TabIndex = 8;
      // 
      // lblProtokoll
      // 
      this.lblProtokoll.AutoSize = true;
      this.lblProtokoll.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblProtokoll.Location = new System.Drawing.Point(3, 66);
      this.lblProtokoll.Name = "lblProtokoll";
      this.lblProtokoll.Size = new System.Drawing.Size(69, 16);
      this.lblProtokoll.TabIndex = 7;
      this.lblProtokoll.Text = "Protokoll:";
      // 
      // lblFortschritt
      // 
      this.lblFortschritt.AutoSize = true;
      this.lblFortschritt.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblFortschritt.Location = new System.Drawing.Point(3, 36);
      this.lblFortschritt.Name = "lblFortschritt";
      this.lblFortschritt.Size = new System.Drawing.Size(75, 16);
      this.lblFortschritt.TabIndex = 6;
      this.lblFortschritt.Text = "Fortschritt:";
      // 
      // lblAktuell
      // 
      this.lblAktuell.AutoSize = true;
      this.lblAktuell.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblAktuell.Location = new System.Drawing.Point(3, 5);
      this.lblAktuell.Name = "lblAktuell";
      this.lblAktuell.Size = new System.Drawing.Size(56, 16);
      this.lblAktuell.TabIndex = 5;
      this.lblAktuell.Text = "Aktuell:";
      // 
      // backWorker
      // 
      this.backWorker.WorkerReportsProgress = true;
      this.backWorker.WorkerSupportsCancellation = true;
      this.backWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backWorker_DoWork);
      this.backWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backWorker_RunWorkerCompleted);
      // 
      // frmConnection
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.White;
      this.ClientSize = new System.Drawing.Size(525, 415);
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.picBack);
      this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmConnection";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Aufträge senden";
      this.Load += new System.EventHandler(this.frmConnection_Load);
      ((System.ComponentModel.ISupportInitialize)(this.picBack)).EndInit();
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion

  }
}

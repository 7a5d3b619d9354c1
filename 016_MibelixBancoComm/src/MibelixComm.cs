/*
 * Runs one request and response exchange with a server over an SSL socket and holds the data that
 * the exchange sends and fills in. Send first resets Result and then shows a modal connection
 * window that is handed this object. StartSend opens the socket and registers its event handlers.
 * When the socket connects, DoSend picks a request from Modus and writes it as UTF-8 bytes. Each
 * received block is parsed as a segment, and its identifier picks a handler that updates PicIt,
 * DSG or Result. Finished is then raised and the window is closed, so callers set Modus and the
 * matching data before Send and read Result afterwards.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Mibelix.Banco.Sockets;
using Mibelix.Banco.Hbci;
using Mibelix.Banco.Option;
namespace Mibelix.Banco.Comm
{
	public class MibelixComm
	{
		private clsPicIt mPicIt = null;
		private clsSupportData mSupportData = null;
		private LicFile mLicFile = null;
		private UserDaten mUser = null;
		/// <summary>
		/// Stays null until StartSend creates it, so SocketSend can only run after StartSend, in
		/// practice from the connect handler.
		/// </summary>
		private MibelixSocket sock = null;
		private ConnWin mConnWin = null;
		private Error mError = null;
		private clsDSG mDSG = null;
		
		public MibelixComm()
		{
			// Hooks the process-wide unhandled-exception event, and each constructed instance adds
			// one more handler that shows the exception text in a message box.
			System.AppDomain.CurrentDomain.UnhandledException += new System.UnhandledExceptionEventHandler(OnUnhandledException);
			mPicIt = new clsPicIt();
			mUser = new UserDaten();
			mError = new Error();
			mLicFile = new LicFile(mUser);
			mSupportData = new clsSupportData();
			mDSG = new clsDSG();
		}
		
		/// <summary>
		/// Framing for the text requests: prefix, identifier, colon-separated fields, suffix, e.g.
		/// AKDAT with BLZ "X" and NotFirstUse "Y" becomes "ALFMSG:2:AKDAT:X:Y:MSGEND".
		/// </summary>
		private const string MSG_START = @"ALFMSG:2:";
		private const string MSG_START_3 = @"ALFMSG:3:";
		private const string MSG_END = @":MSGEND";
		
		
		public delegate void DelFinished();
		
		public event DelFinished Finished;
		
		public void Send()
		{
			// Result is reset so that a value from an earlier exchange cannot be read as the
			// outcome of this one.
			Result = mibelixCommResult.Undefined;
			if (Modus == mibelixCommModus.PIC)
			{
				frmPicIt fPic = new frmPicIt();
				fPic.ShowDialog();
				// If the code dialog is cancelled, no window is opened and no connection is made,
				// and Result stays Undefined.
				if (fPic.Result == false)
					return;
				mPicIt.Code = fPic.Code;
			}
			mConnWin = new ConnWin();
			mConnWin.Comm = this;
			mConnWin.ShowDialog();
		}
		
		public void Send(mibelixCommDSG dsgModus)
		{
			// Only the DSG mode value is stored here and Modus is left unchanged, so DoSend sends
			// AKDSG only if Modus was already set to DSG.
			mDSG.DSG_Modus = dsgModus;
			Result = mibelixCommResult.Undefined;
			mConnWin = new ConnWin();
			mConnWin.Comm = this;
			mConnWin.ShowDialog();
		}
		
		
		public clsDSG DSG
		{
			get { return mDSG; }
		}
		
		public Error Error
		{
			get { return mError; }
		}
		private mibelixCommModus mModus;
		public mibelixCommModus Modus
		{
			get
			{
				return this.mModus;
			}
			set
			{
				this.mModus = value;
			}
		}
		
		public clsPicIt PicIt
		{
			get { return mPicIt; }
		}
		
		public clsSupportData SupportData
		{
			get { return mSupportData; }
		}
		
		public UserDaten User
		{
			get { return mUser; }
		}
		private mibelixCommResult mResult;
		public mibelixCommResult Result
		{
			get
			{
				return this.mResult;
			}
			set
			{
				this.mResult = value;
			}
		}
		
		private void OnUnhandledException(object sender, System.UnhandledExceptionEventArgs e)
		{
			string text = "Ein Fehler ist aufgetreten:\n" + (e.ExceptionObject as System.Exception).ToString();
			System.Windows.Forms.MessageBox.Show(text, "Fehler in ZaldaRel");
		}
		
		internal void StartSend()
		{
			sock = new MibelixSocket();
			sock.OnConnect += new MibelixSocket.OnConnectDel(sock_onConnect);
			sock.OnError += new MibelixSocket.OnErrorDel(sock_onError);
			sock.OnInformation += new MibelixSocket.OnInformationDel(sock_onInformation);
			sock.OnSent += new MibelixSocket.OnSentDel(sock_onSent);
			sock.OnReceiveBytes += new MibelixSocket.OnReceiveBytesDel(sock_onReceive);
			sock.UseSSL = true;
			sock.URL = "server.example";
			// A BanCoZedi.ini in the home data folder whose Comm section has a non-blank IP
			// replaces the server address and sets TestServer; a missing file or a blank value
			// keeps the default.
			if (File.Exists(MibelixOption.GetSetting(MibelixOption.mibelixSettings.MibelixHomeData) + "BanCoZedi.ini"))
			{
				string value = clsINIFile.ReadIniValue(MibelixOption.GetSetting(MibelixOption.mibelixSettings.MibelixHomeData) + "BanCoZedi.ini", "Comm", "IP");
				if (!string.IsNullOrWhiteSpace(value))
				{
					sock.URL = value;
					sock.TestServer = true;
				}
			}
			sock.Connect();
		}
		
		private void EndSend()
		{
			// Finished is raised before the window closes, and the null check covers the case
			// where nobody has subscribed.
			if (Finished != null)
				Finished();
			mConnWin.DoClose();
		}
		
		private void DoSend()
		{
			// Only GetDate, PIC, Support and DSG write a request; every other mode connects but
			// sends nothing.
			switch (Modus)
			{
				case mibelixCommModus.None:
					break;
				case mibelixCommModus.SendUserData:
					break;
				case mibelixCommModus.GetNew:
					break;
				case mibelixCommModus.GetFile:
					break;
				case mibelixCommModus.GetDate:
					SendAKDAT();
					break;
				case mibelixCommModus.CheckUser:
					break;
				case mibelixCommModus.Pay:
					break;
				case mibelixCommModus.CheckNew:
					break;
				case mibelixCommModus.ChangeUser:
					break;
				case mibelixCommModus.PayData:
					break;
				case mibelixCommModus.RegData:
					break;
				case mibelixCommModus.PayCheck:
					break;
				case mibelixCommModus.WDT:
					break;
				case mibelixCommModus.WPK:
					break;
				case mibelixCommModus.NewWPK:
					break;
				case mibelixCommModus.TGA:
					break;
				case mibelixCommModus.FGA:
					break;
				case mibelixCommModus.GetAllWPK:
					break;
				case mibelixCommModus.SendLog:
					break;
				case mibelixCommModus.PWD:
					break;
				case mibelixCommModus.PIC:
					SendAKPIC();
					break;
				case mibelixCommModus.KAT:
					break;
				case mibelixCommModus.TST:
					break;
				case mibelixCommModus.Support:
					SendAKSPT();
					break;
				case mibelixCommModus.DSG:
					SendAKDSG();
					break;
			}
		}
		
		private void SendAKDAT()
		{
			string Str;
			Str = MSG_START + "AKDAT" + ":" + mUser.BLZ + ":" + mUser.NotFirstUse + MSG_END;
			SocketSend(Str);
		}
		
		private void SendAKPIC()
		{
			string Str;
			Str = MSG_START + "AKPIC:" + mPicIt.Code + MSG_END;
			SocketSend(Str);
		}
		
		private void SendAKSPT()
		{
			SendPuffer str = new SendPuffer("AKSPT");
			str.Add(mUser.BLZ);
			str.Add(mUser.KundenNr);
			str.Add(mUser.Vorname);
			str.Add(mUser.Nachname);
			str.Add(mUser.EMail);
			str.Add(mSupportData.Datum);
			str.Add(mSupportData.Zeit);
			str.Add(mSupportData.Text);
			str.Add(mSupportData.DateiName);
			// Inhalt is added last and is the only field added with the flag set.
			str.Add(mSupportData.Inhalt, true);
			SocketSend(str.Puffer);
		}
		
		private void SendAKDSG()
		{
			SendPuffer str = new SendPuffer("AKDSG");
			str.Add(mUser.BLZ);
			str.Add(mUser.KundenNr);
			str.Add(mUser.Vorname);
			str.Add(mUser.Nachname);
			str.Add(mUser.EMail);
			// The mode is sent as its numeric enum value, so renumbering mibelixCommDSG changes
			// what the server receives.
			str.Add(((int)mDSG.DSG_Modus).ToString());
			str.Add(7);
			SocketSend(str.Puffer);
		}
		
		private void SocketSend(string data)
		{
			// Requests are encoded as UTF-8 before sending, so characters outside ASCII take more
			// than one byte each.
			byte[] bDat = System.Text.Encoding.UTF8.GetBytes(data);
			sock.Send(bDat);
		}
		
		private void NachrichtAuswerten(byte[] data)
		{
			MibelixSegment seg = new MibelixSegment(data);
			// die Kennung der Nachricht
			if (seg.Elemente.Count > 0 && seg.Elemente[0].SubElemente.Count > 2)
			{
				MibelixElement ant = seg.Elemente[0];
				string nachrKennung = ant.SubElemente[2].Value;
				// Enum.Parse throws ArgumentException for an identifier that is not a member name;
				// identifiers that parse but have no case below are ignored.
				mibelixCommKennungen kennung = (mibelixCommKennungen)System.Enum.Parse(typeof(mibelixCommKennungen), nachrKennung);
				switch (kennung)
				{
					case mibelixCommKennungen.AIDAT:
						VerarbeiteAIDAT(seg);
						break;
					case mibelixCommKennungen.AIDSG:
						VerarbeiteAIDSG(ant);
						break;
					case mibelixCommKennungen.AIERR:
						VerarbeiteAIERR(ant);
						break;
					case mibelixCommKennungen.AIPIC:
						VerarbeiteAIPIC(ant);
						break;
					case mibelixCommKennungen.AIRMG:
						VerarbeiteAIRMG(ant);
						break;
				}
			}
		}
		
		private void VerarbeiteAIDAT(MibelixSegment seg)
		{
			mConnWin.AppendText("Datum: " + seg.ToString());
		}
		
		private void VerarbeiteAIDSG(MibelixElement el)
		{
			mConnWin.AppendText("DSG: " + el.ToString());
			// Subelement 3 set to "1" marks the own entry with its date at index 4, and index 6
			// with its date at 7 works the same way for the order entry; any other value clears
			// the flag and the date.
			if (el.SubElemente[3].Value == @"1")
			{
				mDSG.Eigene = true;
				mDSG.EigeneDatum = el.SubElemente[4].Value;
			}
			else
			{
				mDSG.Eigene = false;
				mDSG.EigeneDatum = @"";
			}
			if (el.SubElemente[6].Value == @"1")
			{
				mDSG.Auftrag = true;
				mDSG.AuftragDatum = el.SubElemente[7].Value;
			}
			else
			{
				mDSG.Auftrag = false;
				mDSG.AuftragDatum = @"";
			}
		}
		
		private void VerarbeiteAIERR(MibelixElement el)
		{
			string Num = el.SubElemente[3].Value;
			string text = el.SubElemente[4].Value;
			mConnWin.AppendText("Fehler: " + Num + " " + text);
			
			// This overwrites the Success that sock_onReceive set just before parsing, so a server
			// error wins.
			Result = mibelixCommResult.Error;
			CommError.Code = mibelixCommFehler.acerrCritical;
			CommError.Text = text;
		}
		
		private void VerarbeiteAIPIC(MibelixElement el)
		{
			mConnWin.AppendText("PicIt: " + el.ToString());
			mPicIt.Konto = el.SubElemente[3].Value;
			mPicIt.BLZ = el.SubElemente[4].Value;
			mPicIt.Betrag = el.SubElemente[5].Value;
			mPicIt.Name = el.SubElemente[6].Value;
			// Up to four purpose lines come from indexes 7 to 10, and missing ones become "", e.g.
			// 9 subelements fill VWZ[0] and VWZ[1] and blank VWZ[2] and VWZ[3].
			for (int i = 0; i <= 3; i++)
			{
				if (el.SubElemente.Count > (7 + i))
				{
					mPicIt.VWZ[i] = el.SubElemente[7 + i].Value;
				}
				else
				{
					mPicIt.VWZ[i] = "";
				}
			}
		}
		
		private void VerarbeiteAIRMG(MibelixElement el)
		{
			string Num = el.SubElemente[3].Value;
			int NumInt = 0;
			// The result is confirmed only when subelement 3 is numeric; otherwise Result keeps
			// the Success set on receipt.
			if (int.TryParse(Num, out NumInt))
			{
				CommError.Code = mibelixCommFehler.acerrNoError;
				Result = mibelixCommResult.Success;
			}
		}
		
		#region Socket-Ereignisse
		
		private void sock_onConnect()
		{
			// The request goes out as soon as the connection stands, before the connect is logged.
			DoSend();
			mConnWin.AppendText("OnConnect");
		}
		
		private void sock_onSent(string Data, int length)
		{
		}
		
		private void sock_onError(string Text, string Source)
		{
			mConnWin.AppendText("OnError: " + Text);
		}
		
		private void sock_onInformation(string Text)
		{
			mConnWin.AppendText("Info: " + Text);
		}
		
		private void sock_onReceive(byte[] data)
		{
			mConnWin.AppendText("OnReceive");
			// Success is set before parsing so that an AIERR handler can still turn it into Error.
			Result = mibelixCommResult.Success;
			NachrichtAuswerten(data);
			mConnWin.AppendText("EndSend");
			EndSend();
		}
		#endregion
	}
}

/*
 * Keeps a list of creditor ID entries, each with a name and an account list, and stores it as one
 * text value in the Daten row whose Typ equals kHWGlaeubigerID. Load clears the list and rebuilds
 * it from that row. Add changes the list and then calls Save itself, so every Add writes to the
 * database. Both Add and Save check the kMultiglaeubiger option: without it the list holds one
 * entry and only that entry's ID is stored. GetIDByKonto reads the loaded list to find the ID for
 * an account.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Mibelix.Banco.Procs;
using System.Windows;
using Mibelix.Banco.Db;
using Mibelix.Banco.Option;

namespace Mibelix.Banco.WpfControls
	{
	// Diese Klasse dient zur Zuordnung von Gläubiger-ID's zu Mandaten. Zur Zeit gilt aber noch die Regel:
	// Es existiert maximal eine Gläubiger-ID. Wenn die Aktion "Gläubiger-ID" nicht freigegeben ist,
	// bleibt es bei der einen Gläubiger-ID. Sobald die Aktion aber freigegeben ist, werden auch weitere
	// Gläubiger-ID's zugelassen und den Mandaten zugeordnet.
	public class clsGlaeubigerID
		{

		// nur intern
		private const char TRENN = '~';
		/// <summary>
		/// Typ value that selects the single Daten row that Load and Save use.
		/// </summary>
		private const int kHWGlaeubigerID = 14;

		/// <summary>
		/// Items returns this same collection, so changes callers make through it are written by
		/// the next Save.
		/// </summary>
		private ObservableCollection<clsGlaeubigerDaten> mDaten = new ObservableCollection<clsGlaeubigerDaten>();
		public void Add(string ID, int KontoID, Connection Db)
			{
			try
				{
				clsGlaeubigerDaten oDaten = null;
				bool fund = false;
				// With the option, an account belongs to at most one entry: it is added to the
				// entry with the matching ID, or to a new entry if none matches, and the loop
				// below removes it from every other entry.
				if(MibelixOption.IsAllowed(MibelixOption.mibelixFunctions.kMultiglaeubiger, false))
					{
					for (int i = 0; i < mDaten.Count; i++)
						{
						oDaten = mDaten[i];
						if(oDaten.GlaeubigerID == ID)
							{
							fund = true;
							break; 
							}
						}
					if(fund)oDaten.AddKonto(KontoID);
					else
						{
						oDaten = new clsGlaeubigerDaten();
						oDaten.GlaeubigerID = ID;
						oDaten.AddKonto(KontoID);
						mDaten.Add(oDaten);
						oDaten = null;
						}
					// Alle übrigen löschen
					for (int i = 0; i < mDaten.Count; i++)
						{
						oDaten = mDaten[i];
						if(oDaten.GlaeubigerID != ID)
							{
							oDaten.RemoveKonto(KontoID);
							}
						}

					}
				else
					{
					// Without the option, the list shrinks to one entry holding only this ID, and
					// KontoID is not recorded.
					Clear();
					oDaten = new clsGlaeubigerDaten();
					oDaten.GlaeubigerID = ID;
					mDaten.Add(oDaten);
					oDaten = null;
					}
				Save(Db);
				}
			catch (Exception)
				{
				}
			}
		public void AddItem(clsGlaeubigerDaten oID)
			{
			mDaten.Add(oID);
			}
		public void Clear()
			{
			while(mDaten.Count > 0)
				{
				mDaten.Clear();
				}
			}
		public int Count
			{
			get { return mDaten.Count; }
			}
		/// <summary>
		/// Returns the first entry's ID unless there are several entries; then the first entry
		/// holding the account wins. Example: with A holding account 5 and B holding account 7,
		/// account 7 gives B and account 9 gives A. An empty list gives "".
		/// </summary>
		public string GetIDByKonto(long KontoID)
			{
			try
				{
				string idkont = "";
				if(mDaten.Count > 0)
					{
					idkont = Item(0).GlaeubigerID;
					if(mDaten.Count > 1)
						{
						for (int i = 0; i < mDaten.Count; i++)
							{
							if(Item(i).HasKonto(KontoID))
								{
								idkont = Item(i).GlaeubigerID;
								break;
								}
							}
						}

					}
				return idkont;
				}catch (Exception)
					{
					return "";
					}
			}
		public ObservableCollection<clsGlaeubigerDaten> Items
			{
			get { return mDaten; }
			}
		/// <summary>
		/// Returns null for an index outside the list instead of throwing.
		/// </summary>
		public clsGlaeubigerDaten Item(int Index)
			{
			try
				{
				return mDaten[Index];
				}
			catch (Exception)
				{
				return null;
				}
			}

		public void Load(Connection Db)
			{
			try
				{
				RecordSet rs;
				string data = "";
				rs = new RecordSet();
				Clear();
				rs.Open("select * from Daten where Typ = " + kHWGlaeubigerID.ToString(),Db);
				if(! rs.EOF)
					{
					rs.MoveFirst();
					data = rs.GetValue("Daten");
					}
				// Daten auswerten
				if(! string.IsNullOrWhiteSpace(data))
					{
					// Records are separated by tabs, and the fields inside each record by TRENN,
					// in the order ID, Name, Konten. Fields that are missing keep their defaults,
					// and empty records are skipped.
					string[] splt = data.Split(new char[]{'\t'});
					for (int i = 0; i < splt.Length; i++)
						{
						if(splt[i] != "")
							{
							string [] felder = splt[i].Split(new char[]{clsGlaeubigerID.TRENN});
							clsGlaeubigerDaten oDaten = new clsGlaeubigerDaten();
							oDaten.GlaeubigerID = felder[0];
							if(felder.Length > 1)
								{
								oDaten.Name = felder[1];
								if(felder.Length > 2) oDaten.Konten = felder[2];

								}
							mDaten.Add(oDaten);
							oDaten = null;
							}
						}
					}
				}
			catch(Exception e){MessageBox.Show(e.Message, "GID Load");}
			}

		public void Save(Connection Db)
			{
			try
				{
				RecordSet rs = new RecordSet();
				RecordSet rs2;
				rs.Open("select * from Daten where Typ = " + kHWGlaeubigerID.ToString(), Db);
				if (rs.EOF)
					{
					// neu
					rs2 = new RecordSet();
					// A new row gets the largest existing ID in Daten plus one.
					int id = rs2.GetMax("ID", "Daten", Db) + 1;
					rs2 = null;
					rs.AddNew();
					rs.SetLong("ID", id);
					rs.SetLong("Typ", kHWGlaeubigerID);
					}
				else rs.MoveFirst();
				
				// Names and accounts are stored only in multi mode. Otherwise only the first
				// entry's ID is written, and Load reads it back as one entry without a name or
				// accounts.
				if(MibelixOption.IsAllowed(MibelixOption.mibelixFunctions.kMultiglaeubiger, false))
					{
					// mehrere Gläubiger-ID's möglich
					StringBuilder s = new StringBuilder();
					for (int i = 0; i < mDaten.Count; i++)
						{
						s.Append(Item(i).GlaeubigerID + TRENN );
						s.Append(Item(i).Name + TRENN);

						s.Append(Item(i).Konten);

						if(i < mDaten.Count)
							{
							s.Append('\t');
							}
						}
					rs.SetValue("Daten", s.ToString());
					}
				else
					rs.SetValue("Daten", Item(0).GlaeubigerID);
				rs.Update();
				rs.Close();
				}
			catch (Exception e)
				{
				MessageBox.Show("Fehler bei Speichern der Gläubiger-ID:" + "\n" + e.ToString(), "Gläubiger-ID");
				}
			}

		}
	}

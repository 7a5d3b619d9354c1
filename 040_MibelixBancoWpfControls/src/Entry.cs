/*
 * Models one autocomplete suggestion, filled from one or two database rows, with the columns read
 * chosen by the autocomplete mode. Each constructor stores the mode first, and the text properties
 * then switch on that mode to choose which stored fields to show as main, secondary and extra
 * text. Several fields hold different kinds of data in different modes; for example, Vwz holds a
 * purpose text or an income/expense label. Code that reads these fields must therefore check Modus
 * as well.
 */
using Mibelix.Banco.Db;
using Mibelix.Banco.Procs;
using System;

namespace Mibelix.Banco.WpfControls
{
	public class Entry
	{
		eAutoCompleteModus _Modus;
		public eAutoCompleteModus Modus
		{
			get => _Modus;
			set => _Modus = value;
		}

		int _ID;
		public int ID
		{
			get => _ID;
			set => _ID = value;
		}

		string _Betrag;
		public string Betrag
		{
			get => _Betrag;
			set => _Betrag = value;
		}

		string _BLZ;
		public string BLZ
		{
			get => _BLZ;
			set => _BLZ = value;
		}

		string _BIC;
		public string BIC
		{
			get => _BIC;
			set => _BIC = value;
		}

		string _IBAN;
		public string IBAN
		{
			get => _IBAN;
			set => _IBAN = value;
		}

		string _MandRef;
		public string MandRef
		{
			get => _MandRef;
			set => _MandRef = value;
		}

		string _Name;
		public string Name
		{
			get => _Name;
			set => _Name = value;
		}

		string _Notiz;
		public string Notiz
		{
			get => _Notiz;
			set => _Notiz = value;
		}

		string _Ort;
		public string Ort
		{
			get => _Ort;
			set => _Ort = value;
		}

		string _Ref;
		public string Ref
		{
			get => _Ref;
			set => _Ref = value;
		}

		string _Skonto;
		public string Skonto
		{
			get => _Skonto;
			set => _Skonto = value;
		}

		string _TextSchl;
		public string TextSchl
		{
			get => _TextSchl;
			set => _TextSchl = value;
		}

		string _BankName;
		public string BankName
		{
			get => _BankName;
			set => _BankName = value;
		}

		string _Vwz;
		public string Vwz
		{
			get => _Vwz;
			set => _Vwz = value;
		}

		int _ZahlId;
		public int ZahlId
		{
			get => _ZahlId;
			set => _ZahlId = value;
		}

		int _KatId;
		public int KatId
		{
			get => _KatId;
			set => _KatId = value;
		}

		public Entry() { }

		/// <summary>
		/// Reads one row whose columns depend on the mode. Every mode needs an "ID" column, because
		/// it is read before the mode is checked. A mode with no branch here keeps only Modus and
		/// ID.
		/// </summary>
		public Entry(eAutoCompleteModus mod, RecordSet rs, Procs.MibelixKategorien kats)
		{
			Modus = mod;
			ID = (int)rs.GetLong("ID");

			if (Modus == eAutoCompleteModus.BLZ)
			{
				BLZ = rs.GetValue("BLZ");
				Name = rs.GetValue("Bezeichnung");
				BIC = rs.GetValue("BIC");
				Ort = rs.GetValue("Ort");
			}
			else if (Modus == eAutoCompleteModus.Name || Modus == eAutoCompleteModus.Umbuch)
			{
				// Tabs in the name are replaced with spaces, presumably so a single-line
				// suggestion stays on one line.
				Name = rs.GetValue("Name").Replace('\t', ' ');
				IBAN = rs.GetValue("Kontonummer");
				BIC = rs.GetValue("Bankleitzahl");
				Betrag = rs.GetValue("Betrag");
				Notiz = rs.GetValue("Notiz");
				Vwz = rs.GetValue("Vwz");
				Skonto = rs.GetValue("Skonto");
				MandRef = rs.GetValue("MandatsRef");
				BankName = rs.GetValue("BankName");
				Ort = rs.GetValue("BankOrt");
			}
			else if (Modus == eAutoCompleteModus.Kat)
			{
				Name = rs.GetValue("Kategorie");
				// Vwz is reused here as a type label, which SubText shows in Kat mode.
				if (rs.GetBool("Einnahmen")) Vwz = "Einnahme"; else Vwz = "Ausgabe";
				// Without a categories lookup, Ref stays null and Kat-mode MoreText returns null.
				if (kats != null)
				{
					Ref = kats.NameByID(rs.GetLong("Parent"));
				}
				// Same value as ID, so category rows expose their key through both properties.
				KatId = (int)rs.GetLong("ID");
			}
		}

		/// <summary>
		/// Builds an account suggestion. Ort receives the row's "Name" column and MandRef the
		/// product description, so these fields hold account data here. Vwz, Betrag and Notiz are
		/// set to "" and not left null.
		/// </summary>
		public Entry(eAutoCompleteModus mod, RecordSet rs, MibelixKonten konten)
		{
			Modus = mod;
			Name = rs.GetValue("KontoName");
			ID = (int)rs.GetLong("ID");
			IBAN = rs.GetValue("IBAN");
			BIC = rs.GetValue("BIC");
			Ort = rs.GetValue("Name");
			MandRef = rs.GetValue("Kontoproduktbezeichnung");
			Vwz = "";
			Betrag = "";
			Notiz = "";
		}

		/// <summary>
		/// Merges a payee row with one of its payment rows. ID comes from the payee and ZahlId from
		/// the payment. Ref takes the payment's EndToEndId, and KatId takes its category column.
		/// </summary>
		public Entry(eAutoCompleteModus mod, RecordSet rsEmpf, RecordSet rsZahl)
		{
			Modus = mod;
			ID = (int)rsEmpf.GetLong("ID");
			ZahlId = (int)rsZahl.GetLong("ID");
			Name = rsEmpf.GetValue("Name");
			IBAN = rsEmpf.GetValue("Kontonummer");
			BIC = rsEmpf.GetValue("Bankleitzahl");
			MandRef = rsEmpf.GetValue("MandatsRef");
			Skonto = rsEmpf.GetValue("Skonto");
			Betrag = rsZahl.GetValue("Betrag");
			Notiz = rsZahl.GetValue("Notiz");
			Vwz = rsZahl.GetValue("Vwz");
			Ref = rsZahl.GetValue("EndToEndId");
			TextSchl = rsZahl.GetValue("TextSchl");
			KatId = (int)rsZahl.GetLong("Kategorie");
		}

		/// <summary>
		/// Only BLZ mode shows the bank code. Every other known mode shows Name, and an unmatched
		/// mode yields "".
		/// </summary>
		public string MainText
		{
			get
			{
				if (Modus == eAutoCompleteModus.BLZ)
				{
					return BLZ;
				}
				else if (Modus == eAutoCompleteModus.Name)
				{
					return Name;
				}
				else if (Modus == eAutoCompleteModus.Kat)
				{
					return Name;
				}
				else if (Modus == eAutoCompleteModus.Umbuch)
				{
					return Name;
				}
				else if (Modus == eAutoCompleteModus.UmbOff)
				{
					return Name;
				}
				else return "";
			}
		}

		public string SubText
		{
			get
			{
				if (Modus == eAutoCompleteModus.BLZ)
				{
					return Name;
				}
				else if (Modus == eAutoCompleteModus.Name)
				{
					return IBAN;
				}
				else if (Modus == eAutoCompleteModus.Kat)
				{
					return Vwz;
				}
				else if (Modus == eAutoCompleteModus.Umbuch)
				{
					return IBAN;
				}
				else if (Modus == eAutoCompleteModus.UmbOff)
				{
					return IBAN;
				}
				else return "";
			}
		}
		/// <summary>
		/// UmbOff has no branch here and returns "". For BLZ mode with BIC "X" and Ort "Y", the
		/// result is "X    Y", separated by four spaces.
		/// </summary>
		public string MoreText
		{
			get
			{
				if (Modus == eAutoCompleteModus.BLZ)
				{
					return BIC + "    " + Ort;
				}
				else if (Modus == eAutoCompleteModus.Name)
				{
					return Betrag + " " + Vwz;
				}
				else if (Modus == eAutoCompleteModus.Kat)
				{
					return Ref;
				}
				else if (Modus == eAutoCompleteModus.Umbuch)
				{
					return Ort + "  " + BIC + "   " + MandRef;
				}
				else return "";
			}
		}

		/// <summary>
		/// Builds text only for BLZ and Name modes. All other modes return "".
		/// </summary>
		public override string ToString()
		{
			if (Modus == eAutoCompleteModus.BLZ)
			{
				return BLZ + " " + Name + " " + Ort;
			}
			else if (Modus == eAutoCompleteModus.Name)
			{
				return Name + " " + IBAN;
			}
			else return "";
		}
	}
}

/*
 * Manages a ribbon's favourites group and a usage counter that offers often-used commands as new
 * favourites. Page 0 of the ribbon is addressed by group index: group 3 is a hidden pool of
 * buttons built by LoadItems, group 2 shows the favourites, and groups 0 and 1 hold basic
 * commands. Favourites and basics are filled by copying items out of the pool by caption. Usage
 * counts live in the shared static list _lstAuto, which is loaded from and written back to
 * numbered "Auto" keys of the "Menu" INI section. LoadSettings has to run first so the pool exists
 * before any lookup, and fillImageLists supplies the images that the pool's LargeImageIndex values
 * point at.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Microsoft.VisualBasic;
using System.Windows.Forms;
using System.Linq;


using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;

using Mibelix.Banco.Option;
using Mibelix.Banco.Controls.Customization;
using Mibelix.Banco.Controls.Properties;

namespace Mibelix.Banco.Controls.Classes
{
	/// <summary>
	/// A static helper, so all state is process-wide and every ribbon passed in shares the same
	/// counters and icon setting.
	/// </summary>
	internal static class PriviFen
	{
		/// <summary>
		/// Number of recorded uses at which AddAuto offers to add a command to the favourites.
		/// </summary>
		private const int CHECK_AUTO = 6;
		
		/// <summary>
		/// True when the colored icon set is used. Both LoadSettings and fillImageList set it from
		/// the Ribbon_Colors setting, where an empty value or "0" means colored.
		/// </summary>
		public static  bool       ColorIcons;
		
		/// <summary>
		/// One entry per caption with its use count. A count of 0 marks a command that is no longer
		/// counted or offered, because AddAuto only increments positive counts.
		/// </summary>
		private static List<clsAuto> _lstAuto = new List<clsAuto>();
		
		/// <summary>
		/// Mirrors the minimized state last applied by LoadSettings; it is not read back from the
		/// ribbon.
		/// </summary>
		private static bool _minimized = false;
		
		/// <summary>
		/// Captions that take part in usage counting, separated by '|'. Only IsFav reads this list.
		/// </summary>
		public static string AllFavs
		{
			get
			{
				return "Aufträge|Auslandsüberweisung|Baufi-Rechner|Beenden|Bekannte Lastschriften|Benutzer wechseln|Budgetplanung|Chart|Dauerauftrag|Depot|Empfänger|Export|Festgeldvergleich|Freistellungsaufträge|Geldkarte|Geplante Zahlungen|Gruppen|Handy laden|Import|Kategorien|Kauf und Verkauf|Konten verwalten|Kontoauszüge|Kostenstellen|Lastschrift|Orderbuch|Rechnungen|Regeln|Rücklastschriften|Sammellastschrift|Sammelüberweisung|Sofort-Export|Tagesgeldvergleich|Terminüberweisung|Umbuchung|Umsatzvorschau|Wiederkehrende Lastschrift|Wiederkehrende Überweisung|Zugänge/Medien";
			}
		}
		
		/// <summary>
		/// A plain substring test against AllFavs, so a text matches when it appears anywhere in
		/// the joined list, including inside a longer caption. For example "Export" and "Konten"
		/// both return true, and an empty string also returns true.
		/// </summary>
		public static bool IsFav(string Text)
		{
			int nPos = AllFavs.IndexOf(Text);
			return nPos > -1;
		}
		
		public static bool IsMinimized
		{
			get
			{
				return _minimized;
			}
			set
			{
				_minimized = value;
			}
		}
		
		/// <summary>
		/// Records one use of the command captioned Text and may prompt the user once the threshold
		/// is reached. ilist must use the same indices as the pool's LargeImageIndex values,
		/// because ShowAddAuto takes its icon from there.
		/// </summary>
		public static void AddAuto(RibbonControl ribbon, string Text, ImageList ilist)
		{
			try
			{
				if (IsFav(Text))
				{
					// The first recorded entry with exactly this caption, or null on the command's
					// first use.
					clsAuto auto = _lstAuto.Where(el => el.Text == Text).FirstOrDefault();
					
					if (auto != null)
					{
						// A count of 0 stays frozen, so a declined offer, or a favourite reset by
						// CheckAuto, is never counted up again.
						if (auto.Count > 0)
						{
							auto.Count += 1;
							
							// A new caption is stored with 1 on its first use, then goes to 2, 3,
							// 4 and 5, and reaches 6 on the sixth call, which triggers the check.
							// Every later call at 6 or more checks again until the caption is in
							// the favourites or its count is reset.
							if (auto.Count >= CHECK_AUTO)
							{
								if (!FavExists(ribbon, Text))
								{
									ShowAddAuto(ribbon, auto, ilist);
								}
							}
						}
					}
					else
					{
						// "Anpassen" is never recorded as a new entry.
						if (Text != "Anpassen")
						{
							auto       = new clsAuto();
							auto.Count = 1;
							auto.Text  = Text;
							
							_lstAuto.Add(auto);
						}
					}
					
					// Persists the whole list after every counted call, including a count set to 0
					// by a declined offer inside ShowAddAuto.
					SaveAuto();
				}
			}
			catch (Exception ex)
			{
				// Errors are shown in a message box instead of being passed on, as most methods
				// here do.
				MessageBox.Show(ex.ToString(), "AddAuto");
			}
		}
		
		/// <summary>
		/// Sets the global default font for DevExpress appearances from the "FontSize" value in the
		/// "Ribbon" INI section, clamped to 8..11 points.
		/// </summary>
		public static void SetFont()
		{
			try
			{
				String sFontSize   = MibelixOption.ReadIni("Ribbon", "FontSize", true);
				int    nFontSize   = 8;
				
				// When parsing fails, TryParse sets the value to 0 and overwrites the 8 above, so
				// the clamp below restores the default. Examples: "abc" gives 0 and then 8, "14"
				// becomes 11, and "10" stays 10.
				int.TryParse(sFontSize, out nFontSize);
				
				if (nFontSize < 8)
					nFontSize = 8;
				else if (nFontSize > 11)
					nFontSize = 11;
				// Arial is tried first, and Tahoma is used only if creating or assigning the Arial
				// font throws.
				try
				{
					Font FTNormal = new Font("Arial", nFontSize);
					
					DevExpress.Utils.AppearanceObject.DefaultFont = FTNormal;
				}
				catch
				{
					try
					{
						Font FTNormal = new Font("Tahoma", nFontSize);
						
						DevExpress.Utils.AppearanceObject.DefaultFont = FTNormal;
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.ToString(), "Ribbon_SetFont Arial, " + nFontSize.ToString());
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString(), "Ribbon_SetFont");
			}
		}
		
		/// <summary>
		/// Applies the persisted ribbon settings and builds the pool and the favourites. Refresh,
		/// AddAuto and the favourites helpers rely on the groups this fills.
		/// </summary>
		public static void LoadSettings(RibbonControl ribbon)
		{
			try
			{
				// The Menu_Minimize flag decides whether the ribbon starts collapsed, and
				// IsMinimized is kept equal to it.
				if (MibelixOption.GetFlag(MibelixOption.mibelixFlags.Menu_Minimize))
				{
					ribbon.Minimized = true;
					IsMinimized = true;
				}
				else
				{
					ribbon.Minimized = false;
					IsMinimized = false;
				}
				
				string sSetting = MibelixOption.GetSetting(MibelixOption.mibelixSettings.Ribbon_Colors);
				
				// Same rule as in fillImageList: an empty value or "0" selects colored icons.
				if (sSetting == "" || sSetting == "0")
					ColorIcons = true;
				else
					ColorIcons = false;
				
				// Order matters here. The pool in group 3 must be filled before ShowFavs copies
				// from it, and the counters are reloaded so later AddAuto calls continue from the
				// stored counts. ShowFavs gets false, so no counters are reset when settings are
				// loaded.
				LoadItems(ribbon);
				LoadAuto();
				ShowFavs(ribbon, false);
				
				// Always opens on the first page.
				ribbon.SelectedPage = ribbon.Pages[0];
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString(), "LoadSettings");
			}
		}
		
		/// <summary>
		/// Rebuilds the favourites from the stored setting with counter checking on. Favourites
		/// that are shown but no longer in the stored list get their counters reset to 0.
		/// </summary>
		public static void Refresh(RibbonControl ribbon)
		{
			try
			{
				ShowFavs(ribbon, true);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString(), "Ribbon.Refresh");
			}
		}
		
		/// <summary>
		/// Copies the first pool item whose caption equals Text into group by adding a further link
		/// to the same BarButtonItem. Nothing is added when no caption matches.
		/// </summary>
		private static void AddItem(RibbonPageGroup grpHid, RibbonPageGroup group, string Text)
		{
			// The foreach casts each link to BarButtonItemLink, so the pool is expected to hold
			// only button links.
			foreach (BarButtonItemLink link in grpHid.ItemLinks)
			{
				if (link != null)
				{
					BarButtonItem item = link.Item;
					
					if (item.Caption == Text)
					{
						group.ItemLinks.Add(item);
						break;
					}
				}
			}
		}
		
		/// <summary>
		/// Removes the first link captioned Text from group 0 of page 0 and leaves the other groups
		/// and the pool as they are. Nothing changes when no caption matches.
		/// </summary>
		public static void Remove(RibbonControl ribbon, string Text)
		{
			try
			{
				RibbonPageGroup grpMenu = (RibbonPageGroup)ribbon.Pages[0].Groups[0];
				
				BarButtonItem item;
				
				foreach (BarButtonItemLink link in grpMenu.ItemLinks)
				{
					if (link != null)
					{
						item = link.Item;
						
						if (item.Caption == Text)
						{
							grpMenu.ItemLinks.Remove(link);
							// The loop ends right after the removal, so the changed collection is
							// not enumerated further and at most one link is removed.
							break;
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString(), "Remove");
			}
		}
		
		/// <summary>
		/// Selects page 0 regardless of any stored tab.
		/// </summary>
		private static void LoadLastTab(RibbonControl ribbon)
		{
			int index = 0;
			ribbon.SelectedPage = ribbon.Pages[index];
		}

		/// <summary>
		/// Rebuilds _lstAuto from the INI keys "Auto1", "Auto2" and onward in the "Menu" section,
		/// stopping at the first key that is missing or blank. Each value has the form
		/// "count|caption", as written by SaveAuto.
		/// </summary>
		private static void LoadAuto()
		{
			try
			{
				int           count = 0;
				
				_lstAuto.Clear();
				
				while (true)
				{
					count += 1;
					
					string sNo    = "Auto" + count.ToString();
					string sAuto  = MibelixOption.ReadIni("Menu", sNo, false);
					// A gap ends the scan, so entries stored after a blank key are not loaded.
					if (string.IsNullOrWhiteSpace(sAuto))
					{
						break;
					}
					
					string[] aAuto = sAuto.Split('|');
					
					// A value without '|' is skipped, and the scan goes on with the next key. Only
					// the first two parts are used, so "3|A|B" loads as caption "A".
					if (aAuto.Length > 1)
					{
						int i = 0;
						
						try
						{
							// A count that cannot be parsed falls back to 0, which freezes that
							// entry. For example "x|Depot" loads as Depot with count 0, while
							// "4|Depot" loads with 4.
							i = int.Parse(aAuto[0]);
						}
						catch
						{
						}
						
						clsAuto auto = new clsAuto
						{
							Count = i,
							Text  = aAuto[1]
						};
						
						_lstAuto.Add(auto);
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Ribbon.LoadAuto");
			}
		}
		
		/// <summary>
		/// Writes each entry of _lstAuto, in list order, to "Auto1" through "AutoN" as
		/// "count|caption", the format LoadAuto reads back.
		/// </summary>
		private static void SaveAuto()
		{
			try
			{
				int    nCount = 0;
				string sNo;
				
				foreach (clsAuto auto in _lstAuto)
				{
					nCount += 1;
					
					sNo = auto.Count.ToString() + "|" + auto.Text;
					MibelixOption.WriteIni("Menu", "Auto" + nCount.ToString(), sNo, false);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Ribbon.SaveAuto");
			}
		}
		
		/// <summary>
		/// Fills the hidden pool (group 3 of page 0) with one BarButtonItem per command. AddItem,
		/// FavExists and ShowAddAuto match on these captions, and each LargeImageIndex is a
		/// position in the image lists built by fillImageList.
		/// </summary>
		private static void LoadItems(RibbonControl ribbon)
		{
			try
			{
				RibbonPageGroup  grpHid = (RibbonPageGroup)ribbon.Pages[0].Groups[3];
				
				// "Anpassen" uses image 38, and SaveFavs leaves this caption out of the stored
				// favourites.
				BarButtonItem item = new BarButtonItem(ribbon.Manager, "Anpassen");
				
				item.LargeImageIndex = 38;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Aufträge");
				
				item.LargeImageIndex = 52;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Auslandsüberweisung");
				
				item.LargeImageIndex = 49;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Baufi-Rechner");
				
				item.LargeImageIndex = 64;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Beenden");
				
				item.LargeImageIndex = 7;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Bekannte Lastschriften");
				
				item.LargeImageIndex = 55;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Benutzer wechseln");
				
				// The Name values set on a few items are not used by the lookups here, which match
				// on Caption only.
				item.Name            = "Benutzerwechsel";
				item.LargeImageIndex = 15;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Budgetplanung");
				
				item.LargeImageIndex = 57;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Chart");
				
				item.LargeImageIndex = 62;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Dauerauftrag");
				
				item.LargeImageIndex = 47;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Depot");
				
				item.LargeImageIndex = 58;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Empfänger");
				
				item.LargeImageIndex = 17;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Export");
				
				item.LargeImageIndex = 0;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Festgeldvergleich");
				
				item.LargeImageIndex = 60;
				item.Name            = "Festgeld";
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Freistellungsaufträge");
				
				item.LargeImageIndex = 65;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Geldkarte");
				
				item.LargeImageIndex = 66;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Geplante Zahlungen");
				
				item.LargeImageIndex = 56;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Gruppen");
				
				item.LargeImageIndex = 20;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Handy laden");
				
				item.LargeImageIndex = 67;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Import");
				
				item.LargeImageIndex = 1;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Kategorien");
				
				item.LargeImageIndex = 18;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Kauf und Verkauf");
				
				item.LargeImageIndex = 68;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Konten verwalten");
				
				item.LargeImageIndex = 11;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Kontoauszüge");
				
				item.LargeImageIndex = 43;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Kostenstellen");
				
				item.LargeImageIndex = 21;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Lastschrift");
				
				item.LargeImageIndex = 48;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Orderbuch");
				
				item.LargeImageIndex = 69;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Rechnungen");
				
				item.LargeImageIndex = 53;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Regeln");
				
				item.LargeImageIndex = 19;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Rücklastschriften");
				
				item.LargeImageIndex = 70;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Sammellastschrift");
				
				item.LargeImageIndex = 51;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Sammelüberweisung");
				
				item.LargeImageIndex = 50;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Sofort-Export");
				
				item.LargeImageIndex = 63;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Tagesgeldvergleich");
				
				item.LargeImageIndex = 59;
				item.Name            = "Tagesgeld";
				
				grpHid.ItemLinks.Add(item);
				
				// "Support" is in the pool but not in AllFavs, so AddAuto never counts it.
				item = new BarButtonItem(ribbon.Manager, "Support");
				
				item.LargeImageIndex = 33;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Terminüberweisung");
				
				item.LargeImageIndex = 46;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Umbuchung");
				
				item.LargeImageIndex = 71;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Umsatzvorschau");
				
				item.LargeImageIndex = 42;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Wiederkehrende Lastschrift");
				
				item.LargeImageIndex = 72;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Wiederkehrende Überweisung");
				
				item.LargeImageIndex = 73;
				
				grpHid.ItemLinks.Add(item);
				
				item = new BarButtonItem(ribbon.Manager, "Zugänge/Medien");
				
				item.LargeImageIndex = 12;
				
				grpHid.ItemLinks.Add(item);
				
				grpHid.ItemLinks.Add(item);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Ribbon.LoadItems");
			}
		}
		
		/// <summary>
		/// Rebuilds the favourites group (group 2) from the Ribbon_Favs setting, a list of captions
		/// separated by '|'.
		/// </summary>
		private static void ShowFavs(RibbonControl ribbon, bool bCheckAuto)
		{
			try
			{
				RibbonPageGroup grpHid   = (RibbonPageGroup)ribbon.Pages[0].Groups[3];
				RibbonPageGroup grpFav   = (RibbonPageGroup)ribbon.Pages[0].Groups[2];
							
				string          sFavs = MibelixOption.GetSetting(MibelixOption.mibelixSettings.Ribbon_Favs);
				
				// When no list is stored, a default of five entries is stored and used. Counter
				// checking is turned off here because there is no earlier favourites state to
				// compare with.
				if (string.IsNullOrEmpty(sFavs))
				{
					sFavs = "Konten|Benutzerwechsel|Import|Dauerauftrag|Terminüberweisung";
					bCheckAuto  = false;
					
					MibelixOption.SetSetting(MibelixOption.mibelixSettings.Ribbon_Favs, sFavs);
				}
				
				string[] aFavs = sFavs.Split('|');
				
				// CheckAuto must run before the group is cleared, because it compares the links
				// still shown with the new list.
				if (bCheckAuto)
					CheckAuto(grpFav, aFavs);
				
				grpFav.ItemLinks.Clear();
				
				string sName;
				
				foreach (string fav in aFavs)
				{
					// Two short names are mapped to full pool captions, for example "Konten" to
					// "Konten verwalten". Any other entry, including full captions written by
					// SaveFavs, is matched as it is, and entries that match no pool caption are
					// left out without notice.
					sName = fav;
					
					if (fav == "Konten")
						sName = "Konten verwalten";
					else if (fav == "Benutzerwechsel")
						sName = "Benutzer wechseln";
					
					AddItem(grpHid, grpFav, sName);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Ribbon.ShowFavs");
			}
		}
		
		/// <summary>
		/// Clears groups 0 and 1 and fills them with fixed captions copied from the pool. Captions
		/// not present in the pool are skipped by AddItem.
		/// </summary>
		private static void ShowBasics(RibbonControl ribbon)
		{
			try
			{
				RibbonPageGroup grpHid   = (RibbonPageGroup)ribbon.Pages[0].Groups[3];
				RibbonPageGroup grpBack  = (RibbonPageGroup)ribbon.Pages[0].Groups[0];
				RibbonPageGroup grpAnsi  = (RibbonPageGroup)ribbon.Pages[0].Groups[1];
				
				string[] aWerte = "Zurück|Drucken|Suche".Split('|');
				
				grpBack.ItemLinks.Clear();
				
				foreach (string sWert in aWerte)
				{
					AddItem(grpHid, grpBack, sWert);
				}
				
				aWerte = "Übersicht|Umsätze|Überweisung|Auswertung".Split('|');
				
				grpAnsi.ItemLinks.Clear();
				
				foreach (string sWert in aWerte)
				{
					AddItem(grpHid, grpAnsi, sWert);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Ribbon.ShowFavs");
			}
		}
		
		/// <summary>
		/// Offers to add auto.Text to the favourites, but only when the Ribbon_AutoAdd flag is on.
		/// With the flag off nothing happens here, and the count keeps rising on later calls.
		/// </summary>
		private static void ShowAddAuto(RibbonControl ribbon, clsAuto auto, ImageList ilist)
		{
			try
			{
				if (MibelixOption.GetFlag(MibelixOption.mibelixFlags.Ribbon_AutoAdd))
				{
					RibbonPageGroup grpHid = (RibbonPageGroup)ribbon.Pages[0].Groups[3];
					
					BarButtonItem item;
					
					foreach (BarButtonItemLink link in grpHid.ItemLinks)
					{
						if (link != null)
						{
							item = link.Item;
							
							if (item.Caption == auto.Text)
							{
								frmAddAuto frm = new frmAddAuto();
								
								// The pool item's LargeImageIndex picks the dialog's icon, so
								// ilist has to be filled in the same order as fillImageList.
								Image img = ilist.Images[item.LargeImageIndex];
								
								frm.Init(img, auto.Text);
								frm.ShowDialog();
								
								// Accepting adds and stores the favourite. Declining sets the
								// count to 0 so this command is not offered again, and that count
								// is saved by the SaveAuto call AddAuto makes after this method
								// returns.
								if (frm.Result)
								{
									AddToFavs(ribbon, auto.Text);
								}
								else
								{
									auto.Count = 0;
								}
								
								break;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Ribbon.ShowAddAuto");
			}
		}
		
		/// <summary>
		/// Appends the pool item to the favourites group and then saves the whole group, so the
		/// stored list matches what is shown.
		/// </summary>
		private static void AddToFavs(RibbonControl ribbon, string Text)
		{
			try
			{
				RibbonPageGroup grpHid   = (RibbonPageGroup)ribbon.Pages[0].Groups[3];
				RibbonPageGroup grpFav   = (RibbonPageGroup)ribbon.Pages[0].Groups[2];
				
				AddItem(grpHid, grpFav, Text);
				
				SaveFavs(ribbon);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Ribbon.AddToFavs");
			}
		}
		
		/// <summary>
		/// Stores the favourites as the captions of group 2 in display order, joined with '|' and
		/// without "Anpassen". For example, links "Import" and "Depot" give "Import|Depot". An
		/// empty group stores an empty string, which ShowFavs later replaces with its default list.
		/// </summary>
		private static void SaveFavs(RibbonControl ribbon)
		{
			try
			{
				System.Text.StringBuilder sb     = new System.Text.StringBuilder();
				RibbonPageGroup           grpFav = (RibbonPageGroup)ribbon.Pages[0].Groups[2];
				
				BarButtonItem item;
				
				foreach (BarButtonItemLink link in grpFav.ItemLinks)
				{
					if (link != null)
					{
						item = link.Item;
						
						if (link.Caption != "Anpassen")
						{
							if (sb.Length > 0)
								sb.Append("|");
							
							sb.Append(link.Caption);
						}
					}
				}
				
				string sFav = sb.ToString();
				
				MibelixOption.SetSetting(MibelixOption.mibelixSettings.Ribbon_Favs, sFav);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Ribbon.SaveFavs");
			}
		}
		
		/// <summary>
		/// Returns true when a link in group 2 has exactly this caption. On an exception it shows
		/// the error and returns false.
		/// </summary>
		private static bool FavExists(RibbonControl ribbon, string Text)
		{
			try
			{
				RibbonPageGroup grpFav = (RibbonPageGroup)ribbon.Pages[0].Groups[2];
				
				foreach (BarButtonItemLink link in grpFav.ItemLinks)
				{
					if (link != null)
					{
						if (link.Caption == Text)
						{
							return true;
						}
					}
				}
				
				return false;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Ribbon.FavExists");

				return false;
			}
		}
		
		/// <summary>
		/// Resets to 0 the counters of commands currently shown as favourites whose captions are
		/// not in the new list, so a favourite the user removed is not offered again. It saves only
		/// if some count actually changed.
		/// </summary>
		private static void CheckAuto(RibbonPageGroup grpFav, string[] favs)
		{
			try
			{
				bool bWrite = false;
				
				BarButtonItem item;
				bool bFav;
				
				foreach (BarButtonItemLink link in grpFav.ItemLinks)
				{
					if (link != null)
					{
						item  = link.Item;
						bFav  = false;
						
						// Compares against the list entries as stored, before the short-name
						// mapping that ShowFavs applies.
						foreach (string sFav in favs)
						{
							if (item.Caption == sFav)
							{
								bFav = true;
								break;
							}
						}
						
						if (!bFav)
						{
							foreach (clsAuto auto in _lstAuto)
							{
								// Every entry with this caption is reset, not just the first, and
								// only positive counts set bWrite.
								if (auto.Text == item.Caption)
								{
									if (auto.Count > 0)
									{
										auto.Count = 0;
										bWrite     = true;
									}
								}
							}
						}
					}
				}
				
				if (bWrite)
				{
					SaveAuto();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Ribbon.CheckAuto");
			}
		}
        
        /// <summary>
        /// Fills the small and large image lists the same way, so an index means the same picture
        /// in both.
        /// </summary>
        public static void fillImageLists(ImageList ilSmall, ImageList ilLarge)
        {
            fillImageList(ilSmall);
            fillImageList(ilLarge);
        }
        
        private static void fillImageList(ImageList ilst)
        {
            // Re-reads the color setting and overwrites ColorIcons, so this also works when
            // LoadSettings has not run yet.
            string sSetting = MibelixOption.GetSetting(MibelixOption.mibelixSettings.Ribbon_Colors);
            
            if (sSetting == "" || sSetting == "0")
            	ColorIcons = true;
            else
            	ColorIcons = false;
            
            // Clearing first keeps the indices starting at 0 when this is called again.
            ilst.Images.Clear();
            
            // Both branches add 75 images (0 to 74) in the same order, so the LargeImageIndex
            // values set in LoadItems point at the matching picture in either set. Some positions
            // repeat a resource, for example 9, 11 and 29.
            if (ColorIcons)
            {
                ilst.Images.Add(Resources.export1);					// 0
                ilst.Images.Add(Resources.import1);					// 1
                ilst.Images.Add(Resources.datensicherung1);			// 2
                ilst.Images.Add(Resources.datenrücksicherung1);		// 3
                ilst.Images.Add(Resources.archivieren);				// 4
                ilst.Images.Add(Resources.rechnerumzug);			// 5
                ilst.Images.Add(Resources.print);					// 6
                ilst.Images.Add(Resources.beenden1);				// 7
                ilst.Images.Add(Resources.sql);						// 8
                ilst.Images.Add(Resources.konto1);					// 9
                ilst.Images.Add(Resources.konto_neu1);				// 10
                ilst.Images.Add(Resources.konto1);					// 11
                ilst.Images.Add(Resources.medien);					// 12
                ilst.Images.Add(Resources.kartenleser1);			// 13
                ilst.Images.Add(Resources.kartenverw);				// 14
                ilst.Images.Add(Resources.benutzer_wechseln1);		// 15
                ilst.Images.Add(Resources.rechte);					// 16
                ilst.Images.Add(Resources.empfaenger1);				// 17
                ilst.Images.Add(Resources.kategorien);				// 18
                ilst.Images.Add(Resources.regeln1);					// 19
                ilst.Images.Add(Resources.gruppen);					// 20
                ilst.Images.Add(Resources.kostenstellen1);			// 21
                ilst.Images.Add(Resources.benutzer_plus1);			// 22
                ilst.Images.Add(Resources.benutzer_aendern);		// 23
                ilst.Images.Add(Resources.benutzer_minus1);			// 24
                ilst.Images.Add(Resources.parameter);				// 25
                ilst.Images.Add(Resources.colors1);					// 26
                ilst.Images.Add(Resources.freischalt);				// 27
                ilst.Images.Add(Resources.update_pruefen1);			// 28
                ilst.Images.Add(Resources.konto1);					// 29
                ilst.Images.Add(Resources.help);					// 30
                ilst.Images.Add(Resources.produktinfo1);			// 31
                ilst.Images.Add(Resources.demodaten);				// 32
                ilst.Images.Add(Resources.support1);				// 33
                ilst.Images.Add(Resources.fernwartung);				// 34
                ilst.Images.Add(Resources.sendeprotokoll1);			// 35
                ilst.Images.Add(Resources.internet1);				// 36
                ilst.Images.Add(Resources.konto);					// 37
                ilst.Images.Add(Resources.anpassen);				// 38
                ilst.Images.Add(Resources.suche);					// 39
                ilst.Images.Add(Resources.uebersicht2);				// 40
                ilst.Images.Add(Resources.umsaetze1);				// 41
                ilst.Images.Add(Resources.umsatzvorschau1);			// 42
                ilst.Images.Add(Resources.kontoauszug1);			// 43
                ilst.Images.Add(Resources.auswertung);				// 44
                ilst.Images.Add(Resources.ueberweisung1);			// 45
                ilst.Images.Add(Resources.terminueberweisung1);		// 46
                ilst.Images.Add(Resources.dauerauftrag1);			// 47
                ilst.Images.Add(Resources.lastschrift1);			// 48
                ilst.Images.Add(Resources.auslandsueberweisung1);	// 49
                ilst.Images.Add(Resources.sammelueberweisung1);		// 50
                ilst.Images.Add(Resources.sammellastschrift1);		// 51
                ilst.Images.Add(Resources.aufträge1);		    	// 52
                ilst.Images.Add(Resources.rechnungen_faellige1);	// 53
                ilst.Images.Add(Resources.budgetplanung1);			// 54
                ilst.Images.Add(Resources.lastschrift_bekannt1);	// 55
                ilst.Images.Add(Resources.geplante_zahlungen1);		// 56
                ilst.Images.Add(Resources.budgetplanung1);		 	// 57
                ilst.Images.Add(Resources.depot1);				 	// 58
                ilst.Images.Add(Resources.tagesgeld1);				// 59
                ilst.Images.Add(Resources.festgeld1);			 	// 60
                ilst.Images.Add(Resources.zurueck);					// 61
                ilst.Images.Add(Resources.depot_chart1);			// 62
                ilst.Images.Add(Resources.sofortexport1);			// 63
                ilst.Images.Add(Resources.baufinanzierung);			// 64
                ilst.Images.Add(Resources.freistellungsauftrag);	// 65
                ilst.Images.Add(Resources.geldkarte);				// 66
                ilst.Images.Add(Resources.handy);					// 67
                ilst.Images.Add(Resources.kauf_verkauf1);			// 68
                ilst.Images.Add(Resources.orderbuch1);				// 69
                ilst.Images.Add(Resources.ruecklastschriften1);		// 70
                ilst.Images.Add(Resources.umbuchung1);				// 71
                ilst.Images.Add(Resources.lastschrift_wiederkehrend1);		// 72
                ilst.Images.Add(Resources.ueberweisung_wiederkehrend1);	    // 73
                ilst.Images.Add(Resources.abruf);	    			// 74
            }
        	else
            {
                // Plain set: mostly the same resource names without the trailing 1, and a few
                // images such as archivieren and print are shared with the colored set.
                ilst.Images.Add(Resources.export);					// 0
                ilst.Images.Add(Resources.import);					// 1
                ilst.Images.Add(Resources.datensicherung);			// 2
                ilst.Images.Add(Resources.datenrücksicherung);		// 3
                ilst.Images.Add(Resources.archivieren);				// 4
                ilst.Images.Add(Resources.rechnerumzug);			// 5
                ilst.Images.Add(Resources.print);					// 6
                ilst.Images.Add(Resources.beenden);					// 7
                ilst.Images.Add(Resources.sql);						// 8
                ilst.Images.Add(Resources.konto);					// 9
                ilst.Images.Add(Resources.konto_neu);				// 10
                ilst.Images.Add(Resources.konto);					// 11
                ilst.Images.Add(Resources.medien);					// 12
                ilst.Images.Add(Resources.kartenleser);				// 13
                ilst.Images.Add(Resources.kartenverw);				// 14
                ilst.Images.Add(Resources.benutzer_wechseln);		// 15
                ilst.Images.Add(Resources.rechte);					// 16
                ilst.Images.Add(Resources.empfaenger);				// 17
                ilst.Images.Add(Resources.kategorien);				// 18
                ilst.Images.Add(Resources.regeln);					// 19
                ilst.Images.Add(Resources.gruppen);					// 20
                ilst.Images.Add(Resources.kostenstellen);			// 21
                ilst.Images.Add(Resources.benutzer_plus);			// 22
                ilst.Images.Add(Resources.benutzer_aendern);		// 23
                ilst.Images.Add(Resources.benutzer_minus);			// 24
                ilst.Images.Add(Resources.parameter);				// 25
                ilst.Images.Add(Resources.colors);					// 26
                ilst.Images.Add(Resources.freischalt);				// 27
                ilst.Images.Add(Resources.update_pruefen);			// 28
                ilst.Images.Add(Resources.konto);					// 29
                ilst.Images.Add(Resources.help);					// 30
                ilst.Images.Add(Resources.produktinfo);				// 31
                ilst.Images.Add(Resources.demodaten);				// 32
                ilst.Images.Add(Resources.support);					// 33
                ilst.Images.Add(Resources.fernwartung);				// 34
                ilst.Images.Add(Resources.sendeprotokoll);			// 35
                ilst.Images.Add(Resources.internet);				// 36
                ilst.Images.Add(Resources.konto);					// 37
                ilst.Images.Add(Resources.anpassen);				// 38
                ilst.Images.Add(Resources.suche);					// 39
                ilst.Images.Add(Resources.uebersicht);				// 40
                ilst.Images.Add(Resources.umsaetze);				// 41
                ilst.Images.Add(Resources.umsatzvorschau);			// 42
                ilst.Images.Add(Resources.kontoauszug);				// 43
                ilst.Images.Add(Resources.auswertung);				// 44
                ilst.Images.Add(Resources.ueberweisung);			// 45
                ilst.Images.Add(Resources.terminueberweisung);		// 46
                ilst.Images.Add(Resources.dauerauftrag);			// 47
                ilst.Images.Add(Resources.lastschrift);				// 48
                ilst.Images.Add(Resources.auslandsueberweisung);	// 49
                ilst.Images.Add(Resources.sammelueberweisung);		// 50
                ilst.Images.Add(Resources.sammellastschrift);		// 51
                ilst.Images.Add(Resources.aufträge);		    	// 52
                ilst.Images.Add(Resources.rechnungen_faellige);		// 53
                ilst.Images.Add(Resources.budgetplanung);			// 54
                ilst.Images.Add(Resources.lastschrift_bekannt);		// 55
                ilst.Images.Add(Resources.geplante_zahlungen);		// 56
                ilst.Images.Add(Resources.budgetplanung);		 	// 57
                ilst.Images.Add(Resources.depot);				 	// 58
                ilst.Images.Add(Resources.tagesgeld);				// 59
                ilst.Images.Add(Resources.festgeld);			 	// 60
                ilst.Images.Add(Resources.zurueck);					// 61
                ilst.Images.Add(Resources.depot_chart);				// 62
                ilst.Images.Add(Resources.sofortexport);			// 63
                ilst.Images.Add(Resources.baufinanzierung);			// 64
                ilst.Images.Add(Resources.freistellungsauftrag);	// 65
                ilst.Images.Add(Resources.geldkarte);				// 66
                ilst.Images.Add(Resources.handy);					// 67
                ilst.Images.Add(Resources.kauf_verkauf);			// 68
                ilst.Images.Add(Resources.orderbuch);				// 69
                ilst.Images.Add(Resources.ruecklastschriften);		// 70
                ilst.Images.Add(Resources.umbuchung);				// 71
                ilst.Images.Add(Resources.lastschrift_wiederkehrend);		// 72
                ilst.Images.Add(Resources.ueberweisung_wiederkehrend);	    // 73
                ilst.Images.Add(Resources.abruf);	    			// 74
            }

        }
	}
}

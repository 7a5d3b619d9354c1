/*
 * Groups of integer column indices for four separate tables, each numbered from zero and closed by
 * a ROWS constant equal to its count, plus one section name, four sort keys, edit status values
 * and type codes. As const fields, these values are copied into the code that uses them at compile
 * time, so changing one means rebuilding every assembly that reads it.
 */
using System.Windows;
using System.Windows.Controls;
using Mibelix;

namespace Mibelix.Banco.Export
{
	static class Constants
	{
		/// <summary>
		/// These indices run 0 to 16 with no gaps; adding a column means taking the next index and
		/// raising EX_EM_ROWS to match.
		/// </summary>
		public const int EX_EM_NA1 = 0;
		public const int EX_EM_NA2 = 1;
		public const int EX_EM_KTO = 2;
		public const int EX_EM_BLZ = 3;
		public const int EX_EM_BNK = 4;
		public const int EX_EM_BKO = 5;
		public const int EX_EM_BET = 6;
		public const int EX_EM_WHR = 7;
		public const int EX_EM_VWZ = 8;
		public const int EX_EM_STR = 9;
		public const int EX_EM_ORT = 10;
		public const int EX_EM_TEL = 11;
		public const int EX_EM_MRF = 12;
		public const int EX_EM_DOS = 13;
		public const int EX_EM_SEQ = 14;
		public const int EX_EM_NTZ = 15;
		public const int EX_EM_EID = 16;
		/// <summary>
		/// The count is the last index plus one (16 + 1 = 17), so it fits as an array length or an
		/// exclusive loop bound.
		/// </summary>
		public const int EX_EM_ROWS = 17;
		/// <summary>
		/// This set starts again at 0, so its values overlap the set above and only mean something
		/// within their own table.
		/// </summary>
		public const int EX_UM_NA1 = 0;
		public const int EX_UM_NA2 = 1;
		public const int EX_UM_KTO = 2;
		public const int EX_UM_BLZ = 3;
		public const int EX_UM_BNK = 4;
		public const int EX_UM_KNT = 5;
		public const int EX_UM_BET = 6;
		public const int EX_UM_WHR = 7;
		public const int EX_UM_VWZ = 8;
		public const int EX_UM_WDT = 9;
		public const int EX_UM_BDT = 10;
		public const int EX_UM_SDV = 11;
		public const int EX_UM_SDN = 12;
		public const int EX_UM_BTX = 13;
		public const int EX_UM_TSC = 14;
		public const int EX_UM_KAT = 15;
		public const int EX_UM_KNA = 16;
		public const int EX_UM_NTZ = 17;
		public const int EX_UM_ASB = 18;
		public const int EX_UM_AZN = 19;
		public const int EX_UM_AZS = 20;
		public const int EX_UM_BID = 21;
		public const int EX_UM_DAT = 22;
		public const int EX_UM_EID = 23;
		public const int EX_UM_VW1 = 24;
		public const int EX_UM_VW2 = 25;
		public const int EX_UM_VW3 = 26;
		public const int EX_UM_VW4 = 27;
		public const int EX_UM_VW5 = 28;

		/// <summary>
		/// The last index above is 28, so the count is 29.
		/// </summary>
		public const int EX_UM_ROWS = 29;
		/// <summary>
		/// Indices 0 to 13 give a count of 14.
		/// </summary>
		public const int EX_DP_ISN = 0;
		public const int EX_DP_WKN = 1;
		public const int EX_DP_NAM = 2;
		public const int EX_DP_ART = 3;
		public const int EX_DP_BST = 4;
		public const int EX_DP_KPR = 5;
		public const int EX_DP_KWA = 6;
		public const int EX_DP_SAL = 7;
		public const int EX_DP_WAE = 8;
		public const int EX_DP_COD = 9;
		public const int EX_DP_QUA = 10;
		public const int EX_DP_KDT = 11;
		public const int EX_DP_KZT = 12;
		public const int EX_DP_KBS = 13;
		public const int EX_DP_ROWS = 14;
		/// <summary>
		/// This set also starts again at 0.
		/// </summary>
		public const int EX_KA_EIN = 0;
		public const int EX_KA_KAT = 1;
		public const int EX_KA_AUT = 2;
		public const int EX_KA_SUC = 3;
		/// <summary>
		/// Four category columns, indices 0 through 3.
		/// </summary>
		public const int EX_KA_ROWS = 4;

		/// <summary>
		/// There is one section name and one sort key for each of the four index sets, matched by
		/// their shared suffixes.
		/// </summary>
		public const string EXP_SECTION_FELD = "ExportFelder";
		public const string EXP_SORT_UMS = "ExportUmsSort";
		public const string EXP_SORT_EMP = "ExportEmpfSort";
		public const string EXP_SORT_DEP = "ExportDepotSort";
		public const string EXP_SORT_KAT = "ExportKatSort";

		/// <summary>
		/// The values 1, 2 and 16 are distinct powers of two, so each occupies its own bit and they
		/// can be combined and tested separately.
		/// </summary>
		public const int UMS_EDITSTATUS_EDIT = 1;
		public const int UMS_EDITSTATUS_SPLIT = 2;
		public const int UMS_EDITSTATUS_AUSW = 16;

		/// <summary>
		/// These are four distinct codes; nothing here shows the meaning of the numbers.
		/// </summary>
		public const int DAT_TYP_EXP = 6;
		public const int DAT_TYP_EXP_AUTO = 9;
		public const int DAT_TYP_EXP_SOFORT = 109;
		public const int DAT_TYP_EXP_AUTO_SOFORT = 118;
	}
}

namespace Mibelix.Banco.Comm
{
	/// <summary>
	/// Holds a code entered by the user and the payment data that the server returns for it:
	/// account, bank code, amount, name and four purpose lines.
	/// </summary>
	public class clsPicIt
	{
		private string mCode;
		private string mBetrag;
		private string mName;
		private string mBLZ;
		private string mKonto;
		private string[] mVWZ;
		public string Code
		{
			get
			{
				return this.mCode;
			}
			set
			{
				this.mCode = value;
			}
		}
		
		public string Betrag
		{
			get
			{
				return this.mBetrag;
			}
			set
			{
				this.mBetrag = value;
			}
		}
		
		public string Name
		{
			get
			{
				return this.mName;
			}
			set
			{
				this.mName = value;
			}
		}
		
		public string BLZ
		{
			get
			{
				return this.mBLZ;
			}
			set
			{
				this.mBLZ = value;
			}
		}
		
		public string Konto
		{
			get
			{
				return this.mKonto;
			}
			set
			{
				this.mKonto = value;
			}
		}
		
		public string[] VWZ
		{
			get
			{
				return this.mVWZ;
			}
			set
			{
				this.mVWZ = value;
			}
		}
		
		public clsPicIt()
		{
            // VWZ must hold four slots, because the AIPIC handler writes indexes 0 to 3 without
            // resizing the array.
            VWZ = new string[4];
		}
	}
}

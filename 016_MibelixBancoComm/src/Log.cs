namespace Mibelix.Banco.Comm {
	using System.Text;
	/// <summary>
	/// The text is only collected in memory; nothing here writes it to a file.
	/// </summary>
	internal static class Log {
		static StringBuilder mLog = new StringBuilder();

		/// <summary>
		/// Schreibt den übergebenen text in die LogDatei
		/// </summary>
		/// <param Name="Text"></param>
		public static void DoLog( string Text ) {
			mLog.Append( Text + "\n");
		}
	}
}

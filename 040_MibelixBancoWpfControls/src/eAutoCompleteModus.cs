/*
 * Defines seven named modes; None comes first, so it is the default value.
 */
namespace Mibelix.Banco.WpfControls {
	public enum eAutoCompleteModus {
		None, Name, BLZ, BIC, Kat, Umbuch, UmbOff
	}
}

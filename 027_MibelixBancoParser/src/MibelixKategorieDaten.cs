/*
 * Holds one category: its ID, an income flag, and a name path that WriteToDB splits at ':'.
 */
namespace Mibelix.Banco.Parser
{
    public class MibelixKategorieDaten
    {
        public MibelixKategorieDaten()
        {
        }

        public int ID { get; set; }
        public bool Einnahme { get; set; }
        public string Name { get; set; }
     }
}

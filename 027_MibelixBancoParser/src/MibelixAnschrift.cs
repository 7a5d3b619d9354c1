/*
 * Bare data holder of four strings for a name and address.
 */
namespace Mibelix.Banco.Parser
{
    public class MibelixAnschrift
    {
        public string Name { get; set; }
        public string Strasse { get; set; }
        public string Ort { get; set; }
        public string Land { get; set; }
    }
}

// Example: calls BancoCloud (003_BanCoPicITApp) as the main program does: create a cloud ID, register it,
// send an export file. It starts the cloud service stand-in (stubs/BanCoCloudService) on 127.0.0.1 with a
// free port and points the setting BanCoPicITApp_MibelixCloud_BanCoCloud at it.
using System;
using System.IO;
using System.Text;
using BanCoCloudService;
using BanCoPicITApp.Properties;
using Mibelix.Banco.Cloud;

namespace CloudExample
{
    class Program
    {
        static int Main(string[] args)
        {
            string work = Path.Combine(Path.GetTempPath(), "CloudExample");
            string konto = "1234567890";
            using (var service = new CloudService(Path.Combine(work, "BanCo-Cloud")))
            {
                Settings.Default["BanCoPicITApp_MibelixCloud_BanCoCloud"] = service.Url;

                var cloud = new BancoCloud();
                cloud.SetProtokollPath(Path.Combine(work, "cloud.log"));
                cloud.SetFirstStart();
                string id = cloud.GetCloudID();
                Console.WriteLine("Cloud-ID: " + id + ", registriert: " + cloud.CheckCloudID());

                // Export des Kontos als <Pfad>\<Konto>.csv, wie ihn das Programm schreibt
                string exportPath = Path.Combine(work, "Export");
                Directory.CreateDirectory(exportPath);
                File.WriteAllText(exportPath + "\\" + konto + ".csv", "Datum;Betrag;Verwendungszweck\r\n01.03.2024;-12,50;Miete\r\n", Encoding.Default);

                cloud.SetExportPasswort("Geheim#1");
                bool sent = cloud.SendExport(exportPath, konto);
                Console.WriteLine("Export gesendet: " + sent + ", in der Cloud: " + service.ExportPath(id, konto)
                    + " (" + new FileInfo(service.ExportPath(id, konto)).Length + " Bytes, verschlüsselt)");
                return sent ? 0 : 1;
            }
        }
    }
}

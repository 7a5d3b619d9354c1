/*
 * Tests the Connection and RecordSet layer against fresh SQLite files that TestDb builds from the
 * bundled schema scripts. The tests cover schema parity with the shipped templates; adding,
 * editing, finding, filtering, searching and deleting records; ID allocation through GetMax; and
 * how a file is recognised when opened. Each test opens its own temporary file, so no database is
 * shared between tests.
 */
using System;
using System.IO;
using Mibelix.Banco.Db;
using Xunit;

namespace Mibelix.Db.Tests
{
    public class ConnectionTests
    {
        [Theory]
        [InlineData("HbLeer.sql", "HbLeer.new")]
        [InlineData("UserDat7.sql", "UserDat7.new")]
        public void SchemaSkript_ErgibtDieMitgelieferteVorlage(string sSkript, string sVorlage)
        {
            // The schema built from the script is compared with the template shipped next to the
            // test assembly; the template is copied to a temporary file first, so opening it
            // cannot change the original.
            Connection neu = TestDb.Neu(sSkript);
            string kopie = TestDb.Datei();
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, sVorlage), kopie, true);
            Connection vorlage = new Connection(kopie, "");
            // State 1 is what the test expects for a file that opened as a database.
            Assert.Equal(1, vorlage.State());
            Assert.Equal(neu.GetTables(), vorlage.GetTables());
            // Table lists must match first, then the column list of every table the script
            // created.
            foreach (string tab in neu.Tables())
                Assert.Equal(neu.Columns(tab), vorlage.Columns(tab));
            neu.Close();
            vorlage.Close();
        }

        [Fact]
        public void RecordSet_NeuAendernSuchenFilternLoeschen()
        {
            Connection c = TestDb.Neu();
            RecordSet rs = new RecordSet("SELECT * FROM Empfänger", c);
            // On the empty table AddNew returns the new row's ID, 1 here and 2 for the next row.
            Assert.Equal(1, rs.AddNew("ID", "Empfänger"));
            rs.SetValue("Name", "Meier");
            rs.SetValue("Kontonummer", "DE89370400440532013000");
            rs.Update();
            Assert.Equal(2, rs.AddNew("ID", "Empfänger"));
            rs.SetValue("Name", "Schulz");
            rs.Update();
            rs.Close();

            rs = new RecordSet("SELECT * FROM Empfänger ORDER BY ID", c);
            Assert.Equal(2, rs.RecordCount);
            // Find positions the record set on the first match, so GetLong reads Schulz's ID 2 and
            // SetValue edits that row.
            Assert.True(rs.Find("Name", "Schulz"));
            Assert.Equal(2, rs.GetLong("ID"));
            rs.SetValue("Name", "Schulze");
            rs.Update();
            // A failed Find leaves the record set at EOF.
            Assert.False(rs.Find("Name", "Niemand"));
            Assert.True(rs.EOF);

            rs = new RecordSet("SELECT * FROM Empfänger ORDER BY ID", c);
            rs.MoveLast();
            Assert.Equal("Schulze", rs.GetValue("Name"));
            rs.Filter("Name = 'Meier'");
            rs.MoveFirst();
            // After Filter and MoveFirst, RecordCount counts only the matching rows: 1 of 2.
            Assert.Equal(1, rs.RecordCount);
            Assert.Equal("DE89370400440532013000", rs.GetValue("Kontonummer"));

            rs = new RecordSet("SELECT * FROM Empfänger ORDER BY ID", c);
            // A fresh ordered set stands on its first row, so Delete removes Meier (ID 1) and
            // leaves Schulze.
            rs.Delete();
            rs = new RecordSet("SELECT * FROM Empfänger", c);
            Assert.Equal(1, rs.RecordCount);
            Assert.Equal("Schulze", rs.GetValue("Name"));
            c.Close();
        }

        [Fact]
        public void RecordSet_GefiltertAendernLoeschenUndSuchen()
        {
            Connection c = TestDb.Neu();
            c.Execute("INSERT INTO Empfänger (ID, Name) VALUES (1, 'Meier'), (2, 'Schulz'), (3, 'Huber')");
            RecordSet rs = new RecordSet("SELECT * FROM Empfänger ORDER BY ID", c);
            // Edits and deletes made through a filtered view must reach the table: Schulz becomes
            // Schulze, and Huber (ID 3) is removed.
            rs.Filter("Name = 'Schulz'");
            rs.MoveFirst();
            rs.SetValue("Name", "Schulze");
            rs.Update();
            rs.Filter("Name = 'Huber'");
            rs.MoveFirst();
            rs.Delete();
            // nach einem Filter ohne Treffer bekommt ein neuer Satz seine Werte
            rs.Filter("Name = 'Niemand'");
            rs.AddNew();
            rs.SetLong("ID", 4);
            rs.SetValue("Name", "Neumann");
            rs.Update();

            rs = new RecordSet("SELECT * FROM Empfänger ORDER BY ID", c);
            // Three rows remain: IDs 1, 2 and the added 4.
            Assert.Equal(3, rs.RecordCount);
            Assert.Equal("Meier", rs.GetValue("Name"));
            rs.MoveNext();
            Assert.Equal("Schulze", rs.GetValue("Name"));
            rs.MoveNext();
            Assert.Equal("Neumann", rs.GetValue("Name"));

            // doppelte Leerzeichen und nur Pflichtbegriffe
            Assert.True(rs.Search(c, "Empfänger", "Name", "Meier  Neumann"));
            // Search narrows the record set itself. Without a plus sign the test expects either
            // word to match, so Meier and Neumann give 2 rows; '+Schul' leaves only Schulze.
            Assert.Equal(2, rs.RecordCount);
            Assert.True(rs.Search(c, "Empfänger", "Name", "+Schul"));
            Assert.Equal(1, rs.RecordCount);
            Assert.Equal("Schulze", rs.GetValue("Name"));
            c.Close();
        }

        [Fact]
        public void RecordSet_LoeschenSchreibtOffeneAenderungenMit()
        {
            Connection c = TestDb.Neu();
            c.Execute("INSERT INTO Empfänger (ID, Name) VALUES (1, 'Meier'), (2, 'Schulz')");
            RecordSet rs = new RecordSet("SELECT * FROM Empfänger ORDER BY ID", c);
            Assert.True(rs.Find("Name", "Schulz"));
            rs.SetValue("Name", "Schulze");
            rs.AddNew();
            rs.SetLong("ID", 3);
            rs.SetValue("Name", "Neumann");
            // Delete(0) must first save the pending edit of Schulz and the added row Neumann;
            // afterwards the test expects Meier gone and both Schulze and Neumann stored.
            rs.Delete(0);

            rs = new RecordSet("SELECT * FROM Empfänger ORDER BY ID", c);
            Assert.Equal(2, rs.RecordCount);
            Assert.Equal("Schulze", rs.GetValue("Name"));
            rs.MoveNext();
            Assert.Equal("Neumann", rs.GetValue("Name"));
            c.Close();
        }

        [Fact]
        public void GetMax_VergibtAusgegebeneIDsNichtDoppelt()
        {
            Connection c = TestDb.Neu();
            // GetMax keeps a count on the connection: 0 for the empty table, 5 after the insert,
            // then 6 on the next call.
            Assert.Equal(0, c.GetMax("ID", "Umsätze"));
            c.Execute("INSERT INTO Umsätze (ID, KontoID) VALUES (5, 1)");
            Assert.Equal(5, c.GetMax("ID", "Umsätze"));
            // noch nicht gespeichert: die nächste Abfrage liefert die nächste ID
            Assert.Equal(6, c.GetMax("ID", "Umsätze"));
            // die Pseudotabelle zählt nicht hoch
            Assert.Equal(5, c.GetMax("ID", "UmsWithoutAdd"));
            c.Close();
        }

        [Fact]
        public void KeineDatenbank_MeldetPasswortNoetig()
        {
            string f = TestDb.Datei();
            File.WriteAllText(f, "Dies ist keine SQLite-Datenbank, sondern nur Text ohne jeden Kopf einer Datenbankdatei.");
            Connection c = new Connection(f, "");
            // A text file without a SQLite header does not open as a database; the test expects
            // State 2, which its name ties to a password being needed.
            Assert.Equal(2, c.State());
            c.Close();
        }

        [Fact]
        public void SQLiteDatei_MitAccessZuerst_WirdAlsSQLiteGeoeffnet()
        {
            Connection neu = TestDb.Neu();
            string f = neu.DBPath();
            neu.Close();
            // The file written by TestDb.Neu is reopened with the extra false argument; the test
            // still expects it to open (State 1) and to report eDBType.Sqlite.
            Connection c = new Connection(f, "", false);
            Assert.Equal(1, c.State());
            Assert.Equal(eDBType.Sqlite, c.DBType);
            c.Close();
        }
    }
}

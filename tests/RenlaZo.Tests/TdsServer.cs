/*
 * Listens on loopback, accepting connections on one background thread and running each on its own
 * background thread. A session reads whole TDS messages, which may span several packets, and
 * answers prelogin, login, SQL batches and RPC calls, writing each reply as one packet. For
 * batches and RPC calls it records the statement text in Batches under lock and then asks Antwort,
 * returning a result set or a DONE with one row affected. Any exception in a session, one thrown
 * by Antwort included, ends it and closes the connection, which the client sees as dropped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace RenlaZo.Tests
{
    /// <summary>
    /// Minimal SQL Server (TDS 7.4, no encryption) on loopback for the tests: it accepts any
    /// login and answers each batch through Antwort (columns and rows of nvarchar, or null for a
    /// statement that changed one row). Every batch is kept in Batches.
    /// </summary>
    public class TdsServer : IDisposable
    {
        /// <summary>
        /// Called from the session threads; tests replace it while the server is running.
        /// </summary>
        public Func<string, Tuple<string[], List<string[]>>> Antwort = sql => null;
        /// <summary>
        /// Each session appends to it under lock before Antwort is called, so a statement counts as
        /// sent even when its reply throws.
        /// </summary>
        public readonly List<string> Batches = new List<string>();
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

        public TdsServer()
        {
            listener.Start();
            // Each connection gets its own background thread, so the process can exit with
            // sessions still open. Stopping the listener makes AcceptTcpClient throw, which ends
            // the loop.
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient c = listener.AcceptTcpClient();
                        new Thread(() => sitzung(c)) { IsBackground = true }.Start();
                    }
                }
                catch (Exception)
                {
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Pooling=false makes every open in the code under test a new TCP session here.
        /// </summary>
        public string ConnectionString => "Data Source=127.0.0.1," + ((IPEndPoint)listener.LocalEndpoint).Port + ";User ID=sa;Password=x;Initial Catalog=eazybusiness;Pooling=false";

        private void sitzung(TcpClient c)
        {
            using (c)
            {
                NetworkStream s = c.GetStream();
                try
                {
                    while (true)
                    {
                        byte typ;
                        byte[] daten = lesen(s, out typ);
                        var o = new MemoryStream();
                        // TDS packet types: 0x12 prelogin, 0x10 login, 0x01 SQL batch, 0x03 RPC
                        // call, 0x06 attention.
                        if (typ == 0x12)
                        {
                            // PRELOGIN: version, encryption not supported, instance, thread id, MARS
                            o.Write(new byte[] { 0, 0, 26, 0, 6, 1, 0, 32, 0, 1, 2, 0, 33, 0, 1, 3, 0, 34, 0, 0, 4, 0, 34, 0, 1, 0xFF,
                                15, 0, 0x07, 0xD0, 0, 0, 2, 0, 0 }, 0, 35);
                        }
                        else if (typ == 0x10)
                        {
                            byte[] name = Encoding.Unicode.GetBytes("Test");
                            var ack = new MemoryStream();
                            ack.WriteByte(1);
                            ack.Write(new byte[] { 0x74, 0, 0, 4 }, 0, 4);
                            ack.WriteByte((byte)(name.Length / 2));
                            ack.Write(name, 0, name.Length);
                            ack.Write(new byte[] { 15, 0, 0, 0 }, 0, 4);
                            // LOGINACK token 0xAD with the two-byte length of its body; the
                            // collation change and a DONE then close the login.
                            o.WriteByte(0xAD);
                            o.Write(BitConverter.GetBytes((ushort)ack.Length), 0, 2);
                            ack.WriteTo(o);
                            // default collation (Latin1_General_CI_AS), needed for varchar parameters
                            o.Write(new byte[] { 0xE3, 8, 0, 7, 5, 0x09, 0x04, 0xD0, 0x00, 0x34, 0 }, 0, 11);
                            done(o, 0, 0);
                        }
                        else if (typ == 0x01 || typ == 0x03)
                        {
                            // Both request types begin with the ALL_HEADERS block, whose first
                            // four bytes give its total length; the statement follows it.
                            int kopf = BitConverter.ToInt32(daten, 0);
                            // A batch is the rest of the message as UTF-16; an RPC call goes
                            // through anweisung.
                            string sql = typ == 0x01 ? Encoding.Unicode.GetString(daten, kopf, daten.Length - kopf) : anweisung(daten, kopf);
                            lock (Batches) Batches.Add(sql);
                            Tuple<string[], List<string[]>> t = Antwort(sql);
                            if (t == null)
                            {
                                // No result set, so it sends a DONE with count bit 0x10 and one
                                // row affected.
                                done(o, 0x10, 1);
                            }
                            else
                            {
                                // COLMETADATA token 0x81 with the column count, followed for each
                                // column by fixed type bytes and its name.
                                o.WriteByte(0x81);
                                o.Write(BitConverter.GetBytes((ushort)t.Item1.Length), 0, 2);
                                foreach (string spalte in t.Item1)
                                {
                                    o.Write(new byte[] { 0, 0, 0, 0, 1, 0, 0xE7, 0x40, 0x1F, 0x09, 0x04, 0xD0, 0x00, 0x34 }, 0, 14);
                                    text(o, spalte, true);
                                }
                                foreach (string[] zeile in t.Item2)
                                {
                                    // One ROW token 0xD1 per row; values are written in order with
                                    // no check of their number against the columns.
                                    o.WriteByte(0xD1);
                                    foreach (string wert in zeile) text(o, wert, false);
                                }
                                // DONE with the count bit and the number of rows sent.
                                done(o, 0x10, t.Item2.Count, true);
                            }
                        }
                        else
                        {
                            // An attention (type 6) is acknowledged with DONE status 0x20; any
                            // other type gets an empty DONE.
                            done(o, (ushort)(typ == 6 ? 0x20 : 0), 0);
                        }
                        schreiben(s, o.ToArray());
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>Statement of an RPC call of sp_executesql (the parameterized commands): its first parameter.</summary>
        private static string anweisung(byte[] d, int i)
        {
            // Skips the procedure name. A length of 0xFFFF means a two-byte procedure id follows
            // instead of UTF-16 characters.
            i += BitConverter.ToUInt16(d, i) == 0xFFFF ? 4 : 2 + 2 * BitConverter.ToUInt16(d, i);
            // Skips the two option-flag bytes.
            i += 2;
            // Parameter name: one length byte, then that many UTF-16 characters.
            i += 1 + 2 * d[i];
            // Reads the maximum length after the status and type bytes; 0xFFFF marks
            // nvarchar(max), which is sent in chunks.
            int max = BitConverter.ToUInt16(d, i + 2);
            // Moves past the status, type, maximum length and five collation bytes to the value.
            i += 2 + 2 + 5;
            if (max != 0xFFFF)
            {
                // A plain value is a two-byte byte length followed by the text.
                return Encoding.Unicode.GetString(d, i + 2, BitConverter.ToUInt16(d, i));
            }
            var text = new StringBuilder();
            // A chunked value: skips the 8-byte total length, then appends chunks of 4-byte length
            // plus data until a chunk length of 0.
            for (i += 8; BitConverter.ToInt32(d, i) > 0; i += 4 + BitConverter.ToInt32(d, i))
            {
                text.Append(Encoding.Unicode.GetString(d, i + 4, BitConverter.ToInt32(d, i)));
            }
            return text.ToString();
        }

        private static void text(MemoryStream o, string wert, bool name)
        {
            byte[] b = Encoding.Unicode.GetBytes(wert);
            // Column names carry a one-byte character count, values a two-byte byte count.
            // "Muster" gives 6 as a name and 12 as a value.
            if (name) o.WriteByte((byte)wert.Length); else o.Write(BitConverter.GetBytes((ushort)b.Length), 0, 2);
            o.Write(b, 0, b.Length);
        }

        private static void done(MemoryStream o, ushort status, long anzahl, bool select = false)
        {
            o.WriteByte(0xFD);
            o.Write(BitConverter.GetBytes(status), 0, 2);
            // CurCmd: SELECT for result sets, else UPDATE, so the count is taken as rows affected
            o.Write(new byte[] { (byte)(select ? 0xC1 : 0xC5), 0 }, 0, 2);
            o.Write(BitConverter.GetBytes(anzahl), 0, 8);
        }

        private static byte[] lesen(NetworkStream s, out byte typ)
        {
            var daten = new MemoryStream();
            byte[] kopf = new byte[8];
            do
            {
                voll(s, kopf, 8);
                // The big-endian length in bytes 2 and 3 includes the 8-byte header, so 8 is
                // subtracted.
                byte[] teil = new byte[(kopf[2] << 8 | kopf[3]) - 8];
                voll(s, teil, teil.Length);
                daten.Write(teil, 0, teil.Length);
            } while ((kopf[1] & 1) == 0);
            typ = kopf[0];
            return daten.ToArray();
        }

        private static void voll(NetworkStream s, byte[] b, int n)
        {
            for (int i = 0; i < n;)
            {
                int r = s.Read(b, i, n - i);
                // A read of 0 means the client closed; the IOException ends the session.
                if (r <= 0) throw new IOException();
                i += r;
            }
        }

        private static void schreiben(NetworkStream s, byte[] daten)
        {
            var p = new MemoryStream();
            // Header: type 4 (reply), status 1 (last packet), the big-endian length including
            // these 8 bytes, then channel, packet id 1 and window. The length field is two bytes
            // wide.
            p.Write(new byte[] { 4, 1, (byte)((daten.Length + 8) >> 8), (byte)(daten.Length + 8), 0, 0, 1, 0 }, 0, 8);
            p.Write(daten, 0, daten.Length);
            p.WriteTo(s);
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}

/*
 * Packs files into zip archives and unpacks them, using either System.IO.Packaging (AddFileToZip)
 * or SharpZipLib (Zip, Zip2, Zip3, Unzip). Every public method returns false on failure instead of
 * throwing. AddFileToZip, Zip2 and Zip3 also put error text into Global.gsInfo. Zip shows a
 * progress window and first counts the files with FolderContentsCount. FastZip's ProcessFile event
 * then turns each processed file into a percentage through the static counters muptoFileCount and
 * mtotalFileCount, which each Zip call resets.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Windows;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;

namespace Mibelix.Banco.Backup
{
    /// <summary>
    /// Class for Zipping files with System.Packaging component of FW3.0 or greater.
    /// </summary>
    public static class Zippen
    {
        /// <summary>
        /// Largest chunk in bytes that CopyStream reads at a time; it is also the buffer size
        /// passed to StreamUtils.Copy in Zip3.
        /// </summary>
        private const long BUFFER_SIZE = 4096;
        /// <summary>
        /// Adds a file to a compressed archive. The file will be added to the root
        /// of the archive. Ideally this archive does not already contain a file
        /// with the same name. No checking is done for name collisions.
        /// </summary>
        public static bool AddFileToZip(string zipFilename, string fileToAdd)
        {
            Uri partUri;
            string thisDestFilename;
            string step = "Start";
            try
            {
                // OpenOrCreate adds to an existing package or starts a new one; the package is
                // written out when the using block disposes it.
                using (Package zip = System.IO.Packaging.Package.Open(zipFilename, FileMode.OpenOrCreate))
                {
                    step = "Will get destFilename";
                    // Only the file name is kept, so the part sits at the archive root whatever
                    // folder the file came from.
                    thisDestFilename = @".\" + Path.GetFileName(fileToAdd);
                    step = thisDestFilename + ", Will get uri";
                    partUri = PackUriHelper.CreatePartUri(new Uri(thisDestFilename, UriKind.Relative));
                    step = "have URI";
                    // A part with the same name is removed first, so adding a file again replaces
                    // its earlier content.
                    if (zip.PartExists(partUri))
                    {
                        step = "ZIP has Parts";
                        zip.DeletePart(partUri);
                        step = "Parts deleted";
                    }
                    step = "Will get part";
                    // The part gets an empty content type and normal compression.
                    PackagePart part = zip.CreatePart(partUri, "", CompressionOption.Normal);
                    step = "Will get fileStream";
                    FileStream fileStream = new FileStream(fileToAdd, FileMode.Open, FileAccess.Read);
                    step = "Will get dest";
                    Stream dest = part.GetStream();
                    step = "Will CopyStream";
                    Zippen.CopyStream(fileStream, dest);
                    step = "Will Dispose";
                    // A failure while closing the streams is recorded in gsInfo, but the method
                    // still returns true.
                    try
                    {
                        // The stream lengths are put into step so that an error message shows how
                        // much was written.
                        step = "Will Dispose 1: " + dest.Length.ToString();
                        dest.Dispose();
                        step = "Will Dispose 2: " + fileStream.Length.ToString();
                        fileStream.Dispose();
                        step = "Disposed";
                    }
                    catch (Exception e)
                    {
                        Global.gsInfo = "Fehler beim Dispose (ZIP): " + step + System.Environment.NewLine + e.Message;
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                Global.gsInfo = "Ein Fehler ist aufgetreten (ZIP): " + step + System.Environment.NewLine + e.Message;
                return false;
            }
            return true;
        }

        //Copies data from a FileStream into a Package stream.
        static void CopyStream(FileStream inputStream, Stream outputStream)
        {
            // The buffer is the file length capped at BUFFER_SIZE: a 1000-byte file gets a
            // 1000-byte buffer and a 10 MB file gets 4096. An empty file gives a zero-length
            // buffer, Read returns 0 at once, and nothing is written.
            long bufferSize = 0;
            int bytesRead = 0;
            long bytesWritten = 0;
            try
            {
                bufferSize = inputStream.Length < BUFFER_SIZE ? inputStream.Length : BUFFER_SIZE;
                byte[] buffer = new byte[bufferSize];

                while ((bytesRead = inputStream.Read(buffer, 0, buffer.Length)) != 0)
                {
                    outputStream.Write(buffer, 0, bytesRead);
                    bytesWritten += bytesRead;
                }
            }
            catch (Exception e)
            {
                // Copy errors are recorded in gsInfo and thrown again, so
                // AddFileToZip reports failure.
                Global.gsInfo = "Ein Fehler ist aufgetreten (CopyStream): " + bufferSize.ToString() + ", " + bytesRead.ToString() + ", " + bytesWritten.ToString() + System.Environment.NewLine + e.Message;
                throw;
            }
        }


        public static bool Zip(string zipFilename, string fileToAdd, bool bDirectory)
        {
            try
            {
                Global.gProgress = new Mibelix.Banco.Option.MibelixProgress("Daten komprimieren", "Fortschritt");
                Global.gProgress.MinWidth = Global.gfrmBackup.Width - 200;
                Global.gProgress.Show();
                bool bRecurse = bDirectory;
                string sFilter = @"";
                // The file count is taken before zipping because each ProcessFile call divides by
                // it.
                mtotalFileCount = FolderContentsCount(fileToAdd);
                muptoFileCount = 0;
                FastZipEvents events = new FastZipEvents();
                // FastZip raises ProcessFile for each file it adds, which advances the progress
                // bar.
                events.ProcessFile = new ProcessFileHandler(ProcessFileMethod);

                ICSharpCode.SharpZipLib.Zip.FastZip fz = new ICSharpCode.SharpZipLib.Zip.FastZip(events);

                // Empty folders are stored as entries, so the folder layout survives the round
                // trip.
                fz.CreateEmptyDirectories = true;
                fz.CreateZip(zipFilename, fileToAdd, bRecurse, sFilter);
                Global.gProgress.Close();
                Global.gProgress = null;
            }
            catch (Exception)
            {
                Global.gProgress.Close();
                Global.gProgress = null;
                return false;
            }
            return true;
        }

        static int muptoFileCount = 0;
        static int mtotalFileCount = 0;

        static void ProcessFileMethod(System.Object sender, EventArgs args)
        {
            muptoFileCount++;
            // The percentage is computed in integer arithmetic before it becomes a double: 3 of 8
            // files gives 300/8 = 37, not 37.5.
            double tst = muptoFileCount * 100 / mtotalFileCount;
            Global.SetProgress(tst, "Fortschritt: ");
        }

        private static int FolderContentsCount(string path)
        {
            // Counts files in path and, recursively, in all its subfolders, whatever the recursion
            // flag given to Zip; a path that is not a folder throws, which Zip turns into false.
            int c = Directory.GetFiles(path).Length; //Count all file paths

            string[] folders = Directory.GetDirectories(path);
            foreach (string folder in folders)
            {
                //Recursively count all file paths
                c += FolderContentsCount(folder);
            }

            return c;
        }
        /// <summary>
        /// Unzip Files
        /// drive:\path\filename.zip.
        /// filename.zip"
        /// drive:\path"
        /// </summary>
        /// <param name="ZipFilename"></param>
        /// <param name="UnzipDir"></param>
        public static bool Unzip(string ZipFilename, string UnzipDir)
        {
            try
            {
                ICSharpCode.SharpZipLib.Zip.FastZip fz = new ICSharpCode.SharpZipLib.Zip.FastZip();
                // Extracts the archive into UnzipDir; any exception becomes false without an entry
                // in gsInfo.
                fz.ExtractZip(ZipFilename, UnzipDir, "");
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Zip files
        /// </summary>
        /// <param name="zipFilename"></param>
        /// <param name="fileToAdd"></param>
        public static bool Zip2(string zipFilename, string fileToAdd)
        {
            FileInfo fi;
            FileStream fso;
            FileStream fsi;
            ZipOutputStream ozip;
            int intBufferSize = 1024;
            byte[] buffer;
            int i;

            try
            {

                // Writes a new archive holding one entry named after the file, copied in 1024-byte
                // chunks.
                fi = new FileInfo(fileToAdd);
                // Create truncates an existing file, so no old trailing bytes remain after
                // the new archive.
                fso = new FileStream(zipFilename, FileMode.Create);
                ozip = new ZipOutputStream(fso);
                // FileShare.ReadWrite lets the file be read while another process still has it
                // open for writing.
                fsi = new FileStream(fi.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

                ozip.PutNextEntry(new ZipEntry(fi.Name));
                buffer = new byte[intBufferSize];
                while ((i = fsi.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ozip.Write(buffer, 0, i);
                }

                fsi.Close();

                if (ozip != null)
                {
                    // Finish writes the archive's closing directory; Close also closes the
                    // underlying file stream fso.
                    ozip.Finish();
                    ozip.Close();
                }
            }
            catch (Exception e)
            {
                Global.gsInfo = "Ein Fehler ist aufgetreten (ZIP2): " + e.Message;

                return false;
            }
            return true;
        }


        /// <summary>
        /// Zip files
        /// </summary>
        /// <param name="zipFilename"></param>
        /// <param name="fileToAdd"></param>
        public static bool Zip3(string zipFilename, string fileToAdd)
        {

            try
            {

                // If fileToAdd does not exist, no archive is created and true is still returned.
                if (File.Exists(fileToAdd))
                {
                    // A new archive with the file in its root, normal compression (level 6).
                    using (ZipOutputStream zip = new ZipOutputStream(File.Create(zipFilename)))
                    {
                        zip.SetLevel(6);
                        // The entry keeps the file's last write time, so extraction can restore
                        // that timestamp.
                        zip.PutNextEntry(new ZipEntry(Path.GetFileName(fileToAdd)) { DateTime = File.GetLastWriteTime(fileToAdd) });
                        using (FileStream fs = File.OpenRead(fileToAdd))
                            StreamUtils.Copy(fs, zip, new byte[BUFFER_SIZE]);
                    }
                }

            }
            catch (Exception e)
            {
                Global.gsInfo = "Ein Fehler ist aufgetreten (ZIP3): " + e.Message;

                return false;
            }
            return true;
        }
    }
}

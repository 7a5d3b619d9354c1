/*
 * Writes timestamped lines to a text file named at construction, deleting any earlier file of that
 * name first so each instance starts an empty log. Each write opens, appends and closes the file,
 * and write errors are ignored.
 */
using System;
using System.IO;

class logWriter
{
    private string _path = "";
    public logWriter(string path)
    {
        _path = path;
        if (File.Exists(_path))
        {
            File.Delete(_path);
        }
    }

    public void error(string err)
    { 
    }

    public void doLogError(Exception ex)
    {
        writeLog("++++++++++++++++++++++++++++++++++++");
        writeLog(DateTime.Now.ToString("dd.MM.yyyy:HH:mm:ss ") + ex.Message.ToString());
        writeLog(DateTime.Now.ToString("dd.MM.yyyy:HH:mm:ss ") + ex.StackTrace);
    }

    public void writeLog(string erg)
    {
        try
        {
            StreamWriter sw = new StreamWriter(_path, true);
            sw.WriteLine(DateTime.Now.ToString("dd.MM.yyyy:HH:mm:ss ") + erg);
            sw.Close();
        }
        catch (Exception ex)
        {
            
        }
    }
}

/*
 * Collects trace output as timestamped text in memory, readable through GetTrace, and WriteLine
 * also appends each line to a file when mLogFile is non-empty; any exception there is swallowed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;

namespace Mibelix.Banco.NetClient
{
  public class LoggingTraceListener : TraceListener
  {
    private string mLog = "";
    private string mLogFile = "";
    public event WriteLineEventHandler WriteLineEvent;
    public LoggingTraceListener(){ }
    public string GetTrace()
    {
      return mLog;
    }
    public override void Fail(string message)
    {
      mLog += System.DateTime.Now.ToString() + ": " + message;
    }
    public override void Write(string message)
    {
      // No line break is added, so the next entry continues on the same line of the in-memory log,
      // and nothing goes to the file.
      mLog += System.DateTime.Now.ToString() + ": " + message;
    }

    public override void WriteLine(string message)
    {
      try
      {
        mLog += System.DateTime.Now.ToString() + ": " + message + "\r\n";
        if (!string.IsNullOrEmpty(mLogFile))
        {
          using (StreamWriter tw = new StreamWriter(mLogFile, true))
          {
            tw.WriteLine(System.DateTime.Now.ToString() + ": " + message);
          }
        }
      }
      catch (Exception)
      {

      }
    }
  }
}

/*
 * Plain data holder for one restore candidate: file name, file timestamp, folder path and an Art
 * value.
 */
using System;
using System.IO;
using System.Windows;

namespace Mibelix.Banco.Backup
{
    public class AutoRestore
    {
        public string File { get; set; }
        public DateTime FileDateTime { get; set; }
        public string Path { get; set; }
        public string  Art { get; set; }
    }
}

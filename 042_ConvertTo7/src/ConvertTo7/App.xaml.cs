/*
 * Defines the WPF application object, whose constructor adds no behavior of its own.
 */
using System.Windows;

namespace ConvertTo7
{
    public partial class App : Application
    {
        public App()
        {
        }
    }
}

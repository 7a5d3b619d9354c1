using System.Windows;

namespace Mibelix.Banco.Update
{
    /// <summary>
    /// Interaktionslogik für "App.xaml"
    /// </summary>
    public partial class App : Application
    {
    } // Class App
}

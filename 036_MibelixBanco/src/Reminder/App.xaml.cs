using System.Windows;

namespace Mibelix.Banco.Reminder
{
	public partial class App : Application
	{
	}
}

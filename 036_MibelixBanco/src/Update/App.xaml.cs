using System.Windows;

namespace Mibelix.Banco.Update
{
	public partial class App : Application
	{
	}
}

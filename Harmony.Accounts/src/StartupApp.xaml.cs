using System.Windows;

public sealed partial class StartupApp : Application
{
	protected override void OnStartup(StartupEventArgs e)
	{
		base.OnStartup(e);
		Dialogs.ExplorerWindow window = new Dialogs.ExplorerWindow();
		if (e.Args.Length != 0)
		{
			window.OpenPath(e.Args[0]);
		}
		window.Show();
	}
}

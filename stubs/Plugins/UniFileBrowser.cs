// Stand-in for the UniFileBrowser asset-store plug-in: the file window asks for a path on standard input.
using System;

public class UniFileBrowser
{
	public static UniFileBrowser use = new UniFileBrowser();
	Action fermeture;

	public void SendWindowCloseMessage(Action closeFunction) => fermeture = closeFunction;

	public void OpenFileWindow(Action<string> pathFunction)
	{
		Console.WriteLine("UniFileBrowser: chemin du fichier ?");
		string chemin = Console.ReadLine();
		if (!string.IsNullOrEmpty(chemin))
			pathFunction(chemin);
		else if (fermeture != null)
			fermeture();
	}
}

using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Chaque test part d'une scène neuve, statiques remis à zéro par Global.restartGame, et la pilote comme l'exemple.
public abstract class Jeu
{
	// Le serveur de remplacement, démarré une fois sur un port libre de la boucle locale
	static readonly Lazy<string> serveur = new Lazy<string>(() =>
	{
		// Port 0 lets the system choose a free port, and the actual address is read back once the
		// server has started.
		WebApplication app = Serveur.Creer(new[] { "--urls", "http://127.0.0.1:0" });
		app.StartAsync().Wait();
		return app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First() + "/";
	});
	protected readonly StringWriter sortie = new StringWriter();

	protected Jeu()
	{
		// Server threads print SMS and mail lines while the test runs, so the shared writer is
		// synchronized.
		Console.SetOut(TextWriter.Synchronized(sortie));
		Scene.url = serveur.Value;
		Global.bAdmin = false;
		new GameObject("Reinitialisation").AddComponent<Global>().restartGame();
		PlayerLoop.LoadScene(Scene.Construire);
		PlayerLoop.Frame();
		// Errors raised while building the scene are cleared, so a test's
		// Assert.Empty(PlayerLoop.Errors) sees only its own.
		PlayerLoop.Errors.Clear();
	}

	// La version du personnel : Global.bAdmin est posé avant que la scène ne démarre
	protected static void Administration()
	{
		Global.bAdmin = true;
		PlayerLoop.LoadScene(Scene.Construire);
		PlayerLoop.Frame();
	}

	protected static T Composant<T>() => Scene.objets.Values.Select(o => o.GetComponent<T>()).First(c => c != null);
	protected static GameObject Trouver(string nom) => Hote.Trouver(nom);
	protected static T Trouver<T>(string nom) => Hote.Trouver(nom).GetComponent<T>();

	protected static void Commandes(params string[] lignes)
	{
		foreach (string ligne in lignes)
			Hote.Executer(ligne);
	}

	protected static void Inserer(params int[] indices)
	{
		foreach (int i in indices)
			Commandes("click ToggleChoix-" + Modules.listeNiveaux[i] + "-" + i, "click BoutonInserer");
	}

	protected static void Selectionner(params objet[] modules)
	{
		foreach (objet module in modules)
			module.razCetObjet(false);
		Composant<Global>().majBoutons(true);
	}

	protected static string CreerProjet()
	{
		Commandes("click BoutonNouveauProjet", "set InputTelephone 612345678", "call InputTelephone accueil.testerPhone 612345678",
			"set InputCP 75011", "call InputCP accueil.testerCP 75011", "set InputVille Paris", "call InputVille accueil.entrerVille Paris",
			"click BoutonValiderInfos");
		return Composant<savePHP>().codeProjet;
	}

	protected static string Page(string page, string formulaire) =>
		new HttpClient().PostAsync(serveur.Value + page + ".php", new StringContent(formulaire, null, "application/x-www-form-urlencoded")).Result.Content.ReadAsStringAsync().Result;

	// La souris sur le point du monde vu par la caméra 2D, décalée de dx, dy pixels
	protected static void Souris(string action, Vector3 monde, float dx = 0f, float dy = 0f)
	{
		Vector3 ecran = Camera.main.WorldToScreenPoint(monde);
		// Invariant formatting keeps the decimal point that Executer parses.
		Commandes(FormattableString.Invariant($"mouse {action} {ecran.x + dx} {ecran.y + dy}"));
	}

	protected static objet[] Modules3D() => Trouver("ObjetsScene").GetComponentsInChildren<objet>();
}

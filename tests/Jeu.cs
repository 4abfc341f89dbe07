using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Chaque test part d'une scène neuve, statiques remis à zéro par Global.restartGame, et la pilote comme l'exemple.
public abstract class Jeu
{
	protected Jeu()
	{
		new GameObject("Reinitialisation").AddComponent<Global>().restartGame();
		PlayerLoop.LoadScene(Scene.Construire);
		PlayerLoop.Frame();
		PlayerLoop.Errors.Clear();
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

	protected static objet[] Modules3D() => Trouver("ObjetsScene").GetComponentsInChildren<objet>();
}

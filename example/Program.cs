// The host's part of the Unity player: builds the scene and feeds it the commands read on standard input.
// dotnet run --project example -- [--server URL] [--admin]
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

int i = Array.IndexOf(args, "--server");
if (i >= 0 && i + 1 < args.Length)
	Scene.url = args[i + 1].TrimEnd('/') + "/";
// Set before LoadScene, as Jeu.Administration also does, so the scene is built in the chosen
// version.
Global.bAdmin = args.Contains("--admin");
PlayerLoop.LoadScene(Scene.Construire);
PlayerLoop.Frame();
string ligne;
while (!PlayerLoop.QuitRequested && (ligne = Console.ReadLine()) != null)
	Hote.Executer(ligne);
PlayerLoop.Frame(); // les requêtes en cours se terminent avant la fin

public static class Hote
{
	public static void Executer(string ligne)
	{
		// Text after # is dropped and at most four words are kept, the fourth holding the rest of
		// the line: set F a b c gives set, F, a and b c.
		string[] mots = ligne.Split('#')[0].Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
		if (mots.Length == 0)
			return;
		try
		{
			switch (mots[0])
			{
				case "call":
					Clic(mots[1], () => Appeler(Trouver(mots[1]), mots[2], mots.Length > 3 ? mots[3] : null));
					break;
				case "click":
					Clic(mots[1], () => Cliquer(Trouver(mots[1])));
					break;
				case "set":
					Trouver(mots[1]).GetComponent<InputField>().text = mots.Length > 2 ? string.Join(" ", mots.Skip(2)) : string.Empty;
					PlayerLoop.Frame();
					break;
				case "mouse":
					Souris(mots[1], new Vector2(float.Parse(mots[2], CultureInfo.InvariantCulture), float.Parse(mots[3], CultureInfo.InvariantCulture)));
					break;
				case "key":
					// The name must be a KeyCode member, else Enum.Parse throws ArgumentException;
					// any state word other than down releases the key.
					KeyCode touche = Enum.Parse<KeyCode>(mots[2]);
					if (mots[1] == "down")
						PlayerLoop.KeyDown(touche);
					else
						PlayerLoop.KeyUp(touche);
					PlayerLoop.Frame();
					break;
				case "wait":
					// Seconds become frames at 60 a second, rounded, with at least one: wait 0.05
					// gives 3 frames, wait 0.02 gives 1.2, rounded to 1, and wait 0 still gives 1.
					int frames = Math.Max(1, (int)Math.Round(float.Parse(mots[1], CultureInfo.InvariantCulture) * 60f));
					for (int f = 0; f < frames && !PlayerLoop.QuitRequested; f++)
						PlayerLoop.Frame();
					break;
				case "show":
					Afficher(Trouver(mots[1]), "");
					Console.WriteLine("GUI: " + string.Join(" | ", PlayerLoop.Labels));
					break;
				default:
					Console.WriteLine("commande inconnue : " + mots[0]);
					break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is NullReferenceException
			|| e is TargetException || e is InvalidCastException || e is TargetParameterCountException)
		{
			// Only the listed exception kinds are reported, so a missing word, an unknown name or
			// a bad number lets the next command run; any other exception leaves Executer.
			Console.WriteLine("commande invalide : " + ligne + " (" + e.Message + ")");
		}
	}

	public static GameObject Trouver(string nom)
	{
		// GameObject.Find is tried first and Scene.objets by name second; a miss in both throws
		// ArgumentException, which Executer reports.
		GameObject g = GameObject.Find(nom);
		if (g == null && !Scene.objets.TryGetValue(nom, out g))
			throw new ArgumentException("objet introuvable : " + nom);
		return g;
	}

	// Un clic sur un contrôle de l'interface : sélectionné, pointeur au-dessus de l'UI, une frame bouton enfoncé, l'action, une frame bouton relâché
	static void Clic(string nom, Action action)
	{
		EventSystem.current.SetSelectedGameObject(Trouver(nom));
		PlayerLoop.PointerOverUI = true;
		PlayerLoop.MouseDown(Input.mousePosition);
		PlayerLoop.Frame();
		try
		{
			action();
		}
		catch (TargetInvocationException e)
		{
			// Reflection wraps the called method's exception, so its inner one goes to
			// PlayerLoop.Erreur and the release frame still runs; other exceptions pass through
			// finally to Executer.
			PlayerLoop.Erreur(e.InnerException);
		}
		finally
		{
			PlayerLoop.MouseUp(Input.mousePosition);
			PlayerLoop.Frame();
			PlayerLoop.PointerOverUI = false;
		}
	}

	static void Appeler(GameObject controle, string composantMethode, string valeur)
	{
		// For Type.Method, the type is looked up in the game's assembly, then as UnityEngine.Type
		// in PlayerLoop's assembly; the component comes from the control, else from the first
		// object in Scene.objets that has one.
		string[] noms = composantMethode.Split('.');
		Type type = typeof(Global).Assembly.GetType(noms[0]) ?? typeof(PlayerLoop).Assembly.GetType("UnityEngine." + noms[0]);
		Component cible = controle.GetComponent(type) ?? Scene.objets.Values.Select(o => o.GetComponent(type)).FirstOrDefault(c => c != null);
		MethodInfo methode = type.GetMethod(noms[1], BindingFlags.Public | BindingFlags.Instance);
		ParameterInfo[] parametres = methode.GetParameters();
		// Only the first parameter gets a value, converted with invariant culture, e.g. 12.5 for a
		// float; no value becomes empty text, which fails for numbers, and a two-parameter method
		// throws TargetParameterCountException.
		object[] arguments = parametres.Length == 0 ? null : new[] { Convert.ChangeType(valeur ?? string.Empty, parametres[0].ParameterType, CultureInfo.InvariantCulture) };
		methode.Invoke(cible, arguments);
	}

	static void Cliquer(GameObject controle)
	{
		Toggle toggle = controle.GetComponent<Toggle>();
		if (toggle != null)
			toggle.isOn = !toggle.isOn;
		else
			controle.GetComponent<Button>().onClick.Invoke();
	}

	static void Souris(string action, Vector2 position)
	{
		// Raw mouse commands go out with the pointer off the UI, and any action other than down or
		// up is a move.
		PlayerLoop.PointerOverUI = false;
		if (action == "down")
			PlayerLoop.MouseDown(position);
		else if (action == "up")
			PlayerLoop.MouseUp(position);
		else
			PlayerLoop.MouseMove(position);
		PlayerLoop.Frame();
	}

	static void Afficher(GameObject g, string marge)
	{
		Transform t = g.transform;
		Console.WriteLine(marge + g.name + (g.activeSelf ? "" : " (inactif)") + " position " + t.position + " rotation " + t.eulerAngles + " échelle " + t.localScale);
		foreach (Component c in g.GetComponents<Component>().Where(c => !(c is Transform)))
			Console.WriteLine(marge + "  [" + c.GetType().Name + "]" + Membres(c));
		for (int k = 0; k < t.childCount; k++)
			Afficher(t.GetChild(k).gameObject, marge + "  ");
	}

	static string Membres(Component c)
	{
		BindingFlags publics = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
		var valeurs = c.GetType().GetFields(publics).Select(f => (f.Name, f.FieldType, valeur: (Func<object>)(() => f.GetValue(c))))
			.Concat(c.GetType().GetProperties(publics).Where(p => p.GetIndexParameters().Length == 0).Select(p => (p.Name, p.PropertyType, valeur: (Func<object>)(() => p.GetValue(c)))));
		string texte = "";
		foreach ((string nom, Type type, Func<object> valeur) in valeurs)
		{
			// Only primitives, enums, strings, UnityEngine structs and collections are printed;
			// other members are skipped before their getter runs, since each value is read lazily.
			if (!(type.IsPrimitive || type.IsEnum || type == typeof(string) || type.Namespace == "UnityEngine" && type.IsValueType || typeof(ICollection).IsAssignableFrom(type)))
				continue;
			object v = valeur();
			// Collections show their count, and line breaks are escaped so each component stays on
			// one line.
			texte += " " + nom + "=" + (v is ICollection liste ? liste.Count + " éléments" : Convert.ToString(v, CultureInfo.InvariantCulture)?.Replace("\n", "\\n"));
		}
		return texte;
	}
}

// Stand-in for Unity's player: the scene, the frame loop that the host drives, cloning and destroying objects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal static List<GameObject> racines = new List<GameObject>();
		internal static List<Object> aDetruire = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static Dictionary<string, Object> ressources = new Dictionary<string, Object>();
		internal static List<string> labelsEnCours = new List<string>();
		static readonly Dictionary<(Type, string), MethodInfo> methodes = new Dictionary<(Type, string), MethodInfo>();
		static Action constructeur;
		static GameObject cibleSouris;
		internal static bool chargement;
		internal static int frameCount;

		public static bool QuitRequested { get; internal set; }
		public static bool PointerOverUI { get; set; }
		public static List<string> Labels { get; private set; } = new List<string>();
		public static List<string> Errors { get; } = new List<string>();

		public static void LoadScene(Action builder)
		{
			constructeur = builder;
			QuitRequested = chargement = false;
			foreach (GameObject g in racines.ToArray())
				Detruire(g);
			racines.Clear();
			coroutines.Clear();
			aDetruire.Clear();
			EventSystem.current = new EventSystem();
			builder();
		}

		public static void RegisterResource(string path, Object asset)
		{
			ressources[path] = asset;
			if (asset is GameObject g)
				racines.Remove(g);
		}

		public static void MouseDown(Vector2 p) { Input.mousePosition = p; Input.bouton = Input.appui = true; }
		public static void MouseMove(Vector2 p) => Input.mousePosition = p;
		public static void MouseUp(Vector2 p) { Input.mousePosition = p; Input.bouton = false; Input.relache = true; }
		public static void KeyDown(KeyCode key) => Input.touches.Add(key);
		public static void KeyUp(KeyCode key) => Input.touches.Remove(key);

		public static void Frame()
		{
			frameCount++;
			Time.time += Time.deltaTime;
			EnvoyerSouris();
			// Start is the first message a script receives here. No Awake or OnEnable is ever
			// sent, unlike Unity, which sends both before Start.
			foreach (MonoBehaviour mb in Scripts())
				if (!mb.demarre && Vivant(mb))
				{
					mb.demarre = true;
					Appeler(mb, "Start");
				}
			Phase("Update");
			Coroutines(false);
			Phase("LateUpdate");
			labelsEnCours = new List<string>();
			Phase("OnGUI");
			Labels = labelsEnCours;
			Coroutines(true);
			foreach (Object o in aDetruire.ToArray())
				Detruire(o);
			aDetruire.Clear();
			Input.appui = Input.relache = false;
			if (chargement)
				LoadScene(constructeur);
		}

		static void Phase(string nom)
		{
			foreach (MonoBehaviour mb in Scripts())
				if (mb.demarre && Vivant(mb))
					Appeler(mb, nom);
		}

		static bool Vivant(MonoBehaviour mb) => !mb.detruit && mb.enabled && mb.gameObject.activeInHierarchy;

		internal static List<T> Actifs<T>()
		{
			List<T> liste = new List<T>();
			foreach (GameObject g in racines.ToArray())
				GameObject.Collecter(g, false, liste);
			return liste;
		}

		static List<MonoBehaviour> Scripts() => Actifs<MonoBehaviour>();

		static void EnvoyerSouris()
		{
			if (Input.appui)
			{
				if (!PointerOverUI)
					EventSystem.current.currentSelectedGameObject = null;
				Camera cam = Camera.main;
				RaycastHit[] hits = cam == null ? new RaycastHit[0] : Physics.RaycastAll(cam.ScreenPointToRay(Input.mousePosition));
				cibleSouris = hits.OrderBy(h => h.distance).Select(h => h.collider.gameObject).FirstOrDefault();
				Envoyer("OnMouseDown");
			}
			else if (Input.bouton)
				Envoyer("OnMouseDrag");
			else if (Input.relache)
			{
				Envoyer("OnMouseUp");
				cibleSouris = null;
			}
		}

		static void Envoyer(string nom)
		{
			if (cibleSouris)
				foreach (MonoBehaviour mb in cibleSouris.GetComponents<MonoBehaviour>())
					Appeler(mb, nom);
		}

		static void Appeler(MonoBehaviour mb, string nom)
		{
			if (!methodes.TryGetValue((mb.GetType(), nom), out MethodInfo m))
				methodes[(mb.GetType(), nom)] = m = mb.GetType().GetMethod(nom, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			if (m == null)
				return;
			try
			{
				m.Invoke(mb, null);
			}
			catch (TargetInvocationException e)
			{
				Erreur(e.InnerException);
			}
		}

		public static void Erreur(Exception e)
		{
			Errors.Add(e.ToString());
			Console.Error.WriteLine(e);
		}

		internal static void Avancer(Coroutine co)
		{
			while (co.pile.Count > 0)
			{
				bool suite;
				try
				{
					suite = co.pile.Peek().MoveNext();
				}
				catch (Exception e)
				{
					Erreur(e);
					break;
				}
				if (!suite)
				{
					co.pile.Pop();
					continue;
				}
				object valeur = co.pile.Peek().Current;
				if (valeur is System.Collections.IEnumerator imbrique)
				{
					co.pile.Push(imbrique);
					continue;
				}
				co.attente = valeur;
				co.frame = frameCount;
				if (valeur is WaitForSeconds w)
					co.reprise = Time.time + w.secondes;
				return;
			}
			co.fini = true;
		}

		static void Coroutines(bool finDeFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.fini)
					continue;
				if (co.proprietaire.detruit || !co.proprietaire.gameObject.activeInHierarchy)
				{
					co.fini = true;
					continue;
				}
				bool pret = finDeFrame ? co.attente is WaitForEndOfFrame : co.attente switch
				{
					WaitForEndOfFrame => false,
					WaitForSeconds => Time.time >= co.reprise,
					WWW www => co.frame < frameCount && www.Attendre(),
					Coroutine autre => autre.fini,
					_ => co.frame < frameCount
				};
				if (pret)
					Avancer(co);
			}
			coroutines.RemoveAll(c => c.fini);
		}

		internal static void Detruire(Object o)
		{
			if (o is GameObject g)
			{
				if (g.transform.parent != null)
					g.transform.parent.enfants.Remove(g.transform);
				racines.Remove(g);
				foreach (Component c in g.GetComponentsInChildren<Component>(true))
					c.detruit = c.gameObject.detruit = true;
			}
			else if (o is Component c)
				c.gameObject.composants.Remove(c);
			// Destruction only sets flags and unlinks the object, and no OnDisable or OnDestroy
			// message is sent, unlike Unity.
			o.detruit = true;
		}

		internal static GameObject Cloner(GameObject original)
		{
			Dictionary<object, object> table = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = ClonerArbre(original, null, table);
			foreach (KeyValuePair<object, object> paire in table)
				if (paire.Key is Component source && !(source is Transform))
					CopierChamps(source, paire.Value, table);
			clone.name = original.name + "(Clone)";
			return clone;
		}

		static GameObject ClonerArbre(GameObject o, Transform parent, Dictionary<object, object> table)
		{
			GameObject g = new GameObject(o.name) { actif = o.actif, tag = o.tag };
			table[o] = g;
			table[o.transform] = g.transform;
			if (parent != null)
				g.transform.SetParent(parent, false);
			g.transform.localPosition = o.transform.localPosition;
			g.transform.localRotation = o.transform.localRotation;
			g.transform.localScale = o.transform.localScale;
			foreach (Component c in o.composants.Where(c => !(c is Transform)))
			{
				Component copie = (Component)Activator.CreateInstance(c.GetType(), true);
				copie.Attacher(g);
				table[c] = copie;
			}
			foreach (Transform enfant in o.transform.enfants)
				ClonerArbre(enfant.gameObject, g.transform, table);
			return g;
		}

		static void CopierChamps(object source, object copie, Dictionary<object, object> table)
		{
			for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute)))
						continue;
					// Every field without [NonSerialized] is copied, private ones included, and
					// reference values such as lists are shared with the source unless they point
					// inside the cloned tree. Unity copies only serialized fields (public or
					// [SerializeField]) and gives the clone its own copies of serialized lists and
					// arrays.
					object valeur = f.GetValue(source);
					if (valeur is UnityEventBase evenement)
						valeur = Activator.CreateInstance(evenement.GetType());
					else if (valeur != null && table.TryGetValue(valeur, out object interne))
						valeur = interne;
					f.SetValue(copie, valeur);
				}
		}
	}
}

// Stand-in for UnityEngine's object model: Object, GameObject, Component, Transform, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string nom = string.Empty;
		internal bool detruit;

		public virtual string name { get => nom; set => nom = value; }

		static bool Nul(Object o) => ReferenceEquals(o, null) || o.detruit;
		public static bool operator ==(Object a, Object b) => Nul(a) || Nul(b) ? Nul(a) && Nul(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Nul(o);

		public static void Destroy(Object o) => PlayerLoop.aDetruire.Add(o);
		public static void DestroyImmediate(Object o) => PlayerLoop.Detruire(o);
		/// <summary>
		/// Only a GameObject can be passed here, because a Component throws InvalidCastException at
		/// the cast. Unity instead clones the component's GameObject and returns the matching
		/// component.
		/// </summary>
		public static Object Instantiate(Object original) => PlayerLoop.Cloner((GameObject)original);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = PlayerLoop.Cloner((GameObject)original);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> composants = new List<Component>();
		internal bool actif = true;
		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
		/// not defined in the project.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.Attacher(this);
			PlayerLoop.racines.Add(this);
		}

		public bool activeSelf => actif;
		public bool activeInHierarchy => actif && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Only the flag changes, and no OnEnable or OnDisable message is sent, unlike Unity.
		/// Children become inactive only through the activeInHierarchy check.
		/// </summary>
		public void SetActive(bool value) => actif = value;

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.Attacher(this);
			return c;
		}

		public T GetComponent<T>() => composants.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => composants.FirstOrDefault(type.IsInstanceOfType);
		public T[] GetComponents<T>() => composants.OfType<T>().ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> liste = new List<T>();
			Collecter(this, includeInactive, liste);
			return liste.ToArray();
		}

		internal static void Collecter<T>(GameObject g, bool inactifs, List<T> liste)
		{
			if (!inactifs && !g.activeInHierarchy)
				return;
			liste.AddRange(g.composants.OfType<T>());
			foreach (Transform enfant in g.transform.enfants.ToArray())
				Collecter(enfant.gameObject, inactifs, liste);
		}

		/// <summary>
		/// The name is compared as a whole string, so a name containing '/' is not read as a
		/// hierarchy path, as Unity would read it.
		/// </summary>
		public static GameObject Find(string name) => PlayerLoop.Actifs<Transform>().Select(t => t.gameObject).FirstOrDefault(o => o.name == name);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; private set; }
		public virtual Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		internal void Attacher(GameObject g)
		{
			gameObject = g;
			g.composants.Add(this);
		}

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
	}

	public enum Space { World, Self }

	public class Transform : Component
	{
		Vector3 posLocale;
		Quaternion rotLocale = Quaternion.identity;
		Vector3 echelle = Vector3.one;
		Transform par;
		internal List<Transform> enfants = new List<Transform>();

		public override Transform transform => this;
		public Transform parent { get => par; set => SetParent(value); }
		public int childCount => enfants.Count;
		public Transform GetChild(int index) => enfants[index];
		public void SetParent(Transform p) => SetParent(p, true);

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position, sc = lossyScale;
			Quaternion rot = rotation;
			if (par != null)
				par.enfants.Remove(this);
			else
				PlayerLoop.racines.Remove(gameObject);
			par = p;
			if (p != null)
				p.enfants.Add(this);
			else
				PlayerLoop.racines.Add(gameObject);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				localScale = p == null ? sc : new Vector3(sc.x / p.lossyScale.x, sc.y / p.lossyScale.y, sc.z / p.lossyScale.z);
			}
		}

		public Vector3 localPosition { get => posLocale; set => posLocale = value; }
		public Quaternion localRotation { get => rotLocale; set => rotLocale = value; }
		public Vector3 localScale { get => echelle; set => echelle = value; }
		public Vector3 localEulerAngles { get => rotLocale.eulerAngles; set => rotLocale = Quaternion.Euler(value); }
		public Vector3 lossyScale => par == null ? echelle : Vector3.Scale(par.lossyScale, echelle);
		public Vector3 position { get => par == null ? posLocale : par.TransformPoint(posLocale); set => posLocale = par == null ? value : par.InverseTransformPoint(value); }
		public Quaternion rotation { get => par == null ? rotLocale : par.rotation * rotLocale; set => rotLocale = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
		}

		public void Rotate(float x, float y, float z, Space relativeTo)
		{
			rotation = relativeTo == Space.World ? Quaternion.Euler(x, y, z) * rotation : rotation * Quaternion.Euler(x, y, z);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour proprietaire;
		internal Stack<IEnumerator> pile = new Stack<IEnumerator>();
		internal object attente;
		internal int frame;
		internal float reprise;
		internal bool fini;
	}

	public class WaitForSeconds
	{
		internal float secondes;
		public WaitForSeconds(float seconds) { secondes = seconds; }
	}

	public class WaitForEndOfFrame { }

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool demarre;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine { proprietaire = this };
			co.pile.Push(routine);
			PlayerLoop.Avancer(co);
			if (!co.fini)
				PlayerLoop.coroutines.Add(co);
			return co;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}

		public static void print(object message) => Debug.Log(message);
	}
}

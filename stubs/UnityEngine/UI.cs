// Stand-in for Unity's UI: UnityEvent, the UnityEngine.UI controls and the EventSystem. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public abstract class UnityEventBase { }

	public class UnityEvent : UnityEventBase
	{
		readonly List<Action> ecouteurs = new List<Action>();
		public void AddListener(Action call) => ecouteurs.Add(call);
		public void RemoveAllListeners() => ecouteurs.Clear();
		public void Invoke() { foreach (Action a in ecouteurs.ToArray()) a(); }
	}

	public class UnityEvent<T> : UnityEventBase
	{
		readonly List<Action<T>> ecouteurs = new List<Action<T>>();
		public void AddListener(Action<T> call) => ecouteurs.Add(call);
		public void RemoveAllListeners() => ecouteurs.Clear();
		public void Invoke(T value) { foreach (Action<T> a in ecouteurs.ToArray()) a(value); }
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem
	{
		public static EventSystem current { get; internal set; } = new EventSystem();
		public GameObject currentSelectedGameObject { get; internal set; }
		public bool IsPointerOverGameObject() => PlayerLoop.PointerOverUI;
		public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = new Color(1f, 1f, 1f);

		/// <summary>
		/// The alpha is set at once and the duration is ignored, unlike Unity, which fades over the
		/// given duration.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			CanvasRenderer rendu = GetComponent<CanvasRenderer>();
			if (rendu != null)
				rendu.SetAlpha(alpha);
		}
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
		public void Select() => EventSystem.current.SetSelectedGameObject(gameObject);
	}

	public class Button : Selectable
	{
		public UnityEvent onClick = new UnityEvent();
	}

	public class ToggleGroup : MonoBehaviour { }

	public class Toggle : Selectable
	{
		bool etat;
		public ToggleGroup group;
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

		public bool isOn
		{
			get => etat;
			set
			{
				if (etat == value)
					return;
				if (value && group != null)
					foreach (Toggle autre in PlayerLoop.Actifs<Toggle>().Where(t => t != this && t.group == group))
						autre.isOn = false;
				etat = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class InputField : Selectable
	{
		string texte = string.Empty;

		public string text
		{
			get => texte;
			set
			{
				texte = value;
				Text affichage = GetComponentInChildren<Text>(true);
				if (affichage != null)
					affichage.text = value;
			}
		}
	}

	public class Slider : Selectable
	{
		public float value;
	}

	public class Scrollbar : Selectable
	{
		public float size;
	}

	public class GridLayoutGroup : MonoBehaviour { }
}

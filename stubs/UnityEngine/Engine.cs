// Stand-in for UnityEngine's services: Input, Time, Screen, Application, Debug, Resources, Camera, physics, renderers,
// textures, animation, GUI and canvases. The renderer itself is not rebuilt: a render only clears to the background colour.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageWriteSharp;

namespace UnityEngine
{
	public enum KeyCode { LeftShift, RightShift }

	public static class Input
	{
		internal static bool bouton, appui, relache;
		internal static HashSet<KeyCode> touches = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// Only button 0 is tracked, so other buttons always report false, whereas Unity also
		/// reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && appui;
		public static bool GetMouseButtonUp(int button) => button == 0 && relache;
		public static bool GetMouseButton(int button) => button == 0 && bouton;
		public static bool GetKey(KeyCode key) => touches.Contains(key);
	}

	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// Fixed at 1/60 s per frame, whereas Unity reports the measured frame time.
		/// </summary>
		public static float deltaTime => 1f / 60f;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 960;
		public static int height { get; private set; } = 600;
		public static bool fullScreen { get; private set; }
		/// <summary>
		/// Always 1920 by 1080 here; Unity reports the display's actual resolution.
		/// </summary>
		public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };

		public static void SetResolution(int w, int h, bool full)
		{
			width = w;
			height = h;
			fullScreen = full;
		}
	}

	public enum RuntimePlatform { WindowsEditor, WindowsPlayer, LinuxPlayer }

	public static class Application
	{
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static void Quit() => PlayerLoop.QuitRequested = true;
		/// <summary>
		/// The index is ignored and only a reload flag is set; Unity loads the scene with that
		/// index.
		/// </summary>
		public static void LoadLevel(int index) => PlayerLoop.chargement = true;
		public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Resources
	{
		public static Object Load(string path) => PlayerLoop.ressources.TryGetValue(path, out Object o) ? o : null;
		public static T Load<T>(string path) where T : Object => Load(path) as T;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public Color backgroundColor;
		public RenderTexture targetTexture;

		public static Camera main => PlayerLoop.Actifs<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");

		int Largeur => targetTexture != null ? targetTexture.width : Screen.width;
		int Hauteur => targetTexture != null ? targetTexture.height : Screen.height;
		float Focale => Hauteur / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(Largeur / 2f + c.x * Focale / c.z, Hauteur / 2f + c.y * Focale / c.z, c.z);
		}

		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 d = new Vector3((s.x - Largeur / 2f) / Focale, (s.y - Hauteur / 2f) / Focale, 1f);
			return new Ray(transform.position, transform.rotation * d);
		}

		public void Render()
		{
			if (targetTexture != null)
				targetTexture.Remplir(backgroundColor);
		}
	}

	public class Collider : Behaviour { }

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal bool Intersecter(Ray ray, out float distance)
		{
			Vector3 s = transform.lossyScale, o = transform.InverseTransformPoint(ray.origin), d = Quaternion.Inverse(transform.rotation) * ray.direction;
			float[] org = { o.x, o.y, o.z }, dir = { d.x / s.x, d.y / s.y, d.z / s.z };
			float[] min = { center.x - size.x / 2f, center.y - size.y / 2f, center.z - size.z / 2f };
			float[] max = { center.x + size.x / 2f, center.y + size.y / 2f, center.z + size.z / 2f };
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			distance = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dir[i]) < 1e-9f)
				{
					if (org[i] < min[i] || org[i] > max[i])
						return false;
					continue;
				}
				float t1 = (min[i] - org[i]) / dir[i], t2 = (max[i] - org[i]) / dir[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			distance = Math.Max(tmin, 0f);
			return tmax >= tmin && tmax >= 0f;
		}
	}

	public static class Physics
	{
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) => RaycastAll(new Ray(origin, direction), maxDistance);

		internal static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			// Only box colliders are tested, whereas Unity's RaycastAll hits every kind of
			// collider.
			foreach (BoxCollider b in PlayerLoop.Actifs<BoxCollider>())
				if (b.enabled && b.Intersecter(ray, out float t) && t <= maxDistance)
					hits.Add(new RaycastHit { collider = b, distance = t, point = ray.GetPoint(t) });
			return hits.ToArray();
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> couleurs = new Dictionary<string, Color>();
		readonly Dictionary<string, Matrix4x4> matrices = new Dictionary<string, Matrix4x4>();
		public Vector2 mainTextureScale = new Vector2(1f, 1f);

		public Material() { }

		public Material(Material source)
		{
			couleurs = new Dictionary<string, Color>(source.couleurs);
			matrices = new Dictionary<string, Matrix4x4>(source.matrices);
			mainTextureScale = source.mainTextureScale;
		}

		public void SetColor(string name, Color value) => couleurs[name] = value;
		public Color GetColor(string name) => couleurs.TryGetValue(name, out Color c) ? c : default;
		public void SetMatrix(string name, Matrix4x4 value) => matrices[name] = value;
		public Matrix4x4 GetMatrix(string name) => matrices.TryGetValue(name, out Matrix4x4 m) ? m : default;
	}

	public class Renderer : Behaviour
	{
		Material partage = new Material();
		[NonSerialized] Material propre;
		public Bounds localBounds = new Bounds(Vector3.zero, Vector3.one);

		public Material material { get => propre ??= new Material(partage); set => propre = value; }

		public Bounds bounds
		{
			get
			{
				Vector3[] coins = new Vector3[8];
				for (int i = 0; i < 8; i++)
					coins[i] = transform.TransformPoint(localBounds.center + Vector3.Scale(localBounds.size / 2f, new Vector3(i % 2 * 2 - 1, i / 2 % 2 * 2 - 1, i / 4 * 2 - 1)));
				Vector3 min = new Vector3(coins.Min(c => c.x), coins.Min(c => c.y), coins.Min(c => c.z));
				Vector3 max = new Vector3(coins.Max(c => c.x), coins.Max(c => c.y), coins.Max(c => c.z));
				return new Bounds((min + max) / 2f, max - min);
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public enum TextureFormat { RGB24 }

	public class Texture : Object
	{
		internal byte[] pixels;
		public int width { get; protected set; }
		public int height { get; protected set; }

		internal void Dimensionner(int w, int h)
		{
			width = w;
			height = h;
			pixels = new byte[w * h * 4];
		}
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) => Dimensionner(width, height);
		/// <summary>
		/// format and mipChain are ignored: pixels are always stored as four bytes each, whereas
		/// Unity's RGB24 keeps three.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

		public void ReadPixels(Rect source, int destX, int destY)
		{
			Texture src = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
				Array.Copy(src.pixels, (((int)source.y + y) * src.width + (int)source.x) * 4, pixels, ((destY + y) * width + destX) * 4, (int)source.width * 4);
		}

		public byte[] EncodeToPNG()
		{
			using MemoryStream flux = new MemoryStream();
			new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlueAlpha, flux);
			return flux.ToArray();
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }

		public RenderTexture(int width, int height, int depth) => Dimensionner(width, height);

		internal void Remplir(Color c)
		{
			Color32 c32 = c;
			for (int i = 0; i < pixels.Length; i += 4)
			{
				pixels[i] = c32.r;
				pixels[i + 1] = c32.g;
				pixels[i + 2] = c32.b;
				pixels[i + 3] = c32.a;
			}
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		/// <summary>
		/// pivot and pixelsPerUnit are ignored; Unity stores both on the sprite.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture, rect = rect };
	}

	public class Animation : Behaviour
	{
		public string playedClip { get; private set; }
		// L'échelle où la scène finit chaque clip (les clips sont de l'art : elle est posée d'un coup)
		public Dictionary<string, Vector3> echellesFinales = new Dictionary<string, Vector3>();

		public bool Play(string animation)
		{
			playedClip = animation;
			if (echellesFinales.TryGetValue(animation, out Vector3 echelle))
				transform.localScale = echelle;
			return true;
		}
	}

	public enum TextAnchor { UpperLeft }

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		/// <summary>
		/// Nothing is drawn: position and style are ignored and only the text is recorded, whereas
		/// Unity draws the label.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) => PlayerLoop.labelsEnCours.Add(text);
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}

	public class CanvasRenderer : Component
	{
		float transparence = 1f;
		public void SetAlpha(float alpha) => transparence = alpha;
		public float GetAlpha() => transparence;
	}
}

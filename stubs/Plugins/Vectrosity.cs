// Stand-in for the Vectrosity asset-store plug-in: lines keep their points and settings; no renderer draws them.
using UnityEngine;

namespace Vectrosity
{
	public enum LineType { Continuous, Discrete }

	public enum Joins { Fill, None }

	public class VectorLine
	{
		public static Camera canvasCamera;
		public string name;
		public Vector2[] points2;
		public Vector3[] points3;
		public Material material;
		public float lineWidth;
		public Color color;
		public bool active = true;
		public float textureOffset;
		public float textureScale = 1f;
		public int drawCount;
		public RectTransform rectTransform { get; } = new RectTransform();

		public VectorLine(string name, Vector2[] points, Material material, float width) : this(name, material, width) { points2 = points; }
		public VectorLine(string name, Vector3[] points, Material material, float width) : this(name, material, width) { points3 = points; }
		/// <summary>
		/// lineType and joins are ignored here; in Vectrosity they choose continuous or discrete
		/// segments and whether joins are filled.
		/// </summary>
		public VectorLine(string name, Vector2[] points, Material material, float width, LineType lineType, Joins joins) : this(name, points, material, width) { }

		VectorLine(string name, Material material, float width)
		{
			this.name = name;
			this.material = material;
			lineWidth = width;
		}

		public void Resize(int newCount)
		{
			if (points3 != null)
				System.Array.Resize(ref points3, newCount);
			else
				System.Array.Resize(ref points2, newCount);
		}

		public void MakeRect(Vector3 a, Vector3 b)
		{
			Vector2[] coins = { new Vector2(a.x, a.y), new Vector2(b.x, a.y), new Vector2(b.x, b.y), new Vector2(a.x, b.y), new Vector2(a.x, a.y) };
			coins.CopyTo(points2, 0);
		}

		public void SetWidth(float width) => lineWidth = width;
		/// <summary>
		/// This only counts calls; Vectrosity draws the line.
		/// </summary>
		public void Draw() => drawCount++;
		public void Draw3D() => drawCount++;
		public static void Destroy(ref VectorLine line) => line = null;
		public static void SetCanvasCamera(Camera camera) => canvasCamera = camera;
	}
}

// Stand-in for Vectrosity (Starscene's line-drawing plug-in for Unity): keeps the line's points, draws nothing.
using UnityEngine;

namespace Vectrosity
{
	public enum LineType { Continuous, Discrete }

	public class VectorLine
	{
		public string name;
		public Vector2[] points2;
		public Material material;
		public float lineWidth;
		public LineType lineType;

		public VectorLine(string name, Vector2[] points, Material material, float width, LineType lineType)
		{
			this.name = name; points2 = points; this.material = material; lineWidth = width; this.lineType = lineType;
		}

		public static void Destroy(ref VectorLine line) { line = null; }
		public void Resize(int newSize) { System.Array.Resize(ref points2, newSize); }
		public void Resize(Vector2[] newPoints) { points2 = newPoints; }
		public void Draw() { }
		// fills the first segments+1 points of the line with a Catmull-Rom curve through the given points
		public void MakeSpline(Vector2[] splinePoints, int segments)
		{
			int n = splinePoints.Length;
			for (int i = 0; i <= segments && i < points2.Length; i++)
			{
				float t = segments > 0 ? (float)i / segments * (n - 1) : 0;
				int k = Mathf.Min((int)t, n - 2);
				float u = t - k;
				Vector2 p0 = splinePoints[Mathf.Max(k - 1, 0)], p1 = splinePoints[k], p2 = splinePoints[k + 1], p3 = splinePoints[Mathf.Min(k + 2, n - 1)];
				points2[i] = 0.5f * ((2 * p1) + (-p0 + p2) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (u * u) + (-p0 + 3 * p1 - 3 * p2 + p3) * (u * u * u));
			}
		}
	}
}

/*
 * The graph's drawing: one per scene, found or made on first use. It holds the graph's lines,
 * gives them all one scale (from the least and greatest x and y of all their points, so that the
 * lines fill 0..1 on both axes) and builds its mesh from their segments: each segment a quad of
 * the line's width in the line's colour. Lines change their points without telling the plot, so
 * it rebuilds the mesh every frame.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class Plot : MonoBehaviour
{
	private static Plot instance;

	public List<GraphicLine> Lines = new List<GraphicLine>();

	private Mesh mesh;

	public static Plot Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<Plot>();
				if (instance == null)
				{
					instance = new GameObject("Plot").AddComponent<Plot>();
				}
			}
			return instance;
		}
	}

	void LateUpdate()
	{
		InvalidateLines();
	}

	public void InvalidateLines()
	{
		float minX = float.MaxValue, maxX = float.MinValue, minY = float.MaxValue, maxY = float.MinValue;
		foreach (GraphicLine line in Lines)
		{
			foreach (Vector2 point in line.Coordinates)
			{
				minX = Mathf.Min(minX, point.x);
				maxX = Mathf.Max(maxX, point.x);
				minY = Mathf.Min(minY, point.y);
				maxY = Mathf.Max(maxY, point.y);
			}
		}

		List<Vector3> vertices = new List<Vector3>();
		List<Color> colors = new List<Color>();
		List<int> triangles = new List<int>();
		foreach (GraphicLine line in Lines)
		{
			line.MinX = minX;
			line.MaxX = maxX;
			line.MinY = minY;
			line.MaxY = maxY;
			line.Invalidate();
			int first = vertices.Count;
			vertices.AddRange(line);
			for (int i = first; i < vertices.Count; i++)
			{
				colors.Add(line.CurrentColor);
			}
			// Each segment is four vertices: two at its start, two at its end.
			for (int i = first; i + 3 < vertices.Count; i += 4)
			{
				triangles.AddRange(new int[] { i, i + 1, i + 2, i + 2, i + 1, i + 3 });
			}
		}

		if (mesh == null)
		{
			mesh = new Mesh();
			GetComponent<MeshFilter>().mesh = mesh;
		}
		mesh.Clear();
		mesh.vertices = vertices.ToArray();
		mesh.colors = colors.ToArray();
		mesh.triangles = triangles.ToArray();
	}

	// Adds the four vertices of the segment from start to end, width wide across it.
	public static void AddLineWithScale(List<Vector3> vertices, Vector2 start, Vector2 end, float width)
	{
		Vector2 direction = (end - start).normalized;
		Vector3 side = new Vector3(-direction.y, direction.x, 0f) * (width / 2f);
		vertices.Add((Vector3)start - side);
		vertices.Add((Vector3)start + side);
		vertices.Add((Vector3)end - side);
		vertices.Add((Vector3)end + side);
	}

	// The plot forgets its lines and draws nothing; called when the objects that own them go.
	public static void Delete()
	{
		if (instance == null)
		{
			return;
		}
		instance.Lines.Clear();
		instance.InvalidateLines();
	}
}

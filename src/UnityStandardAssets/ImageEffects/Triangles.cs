/*
 * Builds and caches meshes with one triangle per cell of a totalWidth × totalHeight grid, split
 * into meshes of at most 21666 triangles (64998 vertices). The three corners of each triangle
 * share one position, which is the cell's spot mapped to [-1, 1). uv tells the corners apart and
 * uv2 carries the cell's 0–1 coordinate. The cache is reused while the triangle count matches and
 * every mesh is still present; otherwise Cleanup destroys it and it is rebuilt.
 */
using System;
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	class Triangles
	{
		private static Mesh[] meshes = null;
		private static int currentTris = 0;

		private static Mesh[] GetMeshes (int totalWidth, int totalHeight)
		{
			// The cache is matched on the product width × height only.
			if (Triangles.HasMeshes () && Triangles.currentTris == totalWidth * totalHeight)
				return Triangles.meshes;
		
			int maxTrisPerDraw = 21666;
	
			int triCount = totalWidth * totalHeight;
		
			currentTris = triCount;
		
			// For example 200 × 150 = 30000 triangles gives 2 meshes: 21666, then 8334 through the
			// clamp below.
			int meshCount = Mathf.CeilToInt (1.0f * triCount / (1.0f * maxTrisPerDraw));
			Triangles.Cleanup ();
			Triangles.meshes = new Mesh[meshCount];
					
			int tris = 0;
			int index = 0;
			for (tris = 0; tris < triCount; tris += maxTrisPerDraw) {
				int meshSize = Mathf.FloorToInt (Mathf.Clamp (triCount - tris, 0, maxTrisPerDraw));
				Triangles.meshes [index] = Triangles.GetMesh (meshSize, tris, totalWidth, totalHeight);
				index++;
			}
		
			return Triangles.meshes;

		}

		private static bool HasMeshes ()
		{
			// Unity's null test also counts destroyed meshes as null, so a destroyed entry forces
			// a rebuild.
			if (Triangles.meshes == null) {
				return false;
			}
		
			for (int i = 0; i < Triangles.meshes.Length; i++) {
				if (null == Triangles.meshes [i]) {
					return false;
				}
			}
		
			return true;
		}

		private static void Cleanup ()
		{
			if (Triangles.meshes != null) {	
				for (int i = 0; i < Triangles.meshes.Length; i++) {
					if (null != Triangles.meshes [i]) {
						// Destroys at once rather than at frame end, so old meshes are gone before
						// new ones are made.
						UnityEngine.Object.DestroyImmediate (Triangles.meshes [i]);
						Triangles.meshes [i] = null;
					}
				}
				Triangles.meshes = null;
			}
		}

		private static Mesh GetMesh (int triCount, int triOffset, int totalWidth, int totalHeight)
		{
			Mesh mesh = new Mesh ();
			// DontSave meshes are not saved or unloaded automatically, so Cleanup must destroy
			// them.
			mesh.hideFlags = HideFlags.DontSave;
		
			var verts = new Vector3[triCount * 3];
			var uvs = new Vector2[triCount * 3];
			var uvs2 = new Vector2[triCount * 3];
			var tris = new int[triCount * 3];
		
			for (int i = 0; i < triCount; i++) {
				int i0 = i * 3 + 0;
				int i1 = i * 3 + 1;
				int i2 = i * 3 + 2;
			
				int v = triOffset + i;
			
				// v is the cell index; with width 4 and height 2, v = 6 gives x = 0.5 and y = 0.5,
				// so the position is (0, 0, 1).
				float x = Mathf.Floor (v % totalWidth) / totalWidth;
				float y = Mathf.Floor (v / totalWidth) / totalHeight;
			
				Vector3 position = new Vector3 (x * 2 - 1, y * 2 - 1, 1.0f);
			
				verts [i0] = position;
				verts [i1] = position;
				verts [i2] = position;
							
				uvs [i0] = new Vector2 (0, 0);
				uvs [i1] = new Vector2 (1, 0);
				uvs [i2] = new Vector2 (0, 1);
							
				uvs2 [i0] = new Vector2 (x, y);
				uvs2 [i1] = new Vector2 (x, y);
				uvs2 [i2] = new Vector2 (x, y);
			
				// Each triangle uses its own three vertices, so no vertex is shared.
				tris [i0] = i0;
				tris [i1] = i1;
				tris [i2] = i2;
			}
		
			mesh.vertices = verts;
			mesh.triangles = tris;
			mesh.uv = uvs;
			mesh.uv2 = uvs2;
		
			return mesh;
		}
	}
}

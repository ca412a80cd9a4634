/*
 * Builds a flat grid mesh in the XY plane. It lays out (subdivisionsX+1)*(subdivisionsY+1)
 * vertices row by row, each with a UV in 0..1, and positions each vertex at (uv - pivot) scaled by
 * size. A pivot of (0.5,0.5) therefore centres the grid on the origin. Each cell gets two
 * triangles, and the normals are recalculated at the end.
 */
using System;
using UnityEngine;
using Object = System.Object;

namespace com.telrania.zonk.king.util {
	public static class MeshUtil {
		public static Mesh GenerateGrid(int subdivisionsX, int subdivisionsY, Vector2 size, Vector2 pivot) {
			var vertices = new Vector3[(subdivisionsX + 1) * (subdivisionsY + 1)];
			var uvs = new Vector2[vertices.Length];

			var t = 0;
			for(var j = 0; j <= subdivisionsY; j++) {
				for(var i = 0; i <= subdivisionsX; i++, t++) {
					// Subdivisions must be at least 1; with 0, these float divisions give
					// non-finite UVs.
					uvs[t] = new Vector2((float) i / subdivisionsX, (float) j / subdivisionsY);

					// The Vector2 converts implicitly to a Vector3 with z=0.
					vertices[t] = (Vector2.Scale((uvs[t] - pivot), size));
				}
			}


			var triangles = new int[subdivisionsX * subdivisionsY * 6];

			var indices = 0;
			// The extra vi++ per row skips each row's last vertex, since a row has subdivisionsX+1
			// vertices but only subdivisionsX cells.
			for (int j = 0, vi = 0; j < subdivisionsY; j++, vi++) {
				for(int i = 0; i < subdivisionsX; i++, vi++) {
					// Each cell becomes (vi, vi+X+1, vi+1) and (vi+1, vi+X+1, vi+X+2), where X is
					// subdivisionsX; for a 1x1 grid, that gives (0,2,1) and (1,2,3).
					triangles[indices] = vi;
					triangles[indices + 3] = triangles[indices + 2] = vi + 1;
					triangles[indices + 4] = triangles[indices + 1] = vi + subdivisionsX + 1;
					triangles[indices + 5] = vi + subdivisionsX + 2;

					indices += 6;
				}
			}

			var mesh = new Mesh {
				vertices = vertices,
				triangles = triangles,
				uv = uvs
			};

			mesh.RecalculateNormals();

			return mesh;
		}
	}
}

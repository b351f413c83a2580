/*
 * Builds a sphere mesh by starting from a regular icosahedron scaled to the given radius and then
 * subdividing it. BuildIcosphere runs Refine once per iteration. Each pass splits every triangle
 * into four and pushes the new edge midpoints out onto the sphere. Refine reads the radius back
 * from the first vertex, so it depends on every vertex already lying at that distance from the
 * origin.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CapturePanorama
{
	public static class Icosphere
	{
		public static Mesh BuildIcosphere (float radius, int iterations)
		{
			Mesh mesh = BuildIcosahedron(radius);

			// Each pass multiplies the triangle count by four: zero iterations keep 20 faces, one
			// gives 80 and two give 320.
			for ( int iter = 0 ; iter < iterations ; ++iter ) {
				Refine(mesh);
			}

			return mesh;
		}

		public static Mesh BuildIcosahedron (float radius)
		{
			var mesh = new Mesh();
			var verts = new Vector3[12];

			// X is the golden ratio (about 1.618). The cyclic permutations of (±1, ±X, 0) below
			// are the twelve corners of a regular icosahedron.
			var X = (float)((1 + Math.Sqrt(5)) / 2);

			verts[0] = new Vector3(-1,  X,  0);
			verts[1] = new Vector3( 1,  X,  0);
			verts[2] = new Vector3(-1, -X,  0);
			verts[3] = new Vector3( 1, -X,  0);

			verts[4] = new Vector3( 0, -1,  X);
			verts[5] = new Vector3( 0,  1,  X);
			verts[6] = new Vector3( 0, -1, -X);
			verts[7] = new Vector3( 0,  1, -X);

			verts[8] =  new Vector3( X,  0, -1);
			verts[9] =  new Vector3( X,  0,  1);
			verts[10] = new Vector3(-X,  0, -1);
			verts[11] = new Vector3(-X,  0,  1);

			// All twelve corners have the same length, sqrt(1 + X²) ≈ 1.902, so one scale factor
			// puts them all on the sphere; for radius 10, s ≈ 5.257.
			var s = radius / verts[1].magnitude;
			for ( int i = 0 ; i < verts.Length ; ++i ) {
				verts[i] *= s;
			}

			mesh.vertices = verts;
			mesh.triangles = new int[] {
				 0,  11,  5,
				 0,   5,  1,
				 0,   1,  7,
				 0,   7, 10,
				 0,  10, 11,

				 1,   5,  9,
				 5,  11,  4,
				11,  10,  2,
				10,   7,  6,
				 7,   1,  8,

				 3,   9,  4,
				 3,   4,  2,
				 3,   2,  6,
				 3,   6,  8,
				 3,   8,  9,

				 4,   9,  5,
				 2,   4, 11,
				 6,   2, 10,
				 8,   6,  7,
				 9,   8,  1,
			};

			return mesh;
		}

		// Splits each triangle into four; each edge's midpoint is made once and pushed onto the
		// sphere of the mesh's radius.
		static void Refine (Mesh m)
		{
			var verts = new List<Vector3>(m.vertices);
			var tris = m.triangles;
			var newTris = new List<int>(tris.Length * 4);
			var midpoints = new Dictionary<long, int>();
			// Any vertex gives the radius because the icosahedron and earlier passes leave every
			// vertex at the same distance from the origin.
			float radius = verts[0].magnitude;

			Func<int, int, int> midpoint = (a, b) => {
				// The smaller index goes in the high 32 bits and the larger in the low bits, so
				// edge (a,b) and edge (b,a) share one key and one midpoint vertex.
				long key = ((long)Math.Min(a, b) << 32) | (long)Math.Max(a, b);
				int index;
				if (!midpoints.TryGetValue(key, out index)) {
					index = verts.Count;
					// The chord midpoint lies inside the sphere; normalizing and scaling moves it
					// back onto the surface.
					verts.Add(((verts[a] + verts[b]) * 0.5f).normalized * radius);
					midpoints[key] = index;
				}
				return index;
			};

			for ( int i = 0 ; i < tris.Length ; i += 3 ) {
				int a = tris[i], b = tris[i + 1], c = tris[i + 2];
				int ab = midpoint(a, b), bc = midpoint(b, c), ca = midpoint(c, a);
				// Three corner triangles plus the centre triangle, each keeping the corner order
				// of the parent face.
				newTris.AddRange(new int[] { a, ab, ca,  b, bc, ab,  c, ca, bc,  ab, bc, ca });
			}

			m.vertices = verts.ToArray();
			m.triangles = newTris.ToArray();
		}
	}
}

using System;
using UnityEngine;

namespace CapturePanorama
{
	public static class Icosphere
	{
		/// <summary>
		/// Each iteration calls Refine on the same mesh; iterations of 0 returns the plain
		/// 12-vertex icosahedron.
		/// </summary>
		public static Mesh BuildIcosphere (float radius, int iterations)
		{
			Mesh mesh = BuildIcosahedron(radius);

			for ( int iter = 0 ; iter < iterations ; ++iter ) {
				Refine(mesh);
			}

			return mesh;
		}

		public static Mesh BuildIcosahedron (float radius)
		{
			var mesh = new Mesh();
			var verts = new Vector3[12];

			// Golden ratio, about 1.618; the cyclic (±1, ±X, 0) points are the corners of a
			// regular icosahedron.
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

			// All 12 points share length sqrt(1 + X*X), about 1.902, so radius 1 gives s of about
			// 0.526.
			var s = radius / verts[1].magnitude;
			for ( int i = 0 ; i < verts.Length ; ++i ) {
				verts[i] *= s;
			}

			mesh.vertices = verts;
			// Only vertices and triangles are set. For the first face, Cross(v11 - v0, v5 - v0) =
			// (-2, 2, 2) before scaling, pointing away from the centre.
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

		static void Refine (Mesh m)
		{
			throw new Exception("TODO");
		}
	}
}

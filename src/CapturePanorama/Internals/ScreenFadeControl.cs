/*
 * After this camera renders, draws a quad over the whole viewport in the fade material's colour,
 * covering the rendered image.
 */
using UnityEngine;

namespace CapturePanorama.Internals
{
	public class ScreenFadeControl : MonoBehaviour
	{
		public Material fadeMaterial = null;

		void OnPostRender ()
		{
			fadeMaterial.SetPass(0);
			GL.PushMatrix();
			// The orthographic matrix maps 0..1 to the viewport, so the corners (0,0) to (1,1)
			// span the full screen.
			GL.LoadOrtho();
			GL.Color(fadeMaterial.color);
			GL.Begin(GL.QUADS);
			GL.Vertex3(0, 0, -12);
			GL.Vertex3(0, 1, -12);
			GL.Vertex3(1, 1, -12);
			GL.Vertex3(1, 0, -12);
			GL.End();
			GL.PopMatrix();
		}
	}
}

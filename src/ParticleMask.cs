/*
 * Copies this rect's world-space bounds into the _MinX, _MinY, _MaxX and _MaxY floats of each
 * child particle system's material, at start and on every resize.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParticleMask : RectMask2D 
{
	protected override void Start()
	{
		Mask ();
	}

	void Mask ()
	{
		Vector3[] worldCorners = new Vector3[4];
		RectTransform rectTransform = transform as RectTransform;
		rectTransform.GetWorldCorners (worldCorners);
		// GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so index 0 is the
		// minimum corner and 2 the maximum.
		float leftBottomPointX = worldCorners [0].x;
		float leftBottomPointY = worldCorners [0].y;
		float rightTopPointX = worldCorners [2].x;
		float rightTopPointY = worldCorners [2].y;

		ParticleSystem[]ps = transform.GetComponentsInChildren<ParticleSystem> ();

		foreach(var p in ps)
		{
			// Renderer.material returns a per-renderer instance, leaving the shared material
			// unchanged.
			Material mt = p.GetComponent<Renderer> ().material;
			mt.SetFloat ("_MinX", leftBottomPointX);
			mt.SetFloat ("_MinY", leftBottomPointY);
			mt.SetFloat ("_MaxX", rightTopPointX);
			mt.SetFloat ("_MaxY", rightTopPointY);
		}
	}

	protected override void OnRectTransformDimensionsChange()
	{
		base.OnRectTransformDimensionsChange ();
		// Particle systems added as children after start only receive bounds on the next resize.
		Start ();
	}
}

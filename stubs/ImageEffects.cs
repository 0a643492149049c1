// Replacement for the helper of Unity's standard image effects that TwirlEffect and VortexEffect call
// (not the original): it hands the distortion's settings to the material and blits through it.
using UnityEngine;

public static class ImageEffects
{
	public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
	{
		Quaternion turn = Quaternion.Euler(0, 0, angle);
		material.SetVector("_Rotation", new Vector4(turn.x, turn.y, turn.z, turn.w));
		material.SetVector("_CenterRadius", new Vector4(center.x, center.y, radius.x, radius.y));
		Graphics.Blit(source, destination, material);
	}
}

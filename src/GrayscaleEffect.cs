/*
 * Camera effect that gives its shader a ramp texture and offset each frame, then blits the
 * rendered image through it.
 */
using UnityEngine;

[ExecuteInEditMode()]
[AddComponentMenu("Image Effects/Grayscale")]
public class GrayscaleEffect : ImageEffectBase {
	public Texture  textureRamp;
	public float	rampOffset;
	
	// Called by camera to apply image effect
	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		material.SetTexture ("_RampTex", textureRamp);
		material.SetFloat ("_RampOffset", rampOffset);
		Graphics.Blit (source, destination, material);
	}
}

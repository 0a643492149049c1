using UnityEngine;

[RequireComponent(typeof(Camera))]
[AddComponentMenu("")] // hide it from the menu
public class ImageEffectBase : MonoBehaviour {
	/// Provides a shader property that is set in the inspector
	/// and a material instantiated from the shader
	public Shader shader;
	private Material m_Material;

	// Called when start
	protected virtual void Start () {
		// Disable if we don't support image effects
		if(!SystemInfo.supportsImageEffects)
			enabled = false;
		// Disable the image effect if the shader can't
		// run on the users graphics card
		if(!shader || !shader.isSupported)
			enabled = false;
	}

	protected Material material
	{
		get{
			// The material is created on first use and kept out of saving. OnDisable destroys it,
			// and the next access builds a fresh one from the current shader.
			if(!m_Material){
				m_Material = new Material(shader);
				m_Material.hideFlags = HideFlags.HideAndDontSave;
			}
			return m_Material;
		}
	}


	// Called when need to destroy the material and reset it
	protected virtual void OnDisable() {
		if(m_Material)
			DestroyImmediate(m_Material);
		
	}
}

/*
 * Gives a skinned mesh a random "_Diffuse" texture, and optionally a random "_Color", from the
 * inspector arrays. Each later enable picks again.
 */
using UnityEngine;

public class TextureVariation : MonoBehaviour {

	public Texture[] textureVar;
	private Material mat;
	private SkinnedMeshRenderer render;
	public Color32[] colorVar;
	public bool changeColor;
	bool  init = false;
	int textureVarLength, colorVarLength;

	// Use this for initialization
	void Start () {
		// On the first activation OnEnable runs before Start while init is still false. Start
		// therefore does the first pick, and the init guard stops OnEnable from repeating it.
		if (init == false) {
			render = GetComponent<SkinnedMeshRenderer> ();
			textureVarLength = textureVar.Length;
			colorVarLength = colorVar.Length;

			// The int Random.Range excludes its maximum. With three textures the index is 0, 1 or
			// 2.
			int textureRand = Random.Range (0, textureVarLength);
			if (textureVar.Length > 0) {
				// Reading render.material gives this renderer its own material instance, so other
				// objects sharing the material keep their look.
				render.material.SetTexture ("_Diffuse", textureVar [textureRand]);
			}

			if (changeColor == true) {
				int colorRand = Random.Range (0, colorVarLength);
				render.material.SetColor ("_Color", colorVar [colorRand]);

			}
			init = true;
		}
	}

	/// <summary>
	/// Relies on the render and length fields that Start cached.
	/// </summary>
	void OnEnable () {
		if (init == true) {
			int textureRand = Random.Range (0,textureVarLength);
			if (textureVar.Length > 0) {
				render.material.SetTexture ("_Diffuse", textureVar [textureRand]);
			}

			if (changeColor == true) {
				int colorRand = Random.Range (0, colorVarLength);
				render.material.SetColor ("_Color", colorVar [colorRand]);
			
			}
		}
		
	}
}

/*
 * Darkens the screen edges as a post effect, in edit mode as well. It builds its material lazily
 * from curShader, feeds VignettePower into it each frame and destroys the material on disable. The
 * next render builds a fresh one.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SImpleVignette : MonoBehaviour {	
	public Shader curShader;
	public float VignettePower=5; 
	private Material curMaterial;	
	Material material
	{
		get
		{
			if (curMaterial == null)	
			{
				// HideAndDontSave keeps this generated material out of the scene file and the
				// hierarchy.
				curMaterial = new Material(curShader);				
				curMaterial.hideFlags = HideFlags.HideAndDontSave;							
			}
			return curMaterial;		
		}
	}
	void  Start()
	{
		if(!SystemInfo.supportsImageEffects)
		{
			enabled = false;
			return;
		}
	}

	void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
	{		
		if (curShader != null) 
		{	
			material.SetFloat("_VignettePower",VignettePower);
			Graphics.Blit(sourceTexture, destTexture, material);
		}	
		else	
		{		
			// With no shader assigned the frame is copied through unchanged, so the camera image
			// never goes blank.
			Graphics.Blit(sourceTexture, destTexture);
		}	
	}
	void Update ()
	{	
		// Clamped every frame, so a value typed into the inspector above 6 or below 0 snaps back
		// before the next render.
		VignettePower = Mathf.Clamp (VignettePower, 0, 6);
	}

	void OnDisable ()
	{
		if(curMaterial)
		{
			DestroyImmediate(curMaterial);		
		}		
	} 
}

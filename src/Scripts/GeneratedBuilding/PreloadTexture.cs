/*
 * Holds prefab and texture lists and three helpers that read texture references. PreloadAtlas
 * walks Textures, Preload walks the renderers under a given transform, including inactive ones,
 * and PreloadHierachy walks every active Renderer found. Each helper only copies a material's
 * mainTexture into a local variable.
 */
using UnityEngine;

public class PreloadTexture : MonoBehaviour
{
	public Transform[] Prefabs;
	
	public Texture[] Textures;
	
	void Awake ()
	{
	}
     void Start()
    {
    }

     void PreloadAtlas()
    {
        for (int i = 0; i < Textures.Length; i++)
        {
            Texture tempTexutre = Textures[i];
        }
    }

    void Preload(Transform tarObj)
    {
        Renderer[] renderers = tarObj.GetComponentsInChildren<Renderer>(true);
        foreach (Renderer r in renderers)
        {
            // Renderers without shared materials are skipped, as are materials with no main
            // texture.
            if (r.sharedMaterials == null || r.sharedMaterials.Length <= 0)
            {
                continue;
            }
            for (int i = 0; i < r.sharedMaterials.Length; i++)
            {
                Material m = r.sharedMaterials[i];
                if (m.mainTexture != null)
                {
                    Texture texture = m.mainTexture;
                }
            }
        }
    }
	
	void PreloadHierachy ()
	{
		Renderer[] rends = FindObjectsOfType (typeof(Renderer)) as Renderer[];
		foreach (Renderer rend in rends) {
			if (rend.sharedMaterials == null || rend.sharedMaterials.Length <= 0) {
				continue;
			}
			foreach (Material mat in rend.sharedMaterials) {
				if (mat.mainTexture != null) {
					Texture texture = mat.mainTexture;
				}
			}
		}
	}
}

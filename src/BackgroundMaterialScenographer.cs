/*
 * Reskins a background to match the background prefab a cinematic uses. Execute takes the file
 * name after the last slash of the "backgroundPrefabPath" entry and looks for a skin with exactly
 * that name. If one is found, it swaps matching child mesh materials and the terrain splat
 * textures. If none is found, it puts back the textures held in texturesToReplace, which
 * RefreshTexturesToReplace fills from the terrain. All replacement lists are matched to their
 * targets by index.
 */
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Utils.Unity;

public class BackgroundMaterialScenographer : MonoBehaviour, IScenographer
{
	/// <summary>
	/// replaceMaterials lines up with materialsToReplace by index, and replaceTextures lines up
	/// with the terrain's splat prototypes by index; a null entry or a list that is too short
	/// leaves that slot unchanged.
	/// </summary>
	[System.Serializable]
	public class SkinData
	{
		public string name;
		public List<Material> replaceMaterials = new List<Material>();
		public List<Texture2D> replaceTextures = new List<Texture2D>();
	}

	public TerrainData terrain;
	public List<Material> materialsToReplace = new List<Material>();
	[SerializeField]
	public List<Texture2D> texturesToReplace = new List<Texture2D>();
	public List<SkinData> skins = new List<SkinData>();

	/// <summary>
	/// Records the terrain's current splat textures in prototype order, so ResetTerrainTextures can
	/// restore them later.
	/// </summary>
	public void RefreshTexturesToReplace()
	{
		var texturesPrototypes = terrain.splatPrototypes;
		texturesToReplace.Clear();
		for (int i = 0; i < texturesPrototypes.Length; ++i)
		{
			texturesToReplace.Add(texturesPrototypes[i].texture);
		}
	}

	public void Execute(Dictionary<string, object> data)
	{
        string path = (string)data["backgroundPrefabPath"];
        // A value such as "Backgrounds/Forest" becomes "Forest"; with no slash, LastIndexOf
        // returns -1 and the whole string is kept.
        path = path.Substring(path.LastIndexOf('/') + 1);
        SkinData skin = GetSkin(path);
        if (skin != null)
        {
            ChangeMaterials(skin);
            ChangeTerrainTextures(skin.replaceTextures);
        }
        else
            ResetTerrainTextures();
	}

	public void ResetTerrainTextures()
	{
		ChangeTerrainTextures(texturesToReplace);
	}

	void ChangeTerrainTextures(List<Texture2D> replaceTextures)
	{
		SplatPrototype[] texturesPrototypes = terrain.splatPrototypes;
		
		// A new prototype array is built and then assigned back to the terrain as a whole at the
		// end, so the terrain receives the change.
		SplatPrototype[] newTexturesPrototypes = new SplatPrototype[texturesPrototypes.Length];
		for (int i = 0; i < newTexturesPrototypes.Length; ++i)
		{
			// With 4 prototypes and 2 replacement textures, slots 0 and 1 get new prototypes with
			// the new texture and the old tileSize, and slots 2 and 3 keep their original
			// prototypes; only the texture and tileSize carry over into a new prototype.
			if (i < replaceTextures.Count && replaceTextures[i] != null)
			{
				newTexturesPrototypes[i] = new SplatPrototype();
				newTexturesPrototypes[i].texture = replaceTextures[i];
				newTexturesPrototypes[i].tileSize = texturesPrototypes[i].tileSize;
			}
			else
				newTexturesPrototypes[i] = texturesPrototypes[i];
		}

		terrain.splatPrototypes = newTexturesPrototypes;
	}

	void ChangeMaterials(SkinData skin)
	{
		MeshRenderer[] meshRenderers = gameObject.GetComponentsInChildren<MeshRenderer>();
		foreach (var meshRenderer in meshRenderers)
		{
			for (int j = 0; j < materialsToReplace.Count; ++j)
			{
				// Renderers are matched by their shared material reference; setting material gives
				// that renderer its own copy of the skin material.
				if (meshRenderer.sharedMaterial == materialsToReplace[j] && j < skin.replaceMaterials.Count && skin.replaceMaterials[j] != null)
					meshRenderer.material = skin.replaceMaterials[j];
			}
		}
	}

    /// <summary>
    /// The first skin whose name matches exactly, with case counted, wins; returns null when none
    /// matches.
    /// </summary>
    SkinData GetSkin(string name)
    {
        foreach (SkinData skin in skins)
        {
            if (skin.name == name)
                return skin;
        }
        return null;
    }
}

/*
 * Sorts the objects under this one into bake groups by walking the hierarchy depth-first from its
 * own object. Each object lands in the first matching bucket: particle systems, 2D sprites or UI
 * widgets, objects with several renderers, renderers without a mesh, or a group for the first
 * renderer's shared material. Inactive, ignored and particle objects stop the walk below them,
 * while every other object lets it continue into its children. PrepareGroups must run before the
 * lists are read, because it creates them.
 */
using UnityEngine;
using System.Collections.Generic;
using DigitalOpus.MB.Core;

public class MeshBaker : MonoBehaviour {

	/// <summary>
	/// Objects whose first renderer uses the same material.
	/// </summary>
	public class BakeGroup{
        public Material material;
        public List<GameObject> list = new List<GameObject>();
    }

    public List<BakeGroup> Groups { get; private set; }
    public List<GameObject> MultiRendererGroup { get; private set; }
    public List<GameObject> Tools2DGroup { get; private set; }
    public List<GameObject> MissingGroup { get; private set; }
    public List<GameObject> ParticlesGroup { get; private set; }

    public int LightmappingLayer = 0;
    public List<GameObject> IgnoreList = new List<GameObject>();
	public MB2_LightmapOptions LightmapOptions = MB2_LightmapOptions.ignore_UV2;

    /// <summary>
    /// Each call replaces the lists, dropping earlier results. The own object is checked too, so if
    /// it is inactive nothing at all is collected.
    /// </summary>
    public void PrepareGroups()
	{
        Groups = new List<BakeGroup>();
        MultiRendererGroup = new List<GameObject>();
        Tools2DGroup = new List<GameObject>();
        MissingGroup = new List<GameObject>();
        ParticlesGroup = new List<GameObject>();
        
        SearchMeshes(gameObject);
	}



    void SearchMeshes(GameObject container)
    {
        bool proceed = TrySaveObject(container);
        // The index starts at -1 because it is incremented before each check. No children are
        // visited when TrySaveObject returns false.
        int at = -1;
        while(proceed && ++at < container.transform.childCount)
        {
            SearchMeshes(container.transform.GetChild(at).gameObject);
        }
    }

    bool TrySaveObject(GameObject obj) // vai retornar true caso prossiga a pesquisa de objetos, ou false para quando precisar cortar a pesquisa da hierarquia
    {
        // activeSelf is the object's own flag. An active child under an inactive parent is still
        // never reached, because the parent stops the walk.
        if (!obj.activeSelf || IgnoreList.Contains(obj))
            return false;

        if (obj.GetComponent<ParticleSystem>() != null)
        {
            ParticlesGroup.Add(obj);

            return false;
        }
            
        
        if (Check2DTools(obj))
        {
            Tools2DGroup.Add(obj);

            return true;
        }

        Renderer[] renderers = obj.GetComponents<Renderer>();
                
        if (renderers.Length > 1)
        {
            MultiRendererGroup.Add(obj);

            return true;
        }

        // An object with no mesh goes to MissingGroup only if it has a renderer. Plain containers
        // are skipped without being recorded.
        if (MB_Utility.GetMesh(obj) == null)
        {
            if (renderers.Length > 0)
                MissingGroup.Add(obj);

            return true;
        }
        
        // Objects are grouped by the first renderer's shared material, so objects sharing a
        // material end up in one group.
        BakeGroup gp = GetGroup(renderers[0].sharedMaterial);

        gp.list.Add(obj);
        
        return true;
    }

    bool Check2DTools(GameObject obj)
    {
        if (obj.GetComponent<tk2dBaseSprite>() != null)
            return true;

        if (obj.GetComponent<tk2dStaticSpriteBatcher>() != null)
            return true;

        if (obj.GetComponent<UIWidget>() != null)
                return true;

        return false;
    }

    /// <summary>
    /// Searches the existing groups in order and creates a group on first use of a material. For
    /// objects with materials A, B, A, two groups result, and A holds two objects.
    /// </summary>
    BakeGroup GetGroup(Material material)
    {
        BakeGroup gp;
        for (int e = 0; e < Groups.Count; e++)
        {
            gp = Groups[e];

            if (gp.material == material) return gp;
        }

        gp = new BakeGroup();
        gp.material = material;
        Groups.Add(gp);

        return gp;
    }
}

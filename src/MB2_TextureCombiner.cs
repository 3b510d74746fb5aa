/*
 * Serializable data holders: one pairs atlas textures with property names and a material-to-rect
 * map, the other groups source materials under a combined material.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DigitalOpus.MB.Core;

[System.Serializable]
public class MB_AtlasesAndRects
{
    public Texture2D[] atlases;
    public Dictionary <Material,Rect> mat2rect_map;
    public string[] texPropertyNames;
}

[Serializable]
public class MB_MultiMaterial
{
    public Material combinedMaterial;
    public List<Material> sourceMaterials = new List<Material>();
}

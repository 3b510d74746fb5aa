using UnityEngine;

/// <summary>
/// Mosaic.
/// A class to denote a position in a terrain grid.
/// The row and column attributes 
/// denote a position relative to tile size.
/// </summary>
public class Mosaic
{
	public float row;
	public float col;
    /// <summary>
    /// Cells start walkable and must be cleared explicitly to block them.
    /// </summary>
    public bool walkable = true;

    public Mosaic(float row, float col)
    {
        this.row = row;
        this.col = col;
    }
	
}

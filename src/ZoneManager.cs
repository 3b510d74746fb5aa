/*
 * Tracks which tiles of a rectangular grid are free and hands out square combat zones on them. The
 * constructor marks every tile inside the inclusive bounds as empty. GetNewZone first tries a
 * square centered on a world position, then searches outward ring by ring and marks the found
 * tiles occupied. RemoveZone marks those tiles empty again. Tile coordinates come from the
 * position's x and z, and tiles outside the grid count as occupied.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Geometry;
using UnityEngine;

public class ZoneManager
{
	protected Dictionary<int, Dictionary<int, bool>> emptyTiles;

	public Rectangle gridBounds { get; private set; }

	public ZoneManager(Rectangle bounds) {
		gridBounds = bounds;

		emptyTiles = new Dictionary<int, Dictionary<int, bool>>();
		// Both loops are inclusive, so Left through Right and Bottom through Top all become tiles.
		for(int x = gridBounds.Left; x <= gridBounds.Right; x++) {
			for(int y = gridBounds.Bottom; y <= gridBounds.Top; y++) {
				Dictionary<int, bool> dx;
				if (!emptyTiles.TryGetValue(x, out dx)) { emptyTiles[x] = dx = new Dictionary<int, bool>(); }
				dx.Add(y, true);
			}
		}

	}

	/// <summary>
	/// Frees the zone's tiles using its Position and Size, so later GetNewZone calls can reuse
	/// them.
	/// </summary>
	public void RemoveZone(CombatZone zone) {
		SetZoneEmptyState(zone.Position, zone.Size, true);
	}

	public CombatZone GetNewZone(Vector3 position, int size) { return GetNewZone(position, size, null); }

	public CombatZone GetNewZone(Vector3 position, int size, Rectangle limits)
	{
		// Moves the corner back by half the size to center the square on the point. Position
		// (10.7, 0, 6.2) with size 4 gives corner (8, 4); with size 5, integer division shifts by
		// 2.
		Index2 pos = new Index2((int)position.x-size/2, (int)position.z-size/2);
		if (CanAddZone(pos,size,limits)) { return CreateCombatZone(pos,size); }

		Index2 newpos;
		Rectangle trectangle = new Rectangle(pos.x,pos.y,size,size);
		// Each pass walks the top, right, bottom and left edges just outside the current rectangle
		// and tests each cell as a zone's lower-left corner. The rectangle then grows by one tile
		// on every side.
		while(true) {
			newpos.y = trectangle.y + trectangle.height;
			newpos.x = trectangle.x;
			while(newpos.x <= trectangle.x + trectangle.width) {
				if (CanAddZone(newpos,size,limits)) { return CreateCombatZone(newpos,size); }
				newpos.x ++;
			}
			
			newpos.x = trectangle.x + trectangle.width;
			newpos.y = trectangle.y + trectangle.height - 1;
			while(newpos.y >= trectangle.y-1) {
				if (CanAddZone(newpos,size,limits)) { return CreateCombatZone(newpos,size); }
				newpos.y --;
			}

			newpos.y = trectangle.y - 1;
			newpos.x = trectangle.x + trectangle.width - 1;
			while(newpos.x >= trectangle.x-1) {
				if (CanAddZone(newpos,size,limits)) { return CreateCombatZone(newpos,size); }
				newpos.x --;
			}
			
			newpos.x = trectangle.x - 1;
			newpos.y = trectangle.y;
			while(newpos.y <= trectangle.y + trectangle.height) {
				if (CanAddZone(newpos,size,limits)) { return CreateCombatZone(newpos,size); }
				newpos.y ++;
			}
			
			trectangle.x--;
			trectangle.y--;
			trectangle.width+=2;
			trectangle.height+=2;

			// Gives up with null once the grown rectangle contains the whole grid bounds.
			if (trectangle.Contains(gridBounds)) { return null; }
		}

	}

	private bool CanAddZone(Index2 position, int size, Rectangle limits)
	{
		for(int x = position.x; x<position.x+size;x++ ) {
			for(int y = position.y; y<position.y+size;y++ ) {
				if ((!IsWithinLimits(x,y,limits))||(!IsEmptyTile(x,y))) { return false; }

			}
		}

		return true;
	}

	public bool IsEmptyTile(int x, int y) {
		bool res;
		// A coordinate missing from either dictionary throws on lookup, so any tile outside the
		// constructor's bounds reads as not empty.
		try { res = emptyTiles[x][y]; } catch(Exception) { res = false; }

		return res;
	}
	
	/// <summary>
	/// A null limits rectangle adds no restriction beyond the grid itself.
	/// </summary>
	private bool IsWithinLimits(int x, int y, Rectangle limits) {  if (limits == null) { return true; } return limits.Contains(x,y); }


	private CombatZone CreateCombatZone(Index2 position, int size) {
		SetZoneEmptyState(position,size,false);
		return new CombatZone(position,size);
	}
	
	/// <summary>
	/// Indexes emptyTiles[x] directly, so each column must already exist. Zones created here have
	/// passed CanAddZone first, which keeps their tiles inside the grid.
	/// </summary>
	private void SetZoneEmptyState(Index2 position, int size, bool empty) {
		for(int x = position.x; x<position.x+size;x++ ) {
			for(int y = position.y; y<position.y+size;y++ ) {
				emptyTiles[x][y] = empty;
				
			}
		}
	}
}

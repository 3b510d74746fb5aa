/*
 * Hands out TilePosition instances from a cache keyed by packed coordinates, so repeated requests
 * for one tile return the same object until Clean discards the cache.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Grids;
using UnityEngine;
using Calnorex.Commons.PathFinding;

namespace Calnorex.Commons.PathFinding.Util
{
	public class PositionFactory
	{
		private Dictionary<int, TilePosition> _cache;
		
		public PositionFactory() {
			Clean();
		}
		
		public void Clean() {
			// Clean swaps in a new dictionary rather than emptying the old one, so later requests
			// build new instances even for tiles handed out before.
			_cache = new Dictionary<int,  TilePosition>(5000);
		}
		
		public TilePosition Create(int x, int y) {
			// Packs y above the ten low bits that hold x, e.g. x=3, y=2 gives 2048+3=2051; keys
			// stay distinct while x lies in 0 to 1023.
			int offset = (y << 10) + x;
			TilePosition position = null;
			_cache.TryGetValue (offset, out position);
			if (position == null) {
				position = new TilePosition (x, y);
				_cache.Add (offset, position);
			}
			
			return position;
		}
	}
}

using System;

namespace Calnorex.Game.HUD
{
	/// <summary>
	/// An amount the HUD shows. Update tells OnUpdate the new amount while Value is still the
	/// one shown, then keeps it.
	/// </summary>
	public abstract class HUDResource
	{
		public int Value { get; protected set; }

		public Action<int> OnUpdate { get; set; }

		protected abstract int GetValue ();

		public void Update ()
		{
			int value = GetValue ();
			if (OnUpdate != null) {
				OnUpdate (value);
			}
			Value = value;
		}
	}
}

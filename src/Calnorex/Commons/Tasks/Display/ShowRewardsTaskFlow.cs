using UnityEngine;

namespace Calnorex.Commons.Tasks.Display
{
	/// <summary>
	/// The values of the hero XP reward task: the hero and its view, the defeated units and their
	/// views, the XP text, and where the effects and labels go.
	/// </summary>
	public class ShowRewardsTaskFlow
	{
		public ShowRewardsTaskFlow(CombatUnitController hero, ActorViewController heroView, CombatUnitController[] units, ActorViewController[] views,
		                           string text, Transform parent, UIPanel panel)
		{
			Hero = hero;
			HeroView = heroView;
			Units = units;
			Views = views;
			Text = text;
			Parent = parent;
			Panel = panel;
		}

		public CombatUnitController Hero { get; private set; }

		public ActorViewController HeroView { get; private set; }

		public CombatUnitController[] Units { get; private set; }

		public ActorViewController[] Views { get; private set; }

		public string Text { get; private set; }

		public Transform Parent { get; private set; }

		public UIPanel Panel { get; private set; }
	}
}

/*
 * Waits, one frame at a time, until CanShow holds. Update first resolves the WorldSwitcher and
 * TutorialFacade from the context, because CanShow reads both. CanShow requires a zero
 * AchievementCompletedPopup count, no running tutorial, and the switcher settled in a world that
 * is not a CombatWorld.
 */
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Facades.Tutorials;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Achievements.Popups
{
    public class BlockAchievementSubTask : AbstractSubTask
    {
        private WorldSwitcher WorldSwitcher;
        private TutorialFacade TutorialFacade;

        public BlockAchievementSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public override bool AtOnce()
        {
            return base.AtOnce();
        }

        public override IEnumerator Update()
        {
            WorldSwitcher = Context.Instance.GetObject<WorldSwitcher>();
            TutorialFacade = Context.Instance.GetObject<TutorialFacade>();
            
            while (!CanShow())
            {
                yield return null;
            }
        }

        private bool CanShow()
        {
            // All conditions are read again on every frame, so the wait ends on the first frame
            // where every one of them holds at the same time.
            return AchievementCompletedPopup.AchievementsCompleted == 0 && !TutorialFacade.IsExecutingTutorial &&
                (WorldSwitcher.Status == Calnorex.Commons.World.WorldSwitcherStatus.IN_WORLD) && (WorldSwitcher.CurrentWorld != null) &&
                (!(WorldSwitcher.CurrentWorld is CombatWorld));
        }
    }
}

/*
 * Controls one part of a multi-part unit in which a single main part coordinates the others. When
 * the main part initialises, it collects every other unit of its team that uses this controller
 * type. It makes itself their main part, which also snaps them to its position. Damaging hits on
 * any part are forwarded to the main part and queued there. On the main part's next Updating call,
 * the queue becomes hit or death tasks that a coroutine runs one after another. The unit reports
 * Animating until those tasks finish.
 */
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using Calnorex.Game.Combat;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Combat;
using Calnorex.Game.Settings.Units;
using Calnorex.Game.Tasks;
using UnityEngine;

public class CombatYammaFinalFormPartController : CombatInfantryUnitController
{
    /// <summary>
    /// Filled only on the main part by UpdateChildParts; it does not include the main part itself.
    /// </summary>
    private List<CombatYammaFinalFormPartController> parts;
    private CombatYammaFinalFormPartController mainPart;
    
    /// <summary>
    /// These queues exist only on the main part; other parts reach them through mainPart.
    /// </summary>
    private List<PartHitAnimationInfo> partsKilled;
    private List<PartHitAnimationInfo> partsHit;
    private List<ITask> hitTasks;
    private Coroutine hitTasksRoutine;
    
    #region UnitController Overrides
    
    public override bool HitAnimable
    {
        get
        {
            return false;
        }
    }
    
    public override bool Animating
    {
        get
        {
            // Stays true while queued hit tasks remain, in addition to the base animation state.
            return base.Animating || (hitTasks != null && hitTasks.Count > 0);
        }
    }

    public bool IsMain
    {
        get { return LinkDef.Main; }
    }

    public UnitViewLinkDefinition LinkDef
    {
        get { return Squad.UnitViewDef.LinkDefinition; }
    }
    
    protected override void Init()
    {
        base.Init();
        if (IsMain)
        {
            partsKilled = new List<PartHitAnimationInfo>();
            partsHit = new List<PartHitAnimationInfo>();
            UpdateChildParts();
            SetMainPart(this);
        }
    }

    /// <summary>
    /// Rebuilds the list from scratch on each call. Any unit of the same team other than this one
    /// whose controller is this type becomes a part and is tied to this main part.
    /// </summary>
    public void UpdateChildParts()
    {
        List<Unit> units = CombatUtils.GetTeamUnits(Squad.Team);
        parts = new List<CombatYammaFinalFormPartController>();

        foreach (Unit unit in units)
        {
            if (unit != Squad.SquadUnit)
            {
                CombatYammaFinalFormPartController part = unit.squad.UnitController as CombatYammaFinalFormPartController;
                if (part != null)
                {
                    part.SetMainPart(this);
                    parts.Add(part);
                }
            }
        }
    }
    
    public void SetMainPart(CombatYammaFinalFormPartController mainPart)
    {
        this.mainPart = mainPart;
        // Moves this part onto the main part's position; for the main part this just sets its own
        // position again.
        SetPosition(this.mainPart.GetPosition());
    }
    
    public override void PreGetHit(int damage, AttackType attackType)
    {
        // Hits with zero or negative damage queue nothing.
        if (damage > 0)
        {
            if (IsMain)
            {
                PartPreGetHit(this, attackType);   
            }
            else
            {
                mainPart.PartPreGetHit(this, attackType);
            }
        }
    }
    
    public void PartPreGetHit(CombatYammaFinalFormPartController part, AttackType attackType)
    {
        PartHitAnimationInfo info = new PartHitAnimationInfo(part, attackType);
        
        // Whether the part counts as killed is decided here, by its Dead state when the hit
        // arrives.
        if (part.Dead)
        {
            partsKilled.Add(info);
        }
        else
        {
            partsHit.Add(info);
        }
    }
    
    protected override void Updating()
    {
        base.Updating();
        
        // IsMain is tested first because only the main part has the queues.
        if (IsMain && (partsKilled.Count > 0 || partsHit.Count > 0))
        {
            PlayHitAnimations();
        }
    }
    
    /// <summary>
    /// Kills take precedence over hits. If the whole squad is dead, one death task plays on the
    /// main part. Otherwise each killed part gets a task, all using the first kill's attack type.
    /// With no kills, two or more hit parts give a single task on the main part, and exactly one
    /// hit part gives that part its own task.
    /// </summary>
    private void PlayHitAnimations()
    {
        hitTasks = new List<ITask>();

        if (partsKilled.Count > 0)
        {
            if (Squad.Dead)
            {
                hitTasks.Add(CreateTask(this, partsKilled[0].AttackType));
            }
            else
            {
                foreach (PartHitAnimationInfo info in partsKilled)
                {
                    hitTasks.Add(CreateTask(info.Part, partsKilled[0].AttackType));
                }
            }
        }
        else if (partsHit.Count > 1)
        {
            hitTasks.Add(CreateTask(this, partsHit[0].AttackType));
        }
        else
        {
            hitTasks.Add(CreateTask(partsHit[0].Part, partsHit[0].AttackType));
        }

        // A running sequence is stopped and the task list is replaced, so any tasks left from the
        // previous batch are dropped.
        if (hitTasksRoutine != null)
        {
            StopCoroutine(hitTasksRoutine);
        }
        hitTasksRoutine = StartCoroutine(ExecuteHitTasks());

        // Clearing the queues keeps the next Updating call from replaying the same batch.
        partsKilled.Clear();
        partsHit.Clear();
    }

    private ITask CreateTask(CombatYammaFinalFormPartController part, AttackType attackType)
    {
        // The link definition gives the part's get-hit and death tasks; they start at once.
        return taskConfiguredManager.Create(
            part.Dead ? part.LinkDef.GetHitDeadTask : part.LinkDef.GetHitTask,
            new {Delay=0, target=part, targetView=part.viewController, mainView=mainPart.viewController});
    }
    
    /// <summary>
    /// Runs the tasks in list order, waiting each frame until the current task reports completion,
    /// and adds one more frame between tasks.
    /// </summary>
    private System.Collections.IEnumerator ExecuteHitTasks()
    {
        while (hitTasks.Count > 0)
        {
            var status = taskManager.Execute(hitTasks[0], "Combat");
            while (!status.Completed)
            {
                yield return null;
            }
            hitTasks.RemoveAt(0);
            yield return null;
        }
    }
    
    /// <summary>
    /// Parts other than the main one ignore newPos and follow the main part. Before a main part is
    /// set, the call does nothing.
    /// </summary>
    public override void SetPosition(Vector3 newPos)
    {
        if (IsMain)
        {
            base.SetPosition(newPos);   
        }
        else if (mainPart != null)
        {
            base.SetPosition(mainPart.GetPosition());
        }
    }
    
    /// <summary>
    /// Empty override, so the base disappear step does not run for any part.
    /// </summary>
    protected override void Disappear() { }
    
    #endregion
}

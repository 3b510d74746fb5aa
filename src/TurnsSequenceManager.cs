/*
 * Shows the turn order for the current combat round as one current item plus a queue of upcoming
 * items attached to a UI grid. At round start, ready units are picked by alternating team color,
 * beginning with the round's starting color. A weather icon is appended when the weather triggers
 * on round start. As turns end or squads die, entries leave the queue, with the list and the grid
 * children kept in step. Grid repositioning waits in a coroutine until the queued items report
 * they are initialized.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Game.Combat;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Game.Models.Users;
using Calnorex.Commons.Utils.Unity;

public class TurnsSequenceManager : Actor
{
  public TurnSequenceItem TurnsSequenceCurrentItem;
  public UIGrid TurnsSequenceGrid;

  private CombatManager combatManager;
  private CoroutineRunner coroutineRunner;
  private ViewSettings viewSettings;
  private List<TurnSequenceItem> turnItems = new List<TurnSequenceItem>();

  public override bool RequiresContext
  {
    get
    {
      return false;
    }
  }
  
  protected override void Init()
  {
    base.Init();

    combatManager = Context.Instance.GetObject<CombatManager>("combatManager");
    coroutineRunner = Context.Instance.GetObject<CoroutineRunner>("coroutineRunner");
    viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();
  }

  public void ResetForNewCombat()
  {
    ClearTurns();
  }

  private void ClearTurns()
  {
    while (turnItems.Count > 0)
    {
      RemoveTurnItem(turnItems[0]);
    }
  }

  public void TurnEnded(string type)
  {
    // The current item advances only when the ended turn's type matches it: it takes the first
    // queued type, and that queued item is removed.
    if (turnItems.Count > 0 && TurnsSequenceCurrentItem.Type == type)
    {
      TurnsSequenceCurrentItem.SetType(turnItems[0].Type);
      RemoveTurnItem(turnItems[0]);
    }
  }

  public void SquadDied(CombatSquad squad)
  {
    // Only squads that have not attacked this round lose an entry.
    if (!squad.SquadUnit.AttackedThisRound)
    {
      Team color = squad.IsUserTeam ? combatManager.User.TeamColor : combatManager.Opponent.TeamColor;
      // Searching from the end removes the last queued entry of that color, and at most one.
      for (int i = turnItems.Count - 1; i >= 0; i--)
      {
        TurnSequenceItem item = turnItems[i];
        if (item.Type == color.ToString())
        {
          RemoveTurnItem(item);
          return;
        }
      }
    }
  }

  public void SquadResurrectedByGems(CombatSquad squad)
  {
    if (!squad.SquadUnit.AttackedThisRound)
    {
      // The whole sequence is rebuilt, starting from the current item's color.
      RefreshGrid(TurnsSequenceCurrentItem.Type.ToLower() == "red" ? Team.Red : Team.Blue);
    }
  }
  
  public void RoundStarted()
  {
    Show();
    RefreshGrid(combatManager.CurrentRoundStartingColor);
  }

  private void RefreshGrid(Team startingColor)
  {
    ClearTurns();
    turnItems = new List<TurnSequenceItem>();

    Team approachingTeamColor = startingColor;
    List<Unit> readyUnits = new List<Unit>(CombatUtils.GetReadyUnits(combatManager.Units));

    bool isCurrent = true;
    // The color flips on every pass, even when that color has no ready unit left. For example,
    // starting Red with three red units and one blue gives current Red, then queued Blue, Red,
    // Red.
    while (readyUnits.Count > 0)
    {
      Unit unit = GetFirstColorUnit(readyUnits, approachingTeamColor);
      if (unit != null)
      {
        readyUnits.Remove(unit);
        // The first unit found fills the current item rather than a queued entry.
        if (isCurrent)
        {
          TurnsSequenceCurrentItem.SetType(approachingTeamColor.ToString());
          isCurrent = false;
        }
        else
        {
          AddTurnItem(TurnSequenceItem.Create(approachingTeamColor.ToString()));
        }
      }

      approachingTeamColor = approachingTeamColor == Team.Red ? Team.Blue : Team.Red;  
    }

    // The weather entry always comes after every unit turn.
    if (combatManager.Weather != null && combatManager.Weather.CanTrigger(SkillTrigger.OnRoundStart))
    {
      string iconName = viewSettings.GetViewDefinition(combatManager.Weather.Definition.Code).IconName;
      AddTurnItem(TurnSequenceItem.Create(iconName));
    }

    RepositionGrid();
  }

  private void AddTurnItem(TurnSequenceItem turnItem)
  {
    turnItems.Add(turnItem);
    UnityUtils.AttachToParent(turnItem.transform, TurnsSequenceGrid.transform);
  }

  private void RemoveTurnItem(TurnSequenceItem turnItem)
  {
    // The item is taken out of both the list and the grid before it is removed itself.
    turnItems.Remove(turnItem);
    TurnsSequenceGrid.RemoveChild(turnItem.transform);
    turnItem.Remove();
  }

  private Unit GetFirstColorUnit(List<Unit> units, Team color)
  {
    foreach (Unit unit in units)
    {
      // The color is mapped to a side through the combat manager before it is compared.
      if (unit.Team == combatManager.GetColorSide(color))
      {
        return unit;
      }
    }

    return null;
  }

  private void RepositionGrid()
  {
    if (TurnsSequenceGrid.gameObject.activeInHierarchy)
    {
      coroutineRunner.StartCoroutine(WaitToRepositionGrid());  
    }
  }

  private IEnumerator WaitToRepositionGrid()
  {
    // A copy is used so that removals leave turnItems untouched. Items are awaited in order, with
    // one check each frame, before Reposition runs and each item is notified.
    List<TurnSequenceItem> initializingItems = new List<TurnSequenceItem>(turnItems);
    while (initializingItems.Count > 0)
    {
      if (initializingItems[0].Initialized)
      {
        initializingItems.RemoveAt(0);
      }

      yield return null;
    }
    
    TurnsSequenceGrid.Reposition();

    foreach (TurnSequenceItem turnItem in turnItems)
    {
      turnItem.RepositionComplete();
    }
  }
  
  public void Hide()
  {
    gameObject.SetActive(false);
  }

  public void Show()
  {
    gameObject.SetActive(true);
  }
}

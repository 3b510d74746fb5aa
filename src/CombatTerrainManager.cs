using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Managers.Sounds;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils.Randoms;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Combat;
using Calnorex.Game.Models.Combat;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Combat;

/// <summary>
/// Manages the terrains in combat, current visible terrain, spawned terrains, etc.
/// </summary>
public class CombatTerrainManager : Actor
{
    private SoundManager soundManager;
    private Dictionary<int, CombatRoom> rooms;
    private int? currentRoomIndex;
    private Sound ambienceSound;
    private bool visible = true;

    /// <summary>
    /// This actor does not require a context.
    /// </summary>
    public override bool RequiresContext
    {
        get { return false; }
    }
    
    /// <summary>
    /// Returns an instance of the combat manager.
    /// </summary>
    private CombatManager CombatManager
    {
        get { return Context.Instance.GetObject<CombatManager>("combatManager"); }
    }
    
    /// <summary>
    /// Game object indicating the terrain container in the combat scene.
    /// </summary>
    private Transform TerrainContainer
    {
        get { return Context.Instance.GetObject<Transform>("terrainContainer"); }
    }
    
    /// <summary>
    /// The combat terrains definition.
    /// </summary>
    private CombatTerrainsViewSettings CombatTerrainsViewSettings
    {
        get { return SettingsModel.Instance.GetSettings<CombatTerrainsViewSettings>(); }
    }

    /// <summary>
    /// The terrain definition this manager is dealing with.
    /// </summary>
    public CombatTerrainDefinition TerrainDefinition { get; private set; }

    /// <summary>
    /// The current room/way.
    /// </summary>
    public CombatRoom CurrentRoom { get; private set; }

    /// <summary>
    /// The bounds of the combat rooms.
    /// </summary>
    public Rectangle CombatBounds { get; private set; }
    
    /// <summary>
    /// The terrain content of combat views.
    /// </summary>
    private CombatTerrainsDefinition TerrainsDefinition
    {
        get { return CombatTerrainsViewSettings.TerrainsDefinition; }
    }

    /// <summary>
    /// Indicates if current terrain is basic.
    /// </summary>
    private bool BasicTerrain
    {
        get { return this.TerrainDefinition.HasBasicTerrain; }
    }

    /// <summary>
    /// Initializes this actor.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        this.soundManager = Context.Instance.GetObject<SoundManager>("soundManager");

        this.UpdateTerrainVisibility();
    }
    
    /// <summary>
    /// Configure the terrain.
    /// </summary>
    /// <remarks>
    /// This enumerator is actually a wrapper for architecting purposes - putting the monobehaviour
    /// startup methods on this class.
    /// </remarks>
    /// <param name="missionData">The mission data.</param>
    /// <returns>An enumerator for starting this method coroutine.</returns>
    public IEnumerator Configure(MissionData missionData)
    {
        // Everything below reads TerrainDefinition, so it must be resolved before the rooms are
        // cleared and rebuilt.
        TerrainDefinition = TerrainsDefinition.GetTerrainViewDefinition(missionData);
        
        CombatBounds = new Rectangle(0, 0, TerrainsDefinition.Width, TerrainsDefinition.Height);
        
        // Clear removes the rooms of a previous configuration and resets the current index, so
        // calling Configure again does not leave stale rooms behind.
        Clear();

        if (this.BasicTerrain)
        {
            // A basic terrain has a single prefab instance: every wave index maps to the same room
            // object, differing only in its units placeholders.
            CombatRoomDefinition basicRoomDef = new CombatRoomDefinition("basic", TerrainDefinition.PrefabPath, Vector3.zero, Vector3.zero);
            GameObject basicRoomGO = CreateRoomGo(basicRoomDef);
            
            // With no waves defined, a single room is still created at index 0 so that
            // UpdateRoom(0) below finds something to show.
            if (TerrainDefinition.WavesDef.Waves.Count == 0)
            {
                CreateRoom(0, basicRoomDef, basicRoomGO, Vector3.zero, null);
            }
            else 
            {
                // Room indices here follow the enumeration order of the waves collection, not the
                // keys it holds.
                int roomIdx = 0;
                foreach (var kvPair in TerrainDefinition.WavesDef.Waves)
                {
                    var waveTerrainDef = kvPair.Value;
                    CreateRoom(roomIdx, basicRoomDef, basicRoomGO, Vector3.zero, waveTerrainDef.UnitsPlaceholders);
                    roomIdx += 1;
                }
            }

            yield return null;
        }
        else 
        {
            Vector3 lastPosition = Vector3.zero;
    
            // Rooms are chained along one axis: each room's position offset is added to the
            // running position, then its size, so the next piece starts where this one ends. For
            // example, a room at offset (0,0,0) with size (20,0,0) followed by an exit at offset
            // (2,0,0) puts the exit at x=22 and the next room at 22 plus the exit width.
            for (int i = 0; i < CombatManager.Opponent.Team.WavesCount; i++)
            {
                var waveTerrainDef = TerrainDefinition.WavesDef.GetWaveView(i, CombatManager.Opponent.Team.WavesCount);
                
                var roomDef = waveTerrainDef.GetRoom();
                // A wave without a room leaves a gap in the dictionary; UpdateRoom then keeps the
                // previous CurrentRoom for that wave.
                if (roomDef != null)
                {
                    var roomGO = CreateRoomGo(roomDef);
    
                    lastPosition += roomDef.Position;
    
                    var room = CreateRoom(waveTerrainDef.Index, roomDef, roomGO, lastPosition, waveTerrainDef.UnitsPlaceholders);
    
                    lastPosition += roomDef.Size;
    
                    // Yielding after each prefab load spreads the loading across frames instead of
                    // loading every room in one frame.
                    yield return null;
    
                    var exitDef = waveTerrainDef.GetRoomExit();
                    if (exitDef != null)
                    {
                        lastPosition += exitDef.Position;

                        var exit = CreateRoomExit(exitDef, room, lastPosition);
    
                        lastPosition += exitDef.Size;
                    }

                    // Rooms start hidden; only the one selected by UpdateRoom is made visible.
                    room.SetVisible(false);
    
                    yield return null;
                }
            }
        }

        // Wave 0 is shown once all rooms exist.
        UpdateRoom(0);
    }
    
    /// <summary>
    /// Create a new room game object.
    /// </summary>
    private GameObject CreateRoomGo(CombatRoomDefinition roomDef)
    {
        var roomGO = UnityUtils.LoadPrefab(roomDef.PrefabPath);
        UnityUtils.AttachToParent(roomGO.transform, TerrainContainer);

        return roomGO;
    }
    
    /// <summary>
    /// Creates a new room inside this terrain.
    /// </summary>
    private CombatRoom CreateRoom(int index, CombatRoomDefinition roomDef, GameObject roomGO, Vector3 position, String unitsPlaceholders)
    {
        CombatRoom room = new CombatRoom(roomDef, roomGO, unitsPlaceholders);
        room.Position = position;
        // Indexing assigns rather than adds, so a repeated index replaces the earlier room without
        // throwing.
        rooms[index] = room;

        return room;
    }

    /// <summary>
    /// Creates a new room exit for a room inside this terrain.
    /// </summary>
    private CombatRoom CreateRoomExit(CombatRoomDefinition exitDef, CombatRoom parentRoom, Vector3 position)
    {
        GameObject roomGO = UnityUtils.LoadPrefab(exitDef.PrefabPath);
        // The exit is parented under its room's object, so it is shown, hidden and removed
        // together with that room.
        UnityUtils.AttachToParent(roomGO.transform, parentRoom.TerrainGO.transform);

        CombatRoom exit = new CombatRoom(exitDef, roomGO, null);
        exit.Position = position;
        parentRoom.SetExit(exit);

        return exit;
    }

    /// <summary>
    /// Clears the entire terrain.
    /// </summary>
    public void Clear()
    {
        if (rooms != null && rooms.Count > 0)
        {
            foreach (var kvPair in rooms)
            {
                kvPair.Value.Remove();
            }
        }

        rooms = new Dictionary<int, CombatRoom>();
        currentRoomIndex = null;
    }

    /// <summary>
    /// Updates the current terrain/road.
    /// </summary>
    public void UpdateRoom(int waveIndex)
    {
        // The index is stored even when no room exists for it, so GetWavePresentationTask still
        // looks up that wave.
        this.currentRoomIndex = waveIndex;
        
        // Without a matching room, CurrentRoom keeps its previous value; a first wave without a
        // room takes the room of the first wave that has one.
        if (this.currentRoomIndex.HasValue && rooms != null && rooms.ContainsKey(this.currentRoomIndex.Value))
        {
            this.CurrentRoom = rooms[this.currentRoomIndex.Value];
            this.CurrentRoom.SetVisible(true);
        }
        else if (this.CurrentRoom == null && rooms != null && rooms.Count > 0)
        {
            this.CurrentRoom = rooms[rooms.Keys.Min()];
            this.CurrentRoom.SetVisible(true);
        }

        var missionObjectivesContainerGo = CurrentRoom.GetMissionContainer();
        if (missionObjectivesContainerGo != null)
        {
            // All objectives are hidden first so that at most one, named by
            // TerrainDefinition.Objective, stays active.
            for (int i = 0; i < missionObjectivesContainerGo.childCount; i++)
            {
                missionObjectivesContainerGo.GetChild(i).gameObject.SetActive(false);
            }
            
            if (!String.IsNullOrEmpty(TerrainDefinition.Objective))
            {
                var missionObjectiveGo = missionObjectivesContainerGo.FindChild(TerrainDefinition.Objective);
                if (missionObjectiveGo != null)
                {
                    missionObjectiveGo.gameObject.SetActive(true);
                }
            }
        }
        
        CombatManager.SquadsManager.UpdateUnitsPlaceholders(waveIndex);
    }

    /// <summary>
    /// The walk task when players enter combat.
    /// </summary>
    public string GetWalkInTask()
    {
        return !String.IsNullOrEmpty(TerrainDefinition.WalkInTask) ? TerrainDefinition.WalkInTask : TerrainsDefinition.DefaultWalkSquadInTask;
    }

    /// <summary>
    /// The walk task when players exit combat.
    /// </summary>
    public string GetWalkOutTask()
    {
        return !String.IsNullOrEmpty(TerrainDefinition.WalkOutTask) ? TerrainDefinition.WalkOutTask : TerrainsDefinition.DefaultWalkSquadOutTask;
    }

    /// <summary>
    /// The walk task when presenting enemies and tutorials.
    /// </summary>
    public string GetWavePresentationTask()
    {
        // Before the first UpdateRoom there is no index; the lookup order is then wave task,
        // terrain task, global default.
        var waveDef = !currentRoomIndex.HasValue ? null : TerrainDefinition.WavesDef.GetWaveView(currentRoomIndex.Value, CombatManager.Opponent.Team.WavesCount);
        if (waveDef == null || String.IsNullOrEmpty(waveDef.PresentationTask))
        {
            return !String.IsNullOrEmpty(TerrainDefinition.WavePresentationTask) ? TerrainDefinition.WavePresentationTask : TerrainsDefinition.DefaultWavePresentationTask;
        }
        
        return waveDef.PresentationTask;
    }

    /// <summary>
    /// Gets or sets if the combat terrain is visible or not.
    /// </summary>
    public bool Visible
    {
        get
        { 
            return visible;
        }
        set
        { 
            // Visibility is pushed to the container only when the value actually changes.
            if (visible != value)
            {
                visible = value;
                UpdateTerrainVisibility();
            }
        }
    }

    /// <summary>
    /// Update the terrain visibility.
    /// </summary>
    private void UpdateTerrainVisibility()
    {
        if (TerrainContainer != null)
        {
            TerrainContainer.gameObject.SetActive(visible);
        }
    }

    /// <summary>
    /// Plays the territory music
    /// </summary>
    public void PlayTerritoryMusic()
    {
        if (String.IsNullOrEmpty(TerrainDefinition.Music))
        {
            // Range's upper bound is exclusive here, picking any index from 0 to Count-1; an empty
            // default list would make the index invalid.
            soundManager.PlayMusic(TerrainsDefinition.DefaultMusics[RandomUtils.Default.Range(0, TerrainsDefinition.DefaultMusics.Count)]);
        }
        else
        {
            soundManager.PlayMusic(TerrainDefinition.Music);
        }
    }

    /// <summary>
    ///  Initializes the terrain ambience sound
    /// </summary>
    public void PlayTerritoryAmbienceSound()
    {
        if (!String.IsNullOrEmpty(TerrainDefinition.AmbienceSound))
        {
            // The handle is kept so StopTerritoryAmbienceSound can stop this exact sound; a second
            // play overwrites it without stopping the first.
            ambienceSound = soundManager.PlaySound(TerrainDefinition.AmbienceSound);
        }
    }
    
    /// <summary>
    ///  Stops the terrain ambience sound
    /// </summary>
    public void StopTerritoryAmbienceSound ()
    {
        if (ambienceSound != null)
        {
            ambienceSound.Stop();
            // Clearing the handle makes repeated stops harmless.
            ambienceSound = null;
        }
    }
    
    /// <summary>
    ///  Initializes the terrain hit and critical hit sounds
    /// </summary>
    public void PlayTerritoryHitSound(HitResult hit)
    {
        // Hit sounds are skipped while combat is accelerated.
        if (!this.CombatManager.IsCombatAccelerated)
        {
            // A critical hit with no critical sound configured plays nothing; it does not fall
            // back to the normal hit sound.
            if (hit.Critical && !String.IsNullOrEmpty(TerrainDefinition.CriticalHitSound))
            {
                soundManager.PlaySound(TerrainDefinition.CriticalHitSound);
            }
            else if (!hit.Critical && !String.IsNullOrEmpty(TerrainDefinition.HitSound))
            {
                soundManager.PlaySound(TerrainDefinition.HitSound);
            }
        }
    }

    /// <summary>
    /// Plays the Terrain End Audio
    /// </summary>
    public void PlayTerritoryEndAudio(bool userWon)
    {
        if (userWon && !String.IsNullOrEmpty(TerrainDefinition.VictorySound))
        {
            soundManager.PlaySound(TerrainDefinition.VictorySound);
        }
        else if (!userWon && !String.IsNullOrEmpty(TerrainDefinition.DefeatSound))
        {
            soundManager.PlaySound(TerrainDefinition.DefeatSound);
        }
    }
}

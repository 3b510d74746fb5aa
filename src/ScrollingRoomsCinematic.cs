/*
 * Scrolls a row of copies of one combat room prefab behind a cinematic, wrapping each copy to the
 * back of the row once it passes one room width, until the cinematic completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Combat;

public class ScrollingRoomsCinematic : InOutCinematic {
    public GameObject BackgroundContainer;
    public string RoomToScroll;
    public Vector3 ScrollingSpeed;

    private CombatTerrainsViewSettings combatTerrainsViewSettings;
    private CombatRoomDefinition roomDef;
	public int RoomsCount = 3;
    private List<GameObject> rooms;

    protected override void Init() {
        base.Init();

        combatTerrainsViewSettings = SettingsModel.Instance.GetSettings<CombatTerrainsViewSettings>();

        CreateScrollingRooms();
        StartCoroutine(ScrollRooms());
    }

    private void CreateScrollingRooms() {
        roomDef = combatTerrainsViewSettings.RoomsDefinition.GetRoomDefinition(RoomToScroll);

        rooms = new List<GameObject>();
        for (int x = 0; x < RoomsCount; x++) {
            GameObject room = UnityUtils.LoadPrefab(roomDef.PrefabPath);
            UnityUtils.AttachToParent(room.transform, BackgroundContainer.transform);
            // Copies are laid out backwards by whole room sizes; with 3 rooms of size (10,0,0)
            // they start at x = 0, -10 and -20.
            room.transform.localPosition = roomDef.Size*-x;
            rooms.Add(room);
        }
    }

    private IEnumerator ScrollRooms() {
        while (!Completed) {
            foreach (GameObject room in rooms) {
                room.transform.localPosition += ScrollingSpeed;

                // With that layout, a room reaching x = 10 jumps to -(3-1)*10 = -20, behind the
                // last copy; the whole position is replaced, not only x.
                if (room.transform.localPosition.x >= roomDef.Size.x) {
                    room.transform.localPosition = roomDef.Size * -(rooms.Count-1);
                }
            }
    		// One ScrollingSpeed step per rendered frame, so the speed is per frame and not per
    		// second.
    		yield return new WaitForEndOfFrame();	
    	}
    }
}

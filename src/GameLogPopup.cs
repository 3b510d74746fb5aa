/*
 * Log popup with a map tab and a multiplayer tab. SetPopup must supply both slot lists before
 * Init. Init instantiates one prefab per slot under each tab's grid, asks both grids to lay out,
 * localizes, and opens on the map tab. TabChanged shows the grid that matches the map toggle.
 */
using System.Collections.Generic;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;

public class GameLogPopup : GamePopup
{
    private List<IGenericSlot> mapSlots;
    private List<IGenericSlot> multiplayerSlots;
    private UIGrid mapSlotsHolder;
    private UIGrid multiplayerSlotsHolder;
    private UIToggle mapToggle;

    public GameLogPopup()
    {
        LayerType = PopupLayerType.UI_2D;
        BlockScreen = true;
        CloseOnBackgroundClick = false;
        CloseButtonEnabled = false;
    }

    protected override void Init()
    {
        base.Init();
        mapSlotsHolder = UnityUtils.GetComponentByName<UIGrid>(gameObject, "PanelMap/holder");
        multiplayerSlotsHolder = UnityUtils.GetComponentByName<UIGrid>(gameObject, "PanelMultiplayer/holder");
        mapToggle = UnityUtils.GetComponentByName<UIToggle>(gameObject, "mapFlap");
        InitSlots();
        RefreshLocalization();
        ShowMapLog();
    }

    /// <summary>
    /// Only the map toggle is read; when it is off, the multiplayer tab is shown.
    /// </summary>
    public void TabChanged()
    {
        if (mapToggle.value)
        {
            ShowMapLog();
        }
        else
        {
            ShowMultiplayerLog();
        }
    }

    private void ShowMapLog()
    {
        mapSlotsHolder.gameObject.SetActive(true);
        multiplayerSlotsHolder.gameObject.SetActive(false);
    }

    private void ShowMultiplayerLog()
    {
        mapSlotsHolder.gameObject.SetActive(false);
        multiplayerSlotsHolder.gameObject.SetActive(true);
    }

    /// <summary>
    /// Must be called before Init, since InitSlots iterates both lists.
    /// </summary>
    public void SetPopup(List<IGenericSlot> mapSlots, List<IGenericSlot> multiplayerSlots)
    {
        this.mapSlots = mapSlots;
        this.multiplayerSlots = multiplayerSlots;
    }

    protected void InitSlots()
    {
        foreach (var slot in mapSlots)
        {
            CreateSlotGameObject(slot.AssetPath, mapSlotsHolder.transform);
        }

        // Requests a layout of the grid's new children rather than positioning them here.
        mapSlotsHolder.repositionNow = true;

        foreach (var slot in multiplayerSlots)
        {
            CreateSlotGameObject(slot.AssetPath, multiplayerSlotsHolder.transform);
        }

        multiplayerSlotsHolder.repositionNow = true;
    }

    private UnityEngine.GameObject CreateSlotGameObject(string assetPath, UnityEngine.Transform parent)
    {
        // Only the slot's asset path is used; the created object is not bound to the slot data
        // here.
        var slot = UnityEngine.Object.Instantiate(AssetsManager.LoadPrefab<UnityEngine.GameObject>(assetPath)) as UnityEngine.GameObject;

        // Scale and position are reset after reparenting so each slot starts at the grid origin
        // with unit scale for the grid to place.
        slot.transform.parent = parent;
        slot.transform.localScale = UnityEngine.Vector3.one;
        slot.transform.localPosition = UnityEngine.Vector3.zero;

        return slot;
    }
}

using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Utils;

/**
 * Popup que muestra una secuencia de items genericos adaptados a un positionado UIGrid
 **/
public class GenericItemsListPopup : GamePopup
{
    /// <summary>
    /// Null is allowed and means no slots; the grid is still repositioned.
    /// </summary>
    protected List<IGenericSlot> slots; //items a desplegar en el ui
    protected UIGrid slotsHolder; //panel para desplegarlos

    /** Constructor **/
    public GenericItemsListPopup()
    {
        // Modal setup: blocks the screen and can only be closed from code, not by background click
        // or close button.
        BlockScreen = true;
        LayerType = PopupLayerType.UI_2D;
        CloseOnBackgroundClick = false;
        CloseButtonEnabled = false;
    }

    /**
     * Establece los datos necesarios para que el popup despliegue el panel
     * 
     * @param slots : lista de items a desplegar
     * 
     * @version 1.0
     **/
    public void SetPopup(List<IGenericSlot> slots)
    {
        // Must be called before Init runs, since InitSlots reads this list only once there.
        this.slots = slots;
    }

    /** 
     * @see GamePopup 
     * 
     * @version 1.0 
     **/
    protected override void Init()
    {
        base.Init();

        // Resolved before InitSlots, which dereferences it even when the slot list is null.
        slotsHolder = GetSlotsHolder();

        InitSlots();

        RefreshLocalization();
    }

    /**
     * Obtiene el componente padre que sera el contenedor de los items 
     * a desplegar
     * 
     * @return UIGrid : contenedor
     * 
     * @version 1.0
     **/
    protected virtual UIGrid GetSlotsHolder()
    {
        return UnityUtils.GetComponentByName<UIGrid>(gameObject, "Panel/holder");
    }

    /**
     * Instancia y muestra en el panel los elementos de la lista de slots
     * 
     * @version 1.0
     **/
    protected virtual void InitSlots()
    {
        if(slots != null)
        {
            // Each slot starts 100 units right of the previous one, e.g. the third at x = 200; the
            // grid reposition overrides this anyway.
            Vector3 pos = Vector3.zero;
            foreach (IGenericSlot slot in slots)
            {
                CreateSlotGameObject(slot, slotsHolder.transform, pos);
                pos += Vector3.right * 100f;
            }
        }

        // Asks the UIGrid to lay out its children on its next update rather than immediately.
        slotsHolder.repositionNow = true;
    }

    /**
     * Creacion del slot a partir de un slot de datos
     * 
     * @param slot   : datos del itema a desplegar
     * @param parent : contenedor
     * @param pos    : posicion que tendra en el grid
     * 
     * @return el gameObject instanciado
     * 
     * @version 1.0
     **/
    protected virtual GameObject CreateSlotGameObject(IGenericSlot slot, Transform parent, Vector3 pos)
    {
        GameObject newSlot = (GameObject)GameObject.Instantiate(AssetsManager.LoadPrefab<GameObject>(slot.AssetPath));
        // Strips the suffix Unity adds to instantiated copies, so the slot can be found by its
        // prefab name.
        newSlot.name = newSlot.name.Replace("(Clone)", string.Empty);
        ISlotView slotView = newSlot.GetComponent<ISlotView>();
        // The prefab must carry an ISlotView component, otherwise this call fails on null.
        slotView.SetData(slot);

        newSlot.transform.parent = parent;
        newSlot.transform.localScale = Vector3.one;
        newSlot.transform.localPosition = pos;

        return newSlot;
    }
}

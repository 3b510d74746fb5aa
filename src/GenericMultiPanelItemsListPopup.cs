using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Popups;

/**
 * Popup que muestra una secuencia de items genericos adaptados a un positionado UIGrid
 **/
public class GenericMultiPanelItemsListPopup : GamePopup
{
    protected int activePanelId; //id del panel con toggle activado
    protected Dictionary<int, List<IGenericSlot>> panelSlots = new Dictionary<int, List<IGenericSlot>>(); //items a desplegar en el ui

    /** Constructor **/
    public GenericMultiPanelItemsListPopup()
    {
        BlockScreen = true;
        LayerType = PopupLayerType.UI_2D;
        CloseOnBackgroundClick = false;
        CloseButtonEnabled = false;

        // -1 matches no panel, so the first activation to 0 is never skipped as unchanged.
        activePanelId = -1;
    }

    /**
     * Propiedad calculada. Set: activa el panel y desactiva el anterior
     * 
     * @version 1.0
     **/
    public int ActivePanelId
    {
        get
        {
            return activePanelId;
        }

        set
        {
            // The setter does not store the value directly; OnActivePanelChanged hides the old
            // panel, shows the new one and records the id.
            OnActivePanelChanged(value);
        }
    }

    /**
     * Asigna lista de slots que un determinado panel del popup
     * 
     * @param panelId : panel al que se asociara la lista
     * @param slots   : lista de slots del panel solicitado
     * 
     * @version 1.0
     **/
    public void SetPanelSlots(int panelId, List<IGenericSlot> slots)
    {
        // Overwrites any list already set for this panel; it must be set before Init for every
        // panel found in the hierarchy.
        panelSlots[panelId] = slots;
    }

    /** 
     * @see GamePopup 
     * 
     * @version 1.0 
     **/
    protected override void Init()
    {
        base.Init();

        InitAllPanels();

        // Ids start at 1 in InitAllPanels, so panel 0 normally has no PanelTab object and every
        // tab is hidden until a toggle fires.
        ActivePanelId = 0;

        RefreshLocalization();
    }

    /**
     * Despliega los slots de cara referencia de panel del popup
     * 
     * @version 1.0
     **/
    protected void InitAllPanels()
    {
        // Panels are numbered from 1 and scanned in order; the scan stops at the first id with no
        // "PanelTabN/holder" grid.
        int panelId = 1;
        UIGrid slotsHolder = null;
        do
        {
            slotsHolder = GetSlotsHolder(panelId);

            if(slotsHolder != null)
            {
                InitSlots(panelId, slotsHolder);
            }

            // A toggle is looked up even for the id that ended the scan, so "TabN" one past the
            // last panel still gets the listener.
            UIToggle toggle = GetToggle(panelId);
            if(toggle != null)
            {
                EventDelegate.Add(toggle.onChange, OnTabChanged);
            }

            ++panelId;

        } while (slotsHolder != null);
    }

    /**
     * Obtiene el componente padre que sera el contenedor de los items 
     * a desplegar del panel id
     * 
     * @param panelId : id del panel a buscar
     * 
     * @return UIGrid : contenedor
     * 
     * @version 1.0
     **/
    protected virtual UIGrid GetSlotsHolder(int panelId)
    {
        return UnityUtils.GetComponentByName<UIGrid>(gameObject, "PanelTab" + panelId + "/holder");
    }

    /**
     * Obtiene el componente padre que sera el contenedor los slots del
     * panel
     * 
     * @param panelId : id del panel a buscar
     * 
     * @return UIPanel : UIPanel contenedor de los items
     * 
     * @version 1.0
     **/
    protected virtual UIPanel GetPanelHolder(int panelId)
    {
        return UnityUtils.GetComponentByName<UIPanel>(gameObject, "PanelTab" + panelId);
    }

    /**
     * Obtiene el componente padre identificado por id
     * 
     * @param id : id del toggle button
     * 
     * @return UIToggle : toggle buscado
     * 
     * @version 1.0
     **/
    protected virtual UIToggle GetToggle(int id)
    {
        return UnityUtils.GetComponentByName<UIToggle>(gameObject, "Tab" + id);
    }

    /**
     * Instancia y muestra en el panel especificado los elementos de la lista de slots
     * 
     * @param panelId     : panel al que se le asociara la lista de items
     * @param slotsHolder : contenedor de los slots
     * 
     * @version 1.0
     **/
    protected void InitSlots(int panelId, UIGrid slotsHolder)
    {
        // The indexer throws KeyNotFoundException if SetPanelSlots was not called for a panel that
        // exists in the hierarchy.
        List<IGenericSlot> slots = panelSlots[panelId];
        if(slots != null)
        {
            foreach (IGenericSlot slot in slots)
            {
                CreateSlotGameObject(slot, slotsHolder.transform);
            }
        }

        slotsHolder.repositionNow = true;
    }

    /**
     * Instancia y despliega en el panel de referencia los datos del slot
     * 
     * @param slot   : algun item con datos de interes para el contenedor del popup
     * @param parent : gameobject de referencia al panel en el popup
     * 
     * @return GameObject : recien instanciado
     * 
     * @version 1.0
     **/
    private GameObject CreateSlotGameObject(IGenericSlot slot, Transform parent)
    {
        GameObject newSlot = (GameObject)GameObject.Instantiate(AssetsManager.LoadPrefab<GameObject>(slot.AssetPath));
        ISlotView slotView = newSlot.GetComponent<ISlotView>();
        slotView.SetData(slot);

        newSlot.transform.parent = parent;
        newSlot.transform.localScale = Vector3.one;
        // All slots start at the origin and rely on the grid reposition to spread them out.
        newSlot.transform.localPosition = Vector3.zero;

        return newSlot;
    }

    /**
     * Hace visible el panel indicado y oculta el actual
     * 
     * @param newPanel : nuevo panel que sera visible
     * 
     * @version 1.0
     **/
    private void OnActivePanelChanged(int newPanel)
    {
        // Reselecting the current panel does nothing, so repeated toggle events cost nothing.
        if(newPanel == activePanelId)
        {
            return;
        }

        // Looked up by id on every change, so a missing "PanelTabN" object is simply ignored.
        UIPanel activePanel = GetPanelHolder(activePanelId);
        if (activePanel != null)
        {
            activePanel.gameObject.SetActive(false);
        }

        activePanelId = newPanel;

        activePanel = GetPanelHolder(activePanelId);
        if (activePanel != null)
        {
            activePanel.gameObject.SetActive(true);
        }
    }

    //----------- EVENTOS CALLBACK DESDE UNITY GUI -----------//

    /**
     * Cambio de pestaña del popup
     * 
     * @version 1.0
     **/
    public void OnTabChanged()
    {
        // Tab names must be "Tab" followed only by an integer, e.g. "Tab12" gives 12; any other
        // suffix makes int.Parse throw.
        int panelId = int.Parse(UIToggle.current.name.Substring("Tab".Length)); //fetch last char
        ActivePanelId = panelId;
    }
}

/*
 * Stacks layers under a parent panel. Each pushed slot gets its own panel set 15 above the
 * previous slot, or above the parent if there is none. The panels inside the slot's content are
 * renumbered just above the slot. Slots are kept per parent panel in push order.
 */
using UnityEngine;
using System.Collections.Generic;

public class LayerManager : Actor
{
	#region Vars
	
	public UIPanel hudPanel;
	public UIPanel tooltipsPanel;
	public UIPanel popupsPanel;
	public UIPanel popups3DPanel;
	public UIPanel DisabledPanel;
	public UIPanel NotVisiblePanel;
	public UIPanel NotVisible3DPanel;
	public UIPanel frontPanel;
	public UIPanel front3DPanel;
	public UIPanel errorPanel;
	public UIPanel transitionsPanel;

	#endregion

	#region Properties

    public override bool RequiresContext
    {
        get { return false; }
    }

	#endregion
	#region Var methods

    Dictionary<UIPanel, List<LayerSlot>> LayerSlots = new Dictionary<UIPanel, List<LayerSlot>>();
    /// <summary>
    /// Sorts the panels under child by their current depth and renumbers them consecutively from
    /// baseDepth, keeping their order. For example, depths 5, 2, 9 with baseDepth 31 become 2→31,
    /// 5→32, 9→33. Returns the panel count.
    /// </summary>
    private int NormalizePanelsDepth(int baseDepth, Transform child)
    {

        UIPanel[] uiPanels = child.GetComponentsInChildren<UIPanel>(true);
        
        System.Array.Sort(uiPanels, delegate(UIPanel x, UIPanel y)
                         {
                         return x.depth - y.depth;
                         }
             );

        for ( int i = 0 ; i < uiPanels.Length ; i++ )
        {
            uiPanels[i].depth = baseDepth + i;
        }
        return uiPanels.Length;
    }


    public LayerSlot PushSlot( UIPanel panel, Transform child ) 
    {
        if ( LayerSlots.ContainsKey( panel ) == false )
        {
            LayerSlots[ panel ] = new List<LayerSlot>();
        }

        List<LayerSlot> slotsForPanel = LayerSlots[ panel ];
        // The name uses the current count, so after a pop from the middle a later slot can repeat
        // an existing name.
        LayerSlot slot = new LayerSlot( "slot" + slotsForPanel.Count, panel.transform, child );

        // position the new slot depth relative to the previous slot or panel
        slot.Panel.depth = (slotsForPanel.Count <= 0 ? panel.depth : slotsForPanel[ slotsForPanel.Count - 1 ].Panel.depth) + 15;

        slotsForPanel.Add( slot );
        // Example: a parent at depth 10 with no slots gives the slot depth 25 and content panels
        // from 26 up, and the next slot gets 40. Content with up to 14 panels therefore stays
        // below the next slot.
        NormalizePanelsDepth(slot.Panel.depth + 1 , child);
        return slot;
    }

    public void PopSlot( UIPanel panel, LayerSlot slot )
    {
        if ( LayerSlots.ContainsKey(panel) == true )
        {
            slot.Destroy();
            LayerSlots[ panel ].Remove( slot );
        }
    }

    public LayerSlot GetParentSlot(UIPanel panel, Transform child)
    {
        // Only a child sitting directly under the slot's GameObject is matched. Indexing
        // LayerSlots throws KeyNotFoundException for a panel that was never pushed to.
        GameObject parent = child.parent.gameObject;

        for (int i = 0; i < LayerSlots[panel].Count; ++i)
        {
            var slot = LayerSlots[panel][i];
            if ( slot.slotGO == parent )
            {
                return slot;
            }
        }
        return null;
    }

    public class LayerSlot
    {
        public LayerSlot( string slotName, Transform parent, Transform child )
        {
            slotGO = new GameObject( slotName );
			slotGO.layer = LayerMask.NameToLayer("UI");
            slotGO.transform.parent = parent;
            slotGO.transform.localPosition = Vector3.zero;
            slotGO.transform.localScale = Vector3.one;
            
            slotGO.AddComponent<UIPanel>();
            
            this.child = child;
        }
        
        public GameObject slotGO { get; private set; }

        public UIPanel Panel
        {
            get {
                return slotGO.GetComponent<UIPanel>();
            }
        }
        
        public Transform Transform
        {
            get {
                return slotGO.transform;
            }
        }
        
        public void Destroy()
        {
            GameObject.Destroy( slotGO );
        }
        
        public void Show()
        {
            Calnorex.Commons.Utils.Unity.UnityUtils.AttachToParent( child, Transform );
        }
        
        private Transform child;
    }
    #endregion
}

using UnityEngine;
using Calnorex.Commons.Unity;

public abstract class GenericSlotView : Actor, ISlotView
{
    /**
     * Virtual Constructor
     * 
     * @version 1.0
     **/
    protected GenericSlotView()
    { }

    //------------------ METODOS ------------------//

    /**
     * Realiza todas las operaciones para asignarle los datos del
     * slot a los componentes predeterminados
     * 
     * @param slot : lo que se espera que contega el slot
     * 
     * @version 1.0
     **/
    public virtual void SetData(IGenericSlot slot)
    {
        RefreshTexts(slot);
    }


    /// <summary>
    /// The slot's GameObject must have a LocaleFiller, which fills its texts from the slot's
    /// ReplaceObj.
    /// </summary>
    protected void RefreshTexts(IGenericSlot slot) {
        this.gameObject.GetComponent<LocaleFiller>().Refresh(slot.ReplaceObj);
    }
}

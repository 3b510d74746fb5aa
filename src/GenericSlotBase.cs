using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;

/**
 * Base Class que todos los Slots genericos extienden
 * 
 * @version 1.0
 **/
public abstract class GenericSlotBase : IGenericSlot
{
    /** Constructor **/
    protected GenericSlotBase()
    { }

    //------------------ METODOS DE REFERENCIA ------------------//

    /**
     * Devuelve el path del Slot
     * 
     * @version 1.0
     **/
    public virtual string AssetPath { get { return null; } }

    /**
     * Devuelve el diccionario con replaces
     * 
     * @version 1.0
     **/
    public virtual Dictionary<string, object> ReplaceObj { get; set; }
}

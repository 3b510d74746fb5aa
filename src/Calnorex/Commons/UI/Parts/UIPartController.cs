/*
 * Base part controller whose defaults do nothing in Init and Clear, toggle its own GameObject, and
 * report an "undef" id and the GameObject name. Subclasses override these.
 */
using UnityEngine;

namespace Calnorex.Commons.UI.Parts
{
    public class UIPartController : MonoBehaviour, IUIPartController
    {
        public virtual void Init(IUIPartModel model)
        {
        }

        public virtual void Clear()
        {
        }

        public virtual bool PartEnabled
        {
            get
            {
                return gameObject.activeSelf;
            }
            set
            {
                gameObject.SetActive(value);
            }
        }
        
        public virtual string Id
        {
            get
            {
                return "undef";
            }
        }
        
        public virtual string Name
        {
            get
            {
                // Selectors and utilities sort and match parts by this name, not by Id.
                return gameObject.name;
            }
        }
    }
}

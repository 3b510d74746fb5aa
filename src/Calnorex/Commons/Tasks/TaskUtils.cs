/*
 * Turns loosely typed objects into Unity positions and transforms. GetTransform accepts a
 * Transform, any Component or a GameObject, and returns null for anything else, including null.
 * GetVector3 returns a Vector3 argument as it is, otherwise the position of the transform
 * GetTransform finds, otherwise null.
 */
using UnityEngine;

namespace Calnorex.Commons.Tasks
{
    public class TaskUtils
    {
        public static Vector3? GetVector3(object obj)
        {
            if (obj is Vector3)
            {
                return (Vector3)obj;
            }
            
            var transform = GetTransform(obj);
            if (transform != null)
            {
                return transform.position;
            }
            
            return null;
        }
        
        public static Transform GetTransform(object obj)
        {
            if (obj is Transform)
            {
                return obj as Transform;
            }
            
            if (obj is Component)
            {
                return (obj as Component).transform;
            }
            
            if (obj is GameObject)
            {
                return (obj as GameObject).transform;
            }
            
            return null;
        }    
    }
}

// Stands in for Unity Test Tools' AssertionComponent and ActionBase (namespace UnityTest): a component
// that holds one comparison, counts the checks made on it and remembers a failure.
using UnityEngine;

namespace UnityTest
{
	public class AssertionComponent : MonoBehaviour
	{
		public int checksPerformed;
		public bool hasFailed;
		public ActionBase Action;
	}

	public abstract class ActionBase
	{
		public abstract bool Compare();

		public virtual void Fail(AssertionComponent assertion)
		{
			Debug.LogError("Assertion failed on " + assertion.name);
		}
	}
}

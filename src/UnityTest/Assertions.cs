/*
 * Runs assertion checks in Unity tests. Each overload gathers AssertionComponents and passes the
 * array to one loop that compares and reports failures. The components come from the whole scene,
 * from one given component, or from those on a GameObject.
 */
using System;
using UnityEngine;

namespace UnityTest
{
    public static class Assertions
    {
        public static void CheckAssertions()
        {
            var assertions = UnityEngine.Object.FindObjectsOfType(typeof(AssertionComponent)) as AssertionComponent[];
            CheckAssertions(assertions);
        }

        public static void CheckAssertions(AssertionComponent assertion)
        {
            CheckAssertions(new[] { assertion });
        }

        public static void CheckAssertions(GameObject gameObject)
        {
            CheckAssertions(gameObject.GetComponents<AssertionComponent>());
        }

        public static void CheckAssertions(AssertionComponent[] assertions)
        {
            // Checks run only in debug builds. In other builds the call returns before any counter
            // or flag changes.
            if (!Debug.isDebugBuild)
                return;

            foreach (var assertion in assertions)
            {
                // The counter rises before the comparison, so failed checks are counted too.
                assertion.checksPerformed++;
                var success = assertion.Action.Compare();
                if (!success)
                {
                    assertion.hasFailed = true;
                    assertion.Action.Fail(assertion);
                }
            }
        }
    }
}

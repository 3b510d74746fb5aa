/*
 * Fades the alpha of one or more UIWidgets over a duration using an easing function, one step per
 * frame as a coroutine, and then sets the exact final alpha. The fields can come from two places.
 * The direct constructor fills them for a single widget. The dictionary constructor leaves them to
 * SetupData, which reads them from parameters at the start of Update and only when HasParameters
 * is true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks.Parameter;
using EZ = Calnorex.Commons.Utils.View.Easing;


namespace Calnorex.Commons.Tasks.Tween
{
    public class TweenAlphaWidgetSubTask : AbstractSubTask
    {
        /// <summary>
        /// Widgets changed together every frame; filled by the direct constructor or by SetupData.
        /// </summary>
        private UIWidget[] targets;

        private float from;
        private float to;
        private float duration;
        private EZ.Float.EaseFunction fn;

        public TweenAlphaWidgetSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        /// <summary>
        /// Fades one widget from its alpha of now to "to".
        /// </summary>
        public TweenAlphaWidgetSubTask(UIWidget target, float to, float duration, EZ.Float.EaseFunction fn) : base(null)
        {
            this.targets = new [] { target };
            // The start alpha is captured when the task is built, not when Update begins.
            this.from = target.alpha;
            this.to = to;
            this.duration = duration;
            this.fn = fn;
        }

        public override IEnumerator Update()
        {
            SetupData();    

            float totalTime = duration;
            float elapsedTime = 0;

            // Because the loop stops once elapsed time passes the duration, this final assignment
            // lands exactly on the end alpha.
            while (elapsedTime <= totalTime)
            {
                var t = elapsedTime / totalTime;
                SetTargetsAlpha(EZ.Tween(from, to, t, fn));
                elapsedTime += Time.deltaTime;
                yield return null;
            }

            SetTargetsAlpha(to);
        }

        private void SetTargetsAlpha(float alpha)
        {
            foreach (var target in targets)
            {
                target.alpha = alpha;
            }
        }

        private void SetupData()
        {
            if (HasParameters)
            {
                var target       = GetParameterValue("target");
                var includeChild = TryGetParameterValue("includeChildren", false);
                // With includeChildren, every UIWidget in the target's hierarchy is faded,
                // inactive ones included. A UIWidget target is itself part of that result.
                // UIWidget is tested first because it is also a Component.
                if (includeChild)
                {
                    if (target is UIWidget)
                    {
                        targets = (target as UIWidget).GetComponentsInChildren<UIWidget>(true);
                    }
                    else if (target is Component)
                    {
                        targets = (target as Component).GetComponentsInChildren<UIWidget>(true);
                    }
                    else if (target is GameObject)
                    {
                        targets = (target as GameObject).GetComponentsInChildren<UIWidget>(true);
                    }

                }
                else
                {
                    // Without includeChildren, only one widget is faded: the target itself, or the
                    // first UIWidget found on or under it. If the target matches none of these
                    // types, targets keeps its earlier value.
                    if (target is UIWidget)
                    {
                        targets = new []{target as UIWidget};
                    }
                    else if (target is Component)
                    {
                        targets = new []{(target as Component).GetComponentInChildren<UIWidget>(true)};
                    }
                    else if (target is GameObject)
                    {
                        targets = new []{(target as GameObject).GetComponentInChildren<UIWidget>(true)};
                    }
                }
                
                // Convert.ToSingle accepts any numeric parameter type and numeric strings.
                duration = Convert.ToSingle(GetParameterValue("duration"));
                to       = Convert.ToSingle(GetParameterValue("to"));
                from     = Convert.ToSingle(GetParameterValue("from"));

                // The easing is chosen by name, and "EaseNone" is used when no easing parameter is
                // given.
                fn = EZ.Float.EaseByType[TryGetParameterValue("easing", "EaseNone")];


            }
        }
    }
}

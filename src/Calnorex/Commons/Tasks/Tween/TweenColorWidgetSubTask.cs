/*
 * Blends a UIWidget's color linearly from one color to another over a duration, one step per frame
 * as a coroutine, and then sets the exact end color. Target, duration and colors are read from
 * parameters at the start of Update. The start color defaults to the widget's current color.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using log4net;
using UnityEngine;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Commons.Tasks.Tween
{
    public class TweenColorWidgetSubTask : AbstractSubTask
    {               
        private UIWidget target;
        private Color from;
        private Color to;
        private float duration;

        protected readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        
        public TweenColorWidgetSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public override IEnumerator Update()
        {
            SetupData();

            var totalTime = duration;
            float elapsedTime = 0;

            while (elapsedTime <= totalTime)
            {
                var t = elapsedTime / totalTime;
                // Color.Lerp clamps t to 0..1, so the blend never overshoots the end color.
                target.color = Color.Lerp(from, to, t);
                elapsedTime += Time.deltaTime;
                yield return null;
            }
            
            target.color = to; 
        }

        private void SetupData()
        {
            if (HasParameters)
            {
                var target = GetParameterValue("target");
                if (target is UIWidget)
                {
                    this.target = (target as UIWidget);
                }
                else if (target is Component)
                {
                    // The one-argument GetComponentInChildren skips inactive objects, unlike the
                    // alpha tween.
                    this.target = (target as Component).GetComponentInChildren<UIWidget>();
                }
                else if (target is GameObject)
                {
                    this.target = (target as GameObject).GetComponentInChildren<UIWidget>();
                }
                this.duration = GetParameterValue<float>("duration");
                // Must follow target resolution, since the default start color is read from the
                // resolved widget.
                this.from = TryGetParameterValue<Color>("from", this.target.color);
                this.to = GetParameterValue<Color>("to");
            }
        }
    }
}

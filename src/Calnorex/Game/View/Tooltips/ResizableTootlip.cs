/*
 * Widens a tooltip label in 100-unit steps, once per frame, until its processed text is as long as
 * its raw text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Calnorex.Game.View.Tooltips
{
	public class ResizableTootlip : Actor
	{
		public UILabel LabelTarget;
		
		private int maxChars;
		
		protected override void Init()
		{
			base.Init ();
			// A processed text shorter than the raw text means the label cut it off, so Init
			// widens once at once and the coroutine continues while that still holds.
			if(LabelTarget.processedText.Length < LabelTarget.text.Length)
			{
				LabelTarget.width = LabelTarget.width + 100;
				StartCoroutine(Resize());
			}
		}

		protected IEnumerator Resize()
		{
			while(LabelTarget.processedText.Length < LabelTarget.text.Length)
			{
				LabelTarget.width = LabelTarget.width + 100;
				yield return null;
			}
		}

	}
}

/*
 * A task that calls Success on its first Update step and then yields once.
 */
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Injection;

namespace Calnorex.Commons.Tasks.Misc
{
	public class Dummy: AbstractTask 
	{
		public Dummy ()	{}	
		
		public override IEnumerator Update()
		{
			Success();
			yield return null;
		}
	}
}

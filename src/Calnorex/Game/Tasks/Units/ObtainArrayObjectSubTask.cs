/*
 * Reads the "array" and "index" parameters and, when index is below the array length, writes that
 * element to the "result" parameter; a larger index leaves result unchanged. AtOnce returns true
 * and Update yields once.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;


namespace Calnorex.Game.Tasks.Units
{
	public class ObtainArrayObjectSubTask : AbstractSubTask
	{
		
		
		
		public ObtainArrayObjectSubTask( Dictionary<string, ITaskParameter> parameters ) : base( parameters )
		{
		}
		
		public override bool AtOnce()
		{
			return true;
		}
		
		public override IEnumerator Update()
		{
			object[] array = GetParameterValue<object[]>( "array" );
			int index = GetParameterValue<int>( "index" );
			
			if( index < array.Length )
			{
				TrySetParameterValue( "result", array[ index ] );
			}
			
			yield return null;
		}
	}
}

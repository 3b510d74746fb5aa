/*
 * Holds a parameter name, fixed at construction and readable only through Name.
 */
namespace Calnorex.Commons.Models.Tasks.Definitions
{
	public class AbstractTaskParameterDefinition
	{
		private string name;
		
		public AbstractTaskParameterDefinition (string name)
		{
			this.name = name;
		}

		public string Name {
			get {
				return name;
			}
		}
	}
}

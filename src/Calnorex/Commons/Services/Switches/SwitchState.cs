namespace Calnorex.Commons.Services.Switches
{
	/// <summary>
	/// The value of a switch and where it was found.
	/// </summary>
	public class SwitchState
	{
		public SwitchState(string name, bool enabled, SwitchDefined defined)
		{
			Name = name;
			Enabled = enabled;
			Defined = defined;
		}

		public string Name { get; private set; }

		public bool Enabled { get; private set; }

		public SwitchDefined Defined { get; private set; }

		public override string ToString()
		{
			return string.Format("[Switch {0}={1} ({2})]", Name, Enabled, Defined);
		}
	}
}

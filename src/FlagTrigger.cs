/// <summary>
/// Holds one public boolean flag that callers set and read directly.
/// </summary>
public class FlagTrigger
{

	public bool Flag;

}

/// <summary>
/// Marks a view that takes its turn among the views competing for the same place on screen.
/// </summary>
public interface ViewPrioritizable
{
}

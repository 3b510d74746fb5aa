/// <summary>
/// The controller of a war machine; the siege interaction strategy acts on it.
/// </summary>
public class CombatSiegeUnitController : CombatUnitController
{
}

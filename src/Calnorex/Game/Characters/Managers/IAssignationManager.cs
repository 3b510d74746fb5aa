/*
 * Declares managers that pair characters with assignable items. The base holds naming,
 * availability checks and unassigning. The generic interface adds typed lookup, assignment and an
 * out-parameter query.
 */
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Characters.Controller;

namespace Calnorex.Game.Characters.Managers
{
	public interface IBaseAssignationManager
	{
		string Name { get; set; }
		bool HasItemAvailable();
		bool HasAssignation(CharacterActorController character);
		void Unassign(CharacterActorController Character);
	}

	public interface IAssignationManager<T> : IBaseAssignationManager
	{
		T GetItemAvailable();
		T Assign(CharacterActorController character);
		bool GetAssignation(CharacterActorController character, out T assignation);
		bool HasAssignation(T obj);
	}
}

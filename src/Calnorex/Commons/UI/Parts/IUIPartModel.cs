/*
 * Typed model lookup: test for, get, or try-get a model of type T.
 */
namespace Calnorex.Commons.UI.Parts
{
    public interface IUIPartModel
	{
		bool HasModel<T>();

		T GetModel <T> ();

		bool TryGetModel<T> (out T model);
	}
}

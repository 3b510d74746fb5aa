/*
 * Wraps an arbitrary model object so a part can test for it and read it as a given type.
 */
namespace Calnorex.Commons.UI.Parts
{
    public class UIPartModelWrapper : IUIPartModel
    {
        protected object Model;

        public UIPartModelWrapper(object model)
        {
            Model = model;
        }

        public bool HasModel<T>() { return Model is T; }

        public T GetModel<T>()
        {
            return (T)Model;
        }

        public bool TryGetModel<T>(out T model)
        {
            // If the type check fails, model keeps the default, for example null for reference
            // types.
            model = default(T);
            if (HasModel<T>())
            {
                model = GetModel<T>();
                return true;
            }
            return false;
        }
    }
}

/*
 * Abstract loading task whose update runs the subclass's skins parser. Each subclass supplies the
 * parser, and Update fetches it on every call and hands Parse's enumerator straight back to the
 * loader.
 */
using System.Collections;
using Calnorex.Commons.Skins.Parsers;

namespace Calnorex.Commons.Loading
{
    public abstract class UISkinsLoadingTask : BaseLoadingTask
    {
        protected abstract UISkinsParser GetParser();

        public UISkinsLoadingTask() : base(1) {}

        public UISkinsLoadingTask(float weight) : base(weight) {}

        public override IEnumerator Update()
        {
            return GetParser().Parse();
        }
    }
}

/*
 * Event named INCREASE_STORAGE whose target is a resource code.
 */
using Calnorex.Commons.Events;

namespace Calnorex.Game.Events.Stocks
{
    public class IncreaseStorageEventArgs : BasicEventArgs
    {
        /// <summary>
        /// The parameterless form leaves ResourceCode at 0 until it is set through the public
        /// setter.
        /// </summary>
        public IncreaseStorageEventArgs()
        {}
        
        public override string Name { get { return "INCREASE_STORAGE"; } }
        public int ResourceCode { get; set; }
        public override object TargetId { get { return ResourceCode; } }

        public IncreaseStorageEventArgs(int resourceCode)
        {
            ResourceCode = resourceCode;
        }
    }
}

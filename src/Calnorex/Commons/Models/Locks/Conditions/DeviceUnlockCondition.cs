namespace Calnorex.Commons.Models.Locks.Conditions
{
    /// <summary>
    /// Met on devices with at least the given memory, texture size and processors (lock "device");
    /// a missing value allows any.
    /// </summary>
    public class DeviceUnlockCondition : IUnlockCondition
    {
        public DeviceUnlockCondition(int? systemMemory, int? graphicsMemory, int? maxTextureSize, int? processorCount, int? processorFrequency)
        {
            SystemMemory = systemMemory;
            GraphicsMemory = graphicsMemory;
            MaxTextureSize = maxTextureSize;
            ProcessorCount = processorCount;
            ProcessorFrequency = processorFrequency;
        }

        public string Name
        {
            get { return "device"; }
        }

        public int? SystemMemory { get; private set; }

        public int? GraphicsMemory { get; private set; }

        public int? MaxTextureSize { get; private set; }

        public int? ProcessorCount { get; private set; }

        public int? ProcessorFrequency { get; private set; }
    }
}

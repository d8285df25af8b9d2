namespace XBEliteWPF.Infrastructure
{
    /// <summary>
    /// Per-layer maximum deflection for the left and right virtual sticks, for the main layer and
    /// four shift layers.
    /// </summary>
    public struct MaxDeflectionData
    {
        public ushort VirtualLeftStickMaxDeflectionMain;
        public ushort VirtualLeftStickMaxDeflectionShift1;
        public ushort VirtualLeftStickMaxDeflectionShift2;
        public ushort VirtualLeftStickMaxDeflectionShift3;
        public ushort VirtualLeftStickMaxDeflectionShift4;
        public ushort VirtualRightStickMaxDeflectionMain;
        public ushort VirtualRightStickMaxDeflectionShift1;
        public ushort VirtualRightStickMaxDeflectionShift2;
        public ushort VirtualRightStickMaxDeflectionShift3;
        public ushort VirtualRightStickMaxDeflectionShift4;

        /// <summary>
        /// A struct's fields start at zero, so call this before use; 32768 is the default passed to
        /// all ten fields.
        /// </summary>
        public void InitMaxDeflectionData(ushort maxDeflection = 32768)
        {
            VirtualLeftStickMaxDeflectionMain = maxDeflection;
            VirtualLeftStickMaxDeflectionShift1 = maxDeflection;
            VirtualLeftStickMaxDeflectionShift2 = maxDeflection;
            VirtualLeftStickMaxDeflectionShift3 = maxDeflection;
            VirtualLeftStickMaxDeflectionShift4 = maxDeflection;
            VirtualRightStickMaxDeflectionMain = maxDeflection;
            VirtualRightStickMaxDeflectionShift1 = maxDeflection;
            VirtualRightStickMaxDeflectionShift2 = maxDeflection;
            VirtualRightStickMaxDeflectionShift3 = maxDeflection;
            VirtualRightStickMaxDeflectionShift4 = maxDeflection;
        }
    }
}

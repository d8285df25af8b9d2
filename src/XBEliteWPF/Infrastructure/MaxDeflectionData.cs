/*
 * Stores maximum deflection limits for the virtual left and right sticks in two shapes: ten fixed
 * fields covering a main layer and four shift layers, and lists indexed by layer that also carry
 * gyro limits. Each shape has its own InitMaxDeflectionData overload and neither fills the other,
 * so code reading the lists needs the layer-count overload called first; until then they are null.
 */
using System.Collections.Generic;
using System.Linq;

namespace XBEliteWPF.Infrastructure
{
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
        /// Writes the same value into all ten fields; a call with no argument sets each to 32768.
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

        /// <summary>
        /// The profile compiler's per-layer form: one entry per layer (index = layer) for each
        /// virtual stick and for the virtual gyro. Filled by InitMaxDeflectionData(layerTotal, ...).
        /// </summary>
        public List<ushort> VirtualLeftStickMaxDeflection;
        public List<ushort> VirtualRightStickMaxDeflection;
        public List<ushort> VirtualGyroMaxDeflection;
        public List<ushort> VirtualGyroInitialDeflection;
        /// <summary>
        /// Copying this struct copies these list references, so both copies share and change the
        /// same lists.
        /// </summary>
        public List<ushort> VirtualGyroMultiplierX;

        /// <summary>
        /// Gives every one of the layerTotal layers the same limits; the gyro defaults are those of
        /// a new VirtualGyroSettings (max 50, initial 1, multiplier 300).
        /// </summary>
        public void InitMaxDeflectionData(int layerTotal, ushort stickMaxDeflection = 32768, ushort gyroMaxDeflection = 50,
            ushort gyroInitialDeflection = 1, ushort gyroMultiplierX = 300)
        {
            // Enumerable.Repeat gives layerTotal equal entries: InitMaxDeflectionData(3) makes the
            // stick lists [32768, 32768, 32768] and the gyro lists [50, 50, 50], [1, 1, 1] and
            // [300, 300, 300]; 0 gives empty lists and a negative count throws
            // ArgumentOutOfRangeException. Each list is a fresh instance.
            VirtualLeftStickMaxDeflection = Enumerable.Repeat(stickMaxDeflection, layerTotal).ToList();
            VirtualRightStickMaxDeflection = Enumerable.Repeat(stickMaxDeflection, layerTotal).ToList();
            VirtualGyroMaxDeflection = Enumerable.Repeat(gyroMaxDeflection, layerTotal).ToList();
            VirtualGyroInitialDeflection = Enumerable.Repeat(gyroInitialDeflection, layerTotal).ToList();
            VirtualGyroMultiplierX = Enumerable.Repeat(gyroMultiplierX, layerTotal).ToList();
        }
    }
}

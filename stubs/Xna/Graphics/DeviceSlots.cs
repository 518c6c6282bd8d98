// Stand-in for XNA Framework 1.0: the device's numbered slots (sampler states, clip planes, vertex streams).
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    public class DeviceSlots<T>
    {
        protected readonly T[] slots;

        internal DeviceSlots(int count, Func<T> create)
        {
            slots = new T[count];
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i] = create();
            }
        }

        public T this[int index]
        {
            get { return slots[index]; }
        }
    }
}

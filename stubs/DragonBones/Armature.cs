// Stand-in of the DragonBones runtime (not the real runtime): armature, slots and clock as plain holders.
using System.Collections.Generic;

namespace DragonBones
{
    public class Armature
    {
        private readonly Dictionary<string, Slot> _slots = new Dictionary<string, Slot>();
        public readonly Animation animation = new Animation();

        /// <summary>
        /// The same slot object for a name every time.
        /// </summary>
        public Slot GetSlot(string name)
        {
            Slot slot;
            if (!_slots.TryGetValue(name, out slot))
            {
                slot = new UnitySlot { name = name };
                _slots[name] = slot;
            }

            return slot;
        }
    }

    public class Slot
    {
        public string name;
        public string displayController;
        public int displayIndex;
    }

    public class UnitySlot : Slot
    {
    }

    public class WorldClock
    {
    }
}

/*
 * Struct bundling a proxy UnitySlot with lists of slots and CombineInstance values; its copies
 * share the same lists.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DragonBones
{
    public struct CombineMeshInfo
    {
        public UnitySlot proxySlot;
        public List<CombineInstance> combines;
        public List<UnitySlot> slots;
    }
}

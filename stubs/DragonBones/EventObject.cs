// Stand-in of the DragonBones runtime (not the real runtime): the event the armature sends to its listeners.
namespace DragonBones
{
    public class EventObject
    {
        public const string COMPLETE = "complete";

        public string type;
        public Armature armature;
        public AnimationState animationState;
    }
}

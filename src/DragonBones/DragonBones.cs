/*
 * Declares the enums used across the DragonBones namespace for actions, fade-out, armatures,
 * blending, bounding boxes, displays, offsets, sorting, timelines and tweens. Several set explicit
 * values, so their numbers stay fixed whatever order the members are listed in.
 */
namespace DragonBones
{
    public enum ActionType
    {
        Play = 0,
        Frame = 10,
        Sound = 11
    }


    public enum AnimationFadeOutMode
    {
        None,
        SameLayer,
        SameGroup,
        SameLayerAndGroup,
        All,
        Single
    }

    public enum ArmatureType
    {
        None = -1,
        Armature = 0,
        MovieClip = 1,
        Stage = 2
    }

    public enum BlendMode
    {
        Normal,
        Add,
        Alpha,
        Darken,
        Difference,
        Erase,
        HardLight,
        Invert,
        Layer,
        Lighten,
        Multiply,
        Overlay,
        Screen,
        Subtract
    }

    public enum BoundingBoxType
    {
        None = -1,
        Rectangle = 0,
        Ellipse = 1,
        Polygon = 2
    }

    public enum DisplayType
    {
        None = -1, 
        Image = 0, 
        Armature = 1, 
        Mesh = 2, 
        BoundingBox = 3,
        Path = 4
    }

    public enum OffsetMode
    {
        None,
        Additive,
        Override
    }

    /// <summary>
    /// Values are single bits, so codes combine with OR: Left | Top is 5, and InSide, 0, has no bit
    /// set.
    /// </summary>
    internal enum OutCode
    {
        InSide = 0,
        Left = 1,
        Right = 2,
        Top = 4,
        Bottom = 8
    }

    public enum SortingMode
    {
        SortByZ = 0,
        SortByOrder = 1
    }

    

    /// <summary>
    /// Values group by tens: 0–1 general, 10–13 bone, 20–22 slot, 30 constraint, 40–41 animation.
    /// </summary>
    public enum TimelineType
    {
        Action = 0,
        ZOrder = 1,
        BoneAll = 10, 
        BoneTranslate = 11,
        BoneRotate = 12,
        BoneScale = 13,
        SlotDisplay = 20,
        SlotColor = 21,
        SlotDeform = 22,
        IKConstraint = 30,
        AnimationTime = 40,
        AnimationWeight = 41
    }

    internal enum TweenState
    {
        None,
        Once,
        Always
    }

    public enum TweenType
    {
        None,
        Line,
        Curve,
        QuadIn,
        QuadOut,
        QuadInOut,
    }
}

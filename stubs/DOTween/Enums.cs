// Replacement for the DOTween library (DG.Tweening): the enums and delegate types that tweens take.
namespace DG.Tweening {
    public delegate void TweenCallback();

    /// <summary>Robert Penner's easing equations by name.</summary>
    public enum Ease {
        Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce
    }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast, LocalAxisAdd }

    public enum PathType { Linear, CatmullRom }

    /// <summary>Only matters for look-at orientation, which this replacement doesn't do.</summary>
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
}

namespace DG.Tweening.Core {
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

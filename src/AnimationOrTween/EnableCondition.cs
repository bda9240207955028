using UnityEngine;

namespace AnimationOrTween
{
    /// <summary>
    /// This enum is introduced for the purpose of enabling then playing a tweener.
    /// Note that it only applies to forward play.
    /// </summary>

    public enum EnableCondition
    {
        DoNothing = 0,
        /// <summary>
        /// Explicit values keep existing numbers stable if members are reordered.
        /// </summary>
        EnableThenPlay = 1,
        IgnoreDisabledState = 2,// Ignore objects that are still disabled (through DisableCondition.DisableAfterReverse)
    }
}

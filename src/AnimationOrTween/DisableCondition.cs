using UnityEngine;

namespace AnimationOrTween
{
    /// <summary>
    /// Objects can be disabled after animation is finished based on this value.
    /// </summary>

    public enum DisableCondition
    {
        /// <summary>
        /// Signed like Direction: -1 reverse, 0 never, 1 forward.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }
}

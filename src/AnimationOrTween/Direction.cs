namespace AnimationOrTween
{
    /// <summary>
    /// Direction the animation is heading.
    /// </summary>

    public enum Direction
    {
        /// <summary>
        /// Signed like DisableCondition: negative means reverse, positive means forward.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }
}

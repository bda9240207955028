namespace AnimationOrTween
{
    /// <summary>
    /// Different ways of triggering a tween.
    /// </summary>

    public enum Trigger
    {
        /// <summary>
        /// Values are implicit by position, so append new triggers at the end.
        /// </summary>
        OnClick,
        OnHover,
        OnPress,
        OnHoverTrue,
        OnHoverFalse,
        OnPressTrue,
        OnPressFalse,
        OnActivate,
        OnActivateTrue,
        OnActivateFalse,
        OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse,
    }
}

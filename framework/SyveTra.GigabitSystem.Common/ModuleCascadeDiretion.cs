namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// The direction in which a cabinet's modules are cascaded.
    /// </summary>
    public enum ModuleCascadeDiretion
    {
        LeftToRight = 0,
        RightToLeft = 1,
        TopToBottom = 2,
        BottomToTop = 3,
    }
}

namespace Pages.Minigames.IntelSort.Cards
{
    /// <summary>
    /// Side a regular card is dragged to; each card type requires one of them.
    /// </summary>
    public enum RegularCardAction
    {
        DragLeft,
        DragRight
    }
}

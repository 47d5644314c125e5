/// <summary>The parts of the store's promotional look.</summary>
public enum PromoBuyCoinStyleKind
{
    NONE,
    BACKGROUND,
    KANBAN_GIRL,
}

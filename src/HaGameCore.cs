/// <summary>
/// G05 bonus core: the same tile-pick game as G11's MarcoPolo_GameCore (stages of items, an actor
/// that opens the picked item, picks left and total win); its items (HaItem) report here.
/// </summary>
public class HaGameCore : MarcoPolo_GameCore
{
}

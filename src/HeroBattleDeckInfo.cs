/// <summary>
/// The deck of the hero battle mode; it keeps its heroes as any deck does.
/// </summary>
public class HeroBattleDeckInfo : DeckInfo
{
}

/// <summary>
/// The abilities a level can offer; the names match the level config's ability flags.
/// </summary>
public enum AbilitiesGrop
{
    QuickLikeABunny,
    TurnUpTheHeat,
    MoneyMakeMoney
}

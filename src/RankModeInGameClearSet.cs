/// <summary>
/// Ranking mode's clear panel: the same progress, coins and crowns as the game-over panel.
/// </summary>
public class RankModeInGameClearSet : RankModeInGameFailset
{
}

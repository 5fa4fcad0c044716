/// <summary>
/// Lists the game's menu screens; GM_MAX equals their count, 5.
/// </summary>
public enum GAME_MENU
{
    GM_TITLE,
    GM_LEADERBOARDS,
    GM_PAUSE,
    GM_GAMEPLAY,
    GM_GAMEOVER,
    GM_MAX,
}

// Stand-in for the Google Play Games plug-in: AdManager and DeathCounterScript import its namespace
// but call nothing of it; their reports go through UnityEngine.Social.
namespace GooglePlayGames
{
    public class PlayGamesPlatform { }
}

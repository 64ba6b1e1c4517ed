/// <summary>
/// Build indices of the scenes AdManager tells apart, in the build order: Authentication (0),
/// Main, Shop, SinglePlay, MultiPlay (4), Admin. No result scene is in the build.
/// </summary>
public enum SceneType
{
    TITLE = 0,
    GAME = 4,
    RESULT = 6
}

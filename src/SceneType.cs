/// <summary>
/// Kinds of scene: none, menu or in-game.
/// </summary>
public enum SceneType {
    None = 0,
    Menu = 1,
    InGame = 2,
}

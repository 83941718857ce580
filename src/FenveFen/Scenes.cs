namespace FenveFen
{
    /// <summary>
    /// The scenes that can be switched to; each value is the scene's name.
    /// </summary>
    public enum Scenes
    {
        MainMenu,
        StartAnimCut,
        Map,
        PirateSwamp,
        Game2,
        Game3,
        GameOver,
        Shop
    }
}

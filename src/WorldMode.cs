namespace Syravia.BlockWorld
{
    /// <summary>
    /// How a world is played.
    /// </summary>
    public enum WorldMode
    {
        Mode_Survival,
        Mode_Creative,
        Mode_Gem_Explorer
    }
}

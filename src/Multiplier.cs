namespace Assets.Scripts
{
    /// <summary>
    /// The score multiplier that the current combo reaches.
    /// </summary>
    public enum Multiplier
    {
        None,
        Multiplier1,
        Multiplier2,
        Multiplier3
    }
}

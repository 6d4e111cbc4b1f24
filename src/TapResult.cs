namespace Assets.Scripts
{
    /// <summary>
    /// How a tap is judged by its distance to the tap strip.
    /// </summary>
    public enum TapResult
    {
        Perfect,
        Great,
        Good,
        Miss
    }
}

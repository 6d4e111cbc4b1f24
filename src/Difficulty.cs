namespace Assets.Scripts
{
    /// <summary>
    /// A song's difficulty; each has its own falling speed, rank and score.
    /// </summary>
    public enum Difficulty
    {
        Easy,
        Medium,
        Hard
    }
}

namespace Assets.Scripts
{
    /// <summary>
    /// Declared best first with F last: Song compares ranks by value, and Song and GameResultView
    /// index their arrays by it.
    /// </summary>
    public enum Rank
    {
        S,
        A,
        B,
        C,
        F
    }
}

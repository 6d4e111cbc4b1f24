namespace Assets.Scripts
{
    /// <summary>
    /// A chart entry's kind: one strip, two strips at once, or a note held from its first to its
    /// last circle.
    /// </summary>
    public enum NoteType
    {
        Single,
        Double,
        Long
    }
}

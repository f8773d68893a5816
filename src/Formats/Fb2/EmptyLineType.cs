namespace EvmeVio.eBookReader.Formats.Fb2
{
    /// <summary>
    /// An empty-line, which holds nothing.
    /// </summary>
    public class EmptyLineType
    {
    }
}

using System.Xml.Linq;

namespace EvmeVio.eBookReader.Formats.Fb2
{
    /// <summary>
    /// Text in a named style, or struck through, sub, sup or code.
    /// </summary>
    public class NamedStyleType : StyleType
    {
        public NamedStyleType(XElement element)
            : base(element)
        {
        }
    }
}

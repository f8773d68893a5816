using System.Xml.Linq;

namespace EvmeVio.eBookReader.Formats.Fb2
{
    /// <summary>
    /// A link, a; only its content is read.
    /// </summary>
    public class LinkType : StyleType
    {
        public LinkType(XElement element)
            : base(element)
        {
        }
    }
}

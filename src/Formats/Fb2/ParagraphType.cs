using System.Xml.Linq;

namespace EvmeVio.eBookReader.Formats.Fb2
{
    /// <summary>
    /// A paragraph, subtitle or poem line.
    /// </summary>
    public class ParagraphType : StyleType
    {
        public ParagraphType(XElement element)
            : base(element)
        {
        }
    }
}

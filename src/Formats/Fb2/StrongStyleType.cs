/*
 * Marks strong content as its own type; the StyleType constructor reads its inline nodes.
 */
using System.Xml.Linq;

namespace EvmeVio.eBookReader.Formats.Fb2
{
    /// <summary>
    /// Strong, bold text.
    /// </summary>
    public class StrongStyleType : StyleType
    {
        public StrongStyleType(XElement element)
            : base(element)
        {
        }
    }
}

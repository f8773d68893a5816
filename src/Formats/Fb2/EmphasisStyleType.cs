/*
 * Marks emphasis content as its own type; the StyleType constructor reads its inline nodes.
 */
using System.Xml.Linq;

namespace EvmeVio.eBookReader.Formats.Fb2
{
    /// <summary>
    /// Emphasised, italic text.
    /// </summary>
    public class EmphasisStyleType : StyleType
    {
        public EmphasisStyleType(XElement element)
            : base(element)
        {
        }
    }
}

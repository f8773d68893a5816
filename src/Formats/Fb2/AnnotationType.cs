using System.Collections.Generic;
using System.Xml.Linq;

namespace EvmeVio.eBookReader.Formats.Fb2
{
    /// <summary>
    /// A section's annotation: its content in order.
    /// </summary>
    public class AnnotationType
    {
        public AnnotationType(XElement element)
        {
            this.Content = FictionBook2.Blocks(element.Elements(), "p", "subtitle", "poem", "cite", "empty-line");
        }

        public IList<object> Content { get; private set; }
    }
}

using System.Collections.Generic;
using System.Xml.Linq;

namespace EvmeVio.eBookReader.Formats.Fb2
{
    /// <summary>
    /// A title: its paragraphs and empty lines in order.
    /// </summary>
    public class TitleType
    {
        public TitleType(XElement element)
        {
            this.Content = FictionBook2.Blocks(element.Elements(), "p", "empty-line");
        }

        public IList<object> Content { get; private set; }
    }
}

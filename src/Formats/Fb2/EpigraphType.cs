using System.Collections.Generic;
using System.Xml.Linq;

namespace EvmeVio.eBookReader.Formats.Fb2
{
    /// <summary>
    /// An epigraph: its content in order, then its text authors.
    /// </summary>
    public class EpigraphType
    {
        public EpigraphType(XElement element)
        {
            this.Content = FictionBook2.Blocks(element.Elements(), "p", "poem", "cite", "empty-line");
            this.TextAuthors = FictionBook2.Children(element, "text-author", e => new TextFieldType(e));
        }

        public IList<object> Content { get; private set; }
        public IList<TextFieldType> TextAuthors { get; private set; }
    }
}

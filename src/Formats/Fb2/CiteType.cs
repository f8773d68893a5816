using System.Collections.Generic;
using System.Xml.Linq;

namespace EvmeVio.eBookReader.Formats.Fb2
{
    /// <summary>
    /// A cite: its content in order, then its text authors.
    /// </summary>
    public class CiteType
    {
        public CiteType(XElement element)
        {
            this.Content = FictionBook2.Blocks(element.Elements(), "p", "subtitle", "poem", "empty-line");
            this.TextAuthors = FictionBook2.Children(element, "text-author", e => new TextFieldType(e));
        }

        public IList<object> Content { get; private set; }
        public IList<TextFieldType> TextAuthors { get; private set; }
    }
}

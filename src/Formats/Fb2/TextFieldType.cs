using System.Xml.Linq;

namespace EvmeVio.eBookReader.Formats.Fb2
{
    /// <summary>
    /// An element that holds plain text, such as book-title, first-name or text-author.
    /// </summary>
    public class TextFieldType
    {
        public TextFieldType(XElement element)
        {
            this.Value = element.Value;
        }

        public string Value { get; private set; }
    }
}

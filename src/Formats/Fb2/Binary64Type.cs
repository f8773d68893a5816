using System.Xml.Linq;

namespace EvmeVio.eBookReader.Formats.Fb2
{
    /// <summary>
    /// A binary, such as an image, kept as its base64 text.
    /// </summary>
    public class Binary64Type
    {
        public Binary64Type(XElement element)
        {
            this.Id = (string)element.Attribute("id");
            this.ContentType = (string)element.Attribute("content-type");
            this.Value = element.Value;
        }

        public string Id { get; private set; }
        public string ContentType { get; private set; }
        public string Value { get; private set; }
    }
}

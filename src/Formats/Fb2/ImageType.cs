using System.Xml.Linq;

namespace EvmeVio.eBookReader.Formats.Fb2
{
    /// <summary>
    /// An image that refers to a binary by its href, such as "#cover.jpg".
    /// </summary>
    public class ImageType
    {
        public ImageType(XElement element)
        {
            this.Reference = (string)element.Attribute(FictionBook2.XLink + "href");
        }

        public string Reference { get; private set; }
    }
}

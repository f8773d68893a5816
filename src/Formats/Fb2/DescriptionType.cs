using System.Xml.Linq;

namespace EvmeVio.eBookReader.Formats.Fb2
{
    /// <summary>
    /// The book's description; only its title-info is read.
    /// </summary>
    public class DescriptionType
    {
        public DescriptionType(XElement element)
        {
            this.TitleInfo = FictionBook2.Child(element, "title-info", e => new TitleInfoType(e));
        }

        public TitleInfoType TitleInfo { get; private set; }
    }
}

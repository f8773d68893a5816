using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace EvmeVio.eBookReader.Formats.Fb2
{
    /// <summary>
    /// The title-info of a description: the book's title, its authors in order and the images of
    /// its coverpage.
    /// </summary>
    public class TitleInfoType
    {
        public TitleInfoType(XElement element)
        {
            this.BookTitle = FictionBook2.Child(element, "book-title", e => new TextFieldType(e));
            this.Authors = FictionBook2.Children(element, "author", e => new AuthorType(e));
            this.Coverpage = element.Elements(FictionBook2.Ns + "coverpage")
                .Elements(FictionBook2.Ns + "image")
                .Select(e => new ImageType(e))
                .ToList();
        }

        public TextFieldType BookTitle { get; private set; }
        public IList<AuthorType> Authors { get; private set; }
        public IList<ImageType> Coverpage { get; private set; }
    }
}

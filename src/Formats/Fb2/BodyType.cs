/*
 * Reads the body's child elements through the shared FictionBook2 helpers. The first image and
 * title become objects, or null when absent. Every epigraph and section becomes a list in document
 * order, empty when there are none.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace EvmeVio.eBookReader.Formats.Fb2
{
    /// <summary>
    /// A body of the book, the main text or its notes.
    /// </summary>
    public class BodyType
    {
        public BodyType(XElement element)
        {
            // Unlike SectionType, the body takes its first image child wherever it stands among
            // the children.
            this.Image = FictionBook2.Child(element, "image", e => new ImageType(e));
            this.Title = FictionBook2.Child(element, "title", e => new TitleType(e));
            this.Epigraphs = FictionBook2.Children(element, "epigraph", e => new EpigraphType(e));
            // Each SectionType builds its own child sections, so the whole section tree is read
            // here.
            this.Sections = FictionBook2.Children(element, "section", e => new SectionType(e));
        }

        public ImageType Image { get; private set; }
        public TitleType Title { get; private set; }
        public IList<EpigraphType> Epigraphs { get; private set; }
        public IList<SectionType> Sections { get; private set; }
    }
}

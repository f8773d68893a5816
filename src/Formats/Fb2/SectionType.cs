using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace EvmeVio.eBookReader.Formats.Fb2
{
    /// <summary>
    /// A section: its title, epigraphs, image and annotation, then either child sections or its
    /// content.
    /// </summary>
    public class SectionType
    {
        public SectionType(XElement element)
        {
            this.Title = FictionBook2.Child(element, "title", e => new TitleType(e));
            this.Epigraphs = FictionBook2.Children(element, "epigraph", e => new EpigraphType(e));

            // The section's own image is one that comes before all but the title and epigraphs;
            // the images after it belong to the content.
            XElement first = element.Elements().FirstOrDefault(
                e => e.Name != FictionBook2.Ns + "title" && e.Name != FictionBook2.Ns + "epigraph");
            XElement image = (first != null && first.Name == FictionBook2.Ns + "image") ? first : null;
            this.Image = (image == null) ? null : new ImageType(image);

            this.Annotation = FictionBook2.Child(element, "annotation", e => new AnnotationType(e));
            this.Sections = FictionBook2.Children(element, "section", e => new SectionType(e));
            this.Content = FictionBook2.Blocks(element.Elements().Where(e => e != image),
                "p", "subtitle", "poem", "cite", "empty-line", "image");
        }

        public TitleType Title { get; private set; }
        public IList<EpigraphType> Epigraphs { get; private set; }
        public ImageType Image { get; private set; }
        public AnnotationType Annotation { get; private set; }
        public IList<SectionType> Sections { get; private set; }
        public IList<object> Content { get; private set; }
    }
}

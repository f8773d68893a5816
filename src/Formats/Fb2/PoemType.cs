/*
 * Reads a poem's direct children through the FictionBook2 helpers. Title and date are the first
 * such child, or null when absent. Epigraphs, stanzas and text authors are lists in document
 * order, empty when absent. Each list holds one kind only, so their order relative to each other
 * is not kept.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace EvmeVio.eBookReader.Formats.Fb2
{
    /// <summary>
    /// A poem: its title, epigraphs, stanzas, text authors and date.
    /// </summary>
    public class PoemType
    {
        public PoemType(XElement element)
        {
            this.Title = FictionBook2.Child(element, "title", e => new TitleType(e));
            this.Epigraphs = FictionBook2.Children(element, "epigraph", e => new EpigraphType(e));
            this.Stanzas = FictionBook2.Children(element, "stanza", e => new StanzaType(e));
            this.TextAuthors = FictionBook2.Children(element, "text-author", e => new TextFieldType(e));
            // A date is taken wherever it stands among the children, and DateType keeps its text
            // unparsed.
            this.Date = FictionBook2.Child(element, "date", e => new DateType(e));
        }

        public TitleType Title { get; private set; }
        public IList<EpigraphType> Epigraphs { get; private set; }
        public IList<StanzaType> Stanzas { get; private set; }
        public IList<TextFieldType> TextAuthors { get; private set; }
        public DateType Date { get; private set; }
    }
}

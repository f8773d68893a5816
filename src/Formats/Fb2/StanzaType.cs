/*
 * Reads one stanza: its first title and first subtitle, or null when absent, and every v line in
 * order.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace EvmeVio.eBookReader.Formats.Fb2
{
    /// <summary>
    /// A stanza of a poem: its title, subtitle and lines.
    /// </summary>
    public class StanzaType
    {
        public StanzaType(XElement element)
        {
            this.Title = FictionBook2.Child(element, "title", e => new TitleType(e));
            // Subtitle and lines both become ParagraphType, so each holds inline content.
            this.Subtitle = FictionBook2.Child(element, "subtitle", e => new ParagraphType(e));
            // A stanza with no v gives an empty list, not null.
            this.Lines = FictionBook2.Children(element, "v", e => new ParagraphType(e));
        }

        public TitleType Title { get; private set; }
        public ParagraphType Subtitle { get; private set; }
        public IList<ParagraphType> Lines { get; private set; }
    }
}

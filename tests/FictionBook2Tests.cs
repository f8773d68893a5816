/*
 * Loads books through the FictionBook2 constructor and walks the resulting model, asserting types,
 * order, values, and which parts come back null or empty. Books come either from a sample file
 * under Data in the base directory or from bytes written to a temporary file. The four tests cover
 * the whole structure, the mixed inline content of one paragraph, a windows-1251 file, and a
 * minimal book.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

using Xunit;

using EvmeVio.eBookReader.Formats.Fb2;

namespace EvmeVio.eBookReader.Tests
{
    /// <summary>
    /// Reads FB2 files into the model as the main window does, through new FictionBook2(fileName).
    /// </summary>
    public class FictionBook2Tests
    {
        private static FictionBook2 OpenSample()
        {
            // The sample is found under AppContext.BaseDirectory, so the Data folder must be in
            // the test output directory.
            return new FictionBook2(Path.Combine(AppContext.BaseDirectory, "Data", "book.fb2"));
        }

        /// <summary>
        /// Writes the bytes to a temporary file and opens it.
        /// </summary>
        private static FictionBook2 Open(byte[] data)
        {
            string fileName = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(fileName, data);
                // The constructor reads the whole file before returning, so deleting it in finally
                // leaves the model intact; if loading throws, the file is still deleted.
                return new FictionBook2(fileName);
            }
            finally
            {
                File.Delete(fileName);
            }
        }

        [Fact]
        public void OpeningABookReadsEveryPart()
        {
            FictionBook2 book = OpenSample();

            TitleInfoType info = book.Description.TitleInfo;
            Assert.Equal("The Test Book", info.BookTitle.Value);
            // AuthorType.ToString gives the first and last name when there is a first name, else
            // the nickname; the two expected strings cover both branches.
            Assert.Equal(new[] { "Anna Field", "Quill" }, info.Authors.Select(a => a.ToString()));
            Assert.Equal("#cover.png", Assert.Single(info.Coverpage).Reference);

            Binary64Type binary = Assert.Single(book.Binaries);
            Assert.Equal("cover.png", binary.Id);
            Assert.Equal("image/png", binary.ContentType);
            // Value is the base64 text as stored; nothing decodes it.
            Assert.Equal("iVBORw0KGgo=", binary.Value);

            Assert.Equal(2, book.Bodies.Count);
            BodyType body = book.Bodies[0];
            Assert.Null(body.Image);
            Assert.IsType<ParagraphType>(Assert.Single(body.Title.Content));
            EpigraphType epigraph = Assert.Single(body.Epigraphs);
            Assert.Equal("A Sage", Assert.Single(epigraph.TextAuthors).Value);

            SectionType section = Assert.Single(body.Sections);
            // TitleType keeps p and empty-line in document order, so this sequence checks their
            // interleaving.
            Assert.Equal(new[] { typeof(ParagraphType), typeof(EmptyLineType), typeof(ParagraphType) },
                section.Title.Content.Select(c => c.GetType()));
            // An image that is the first child after title and epigraphs becomes the section's own
            // image and is left out of Content.
            Assert.Equal("#cover.png", section.Image.Reference);
            Assert.IsType<ParagraphType>(Assert.Single(section.Annotation.Content));
            // This section holds child sections, so no blocks are expected directly in it.
            Assert.Empty(section.Content);

            // The table is not read; the image after the paragraphs stays in the content.
            SectionType child = Assert.Single(section.Sections);
            // Its first child past title and epigraphs is not an image, so the image goes into
            // Content as the last entry.
            Assert.Null(child.Image);
            Assert.Equal(
                new[] { typeof(ParagraphType), typeof(ParagraphType), typeof(PoemType), typeof(CiteType), typeof(EmptyLineType), typeof(ImageType) },
                child.Content.Select(c => c.GetType()));

            // Index 2 matches the third type in the list above.
            PoemType poem = (PoemType)child.Content[2];
            Assert.Equal("Song", ((ParagraphType)Assert.Single(poem.Title.Content)).Content.Single());
            // Each v becomes a ParagraphType whose Content is a single plain string here.
            Assert.Equal(new[] { "Line one", "Line two" },
                Assert.Single(poem.Stanzas).Lines.Select(l => l.Content.Single()));
            Assert.Equal("Bard", Assert.Single(poem.TextAuthors).Value);
            Assert.Equal("1901", poem.Date.Text);

            CiteType cite = (CiteType)child.Content[3];
            Assert.IsType<ParagraphType>(Assert.Single(cite.Content));
            Assert.Equal("Someone", Assert.Single(cite.TextAuthors).Value);

            // The second body's sections are indexed directly, so the sample's notes body must
            // hold at least one section.
            Assert.Equal("A note.", ((ParagraphType)Assert.Single(book.Bodies[1].Sections[0].Content)).Content.Single());
        }

        [Fact]
        public void MixedContentKeepsOrderNestingAndSpaces()
        {
            ParagraphType paragraph = (ParagraphType)OpenSample().Bodies[0].Sections[0].Sections[0].Content[0];
            var parts = paragraph.Content;

            // The count covers only the paragraph's top-level text nodes and recognised elements;
            // nested nodes sit inside their parent's Content, as with the emphasis inside strong.
            Assert.Equal(10, parts.Count);
            Assert.Equal("Plain ", parts[0]);
            StrongStyleType strong = Assert.IsType<StrongStyleType>(parts[1]);
            Assert.Equal("bold ", strong.Content[0]);
            Assert.Equal("both", Assert.IsType<EmphasisStyleType>(strong.Content[1]).Content.Single());
            // These single spaces survive only because loading uses
            // LoadOptions.PreserveWhitespace.
            Assert.Equal(" ", parts[2]);
            Assert.Equal("it", Assert.IsType<EmphasisStyleType>(parts[3]).Content.Single());
            Assert.Equal(" ", parts[4]);
            // NamedStyleType stands for style, strikethrough, sub, sup and code alike, so the type
            // alone does not tell which element it was.
            Assert.Equal("gone", Assert.IsType<NamedStyleType>(parts[5]).Content.Single());
            Assert.Equal(" ", parts[6]);
            Assert.Equal("[1]", Assert.IsType<LinkType>(parts[7]).Content.Single());
            Assert.Equal("#cover.png", Assert.IsType<ImageType>(parts[8]).Reference);
            Assert.Equal(".", parts[9]);
        }

        [Fact]
        public void Windows1251BookLoads()
        {
            // "Книга" in windows-1251.
            byte[] title = { 0xCA, 0xED, 0xE8, 0xE3, 0xE0 };
            // The declaration names windows-1251, so XDocument.Load decodes the title bytes with
            // that code page, which works only after the FictionBook2 static constructor registers
            // CodePagesEncodingProvider.
            byte[] data = Encoding.ASCII.GetBytes("<?xml version=\"1.0\" encoding=\"windows-1251\"?>"
                    + "<FictionBook xmlns=\"http://www.gribuser.ru/xml/fictionbook/2.0\"><description><title-info><book-title>")
                .Concat(title)
                .Concat(Encoding.ASCII.GetBytes("</book-title></title-info></description></FictionBook>"))
                .ToArray();

            // Open writes the raw bytes, so no .NET string encoding touches them before the loader
            // does.
            FictionBook2 book = Open(data);

            Assert.Equal("Книга", book.Description.TitleInfo.BookTitle.Value);
        }

        [Fact]
        public void AbsentPartsAreNullOrEmpty()
        {
            // This book has no book-title, first-name, coverpage or binary, and only one poem in
            // one section, to show which getters give null and which give empty lists.
            string xml = "<FictionBook xmlns=\"http://www.gribuser.ru/xml/fictionbook/2.0\"><description><title-info>"
                + "<author><nickname>Quill</nickname></author></title-info></description>"
                + "<body><section><poem><stanza><v>Alone</v></stanza></poem></section></body></FictionBook>";

            FictionBook2 book = Open(Encoding.UTF8.GetBytes(xml));

            TitleInfoType info = book.Description.TitleInfo;
            Assert.Null(info.BookTitle);
            Assert.Null(info.Authors[0].FirstName);
            Assert.Empty(info.Coverpage);
            Assert.Empty(book.Binaries);

            BodyType body = Assert.Single(book.Bodies);
            Assert.Null(body.Image);
            Assert.Null(body.Title);
            Assert.Empty(body.Epigraphs);

            SectionType section = Assert.Single(body.Sections);
            Assert.Null(section.Title);
            Assert.Null(section.Image);
            Assert.Null(section.Annotation);
            Assert.Empty(section.Epigraphs);
            Assert.Empty(section.Sections);

            // The poem reaches Content as a block through FictionBook2.Blocks; Assert.Single shows
            // the section holds nothing else.
            PoemType poem = (PoemType)Assert.Single(section.Content);
            Assert.Null(poem.Title);
            Assert.Null(poem.Date);
            Assert.Empty(poem.Epigraphs);
            Assert.Empty(poem.TextAuthors);
            StanzaType stanza = Assert.Single(poem.Stanzas);
            Assert.Null(stanza.Title);
            Assert.Null(stanza.Subtitle);
        }
    }
}

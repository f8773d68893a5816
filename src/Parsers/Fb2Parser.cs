/*
 * Turns a loaded FictionBook2 model into a WPF FlowDocument. Build lays down the title, authors
 * and cover images, then walks each body, whose sections recurse through titles, epigraphs,
 * annotations, poems, cites and paragraphs down to inline runs. Inline formatting nests by mutual
 * recursion among the Bold, Italic, Span and Hyperlink builders. Images are decoded from the
 * book's base64 binaries by BuildBitmap, which the window also calls for the cover. The
 * headingLevel field is state shared by Build, BuildBody and BuildSection, which adjust it around
 * their calls, so the order of those changes decides which heading style a section title gets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

using EvmeVio.eBookReader.Formats.Fb2;

namespace EvmeVio.eBookReader.Parsers
{
    /// <summary>
    /// Holds one book for its whole life; the same instance serves Build and any later BuildBitmap
    /// call, since image references are resolved against the book given to the constructor.
    /// </summary>
    class Fb2Parser
    {
        private FictionBook2 book;
        /// <summary>
        /// Current nesting depth handed to HeadingByIndex for section titles; it starts at 0 and is
        /// raised and lowered around recursive calls instead of being passed as a parameter.
        /// </summary>
        private int headingLevel;
        /// <summary>
        /// Supplies the Style objects applied to blocks; created once per parser, so all blocks of
        /// one document get their styles from the same manager.
        /// </summary>
        private StyleManager styleManager;

        public Fb2Parser(FictionBook2 book)
        {
            this.book = book;
            this.styleManager = new StyleManager();
        }

        /// <summary>
        /// Blocks are appended in reading order: title paragraph, authors paragraph, every cover
        /// image, then one Section per body. Each call returns a new FlowDocument, and headingLevel
        /// is raised around each body so the builders below it see one more level of depth.
        /// </summary>
        public FlowDocument Build()
        {
            FlowDocument doc = new FlowDocument();

            Block bl = null;

            // bl is reused for each top-level block, and each one gets its Style before it is
            // added.
            bl = new Paragraph(new Run(this.book.Description.TitleInfo.BookTitle.Value));
            bl.Style = this.styleManager.BookTitle;
            doc.Blocks.Add(bl);

            bl = this.BuildAuthors(this.book.Description.TitleInfo.Authors);
            bl.Style = this.styleManager.BookAuthors;
            doc.Blocks.Add(bl);

            // Every coverpage image goes into the document, while the window shows only the first.
            foreach (var image in this.book.Description.TitleInfo.Coverpage)
            {
                doc.Blocks.Add(this.BuildImage(image));
            }

            foreach (var body in this.book.Bodies)
            {
                this.headingLevel++;
                    bl = this.BuildBody(body);
                    doc.Blocks.Add(bl);
                this.headingLevel--;
            }

            return doc;
        }

        /// <summary>
        /// Always returns a container, even when decoding yields null for an unsupported content
        /// type; such a container has no child and shows nothing. MaxHeight and MaxWidth are set to
        /// the bitmap's pixel size so the image can shrink to fit the page but is never enlarged
        /// past it; a 600 by 900 pixel bitmap, for example, never renders taller than 900
        /// device-independent units.
        /// </summary>
        private BlockUIContainer BuildImage(ImageType id)
        {
            BlockUIContainer image = new BlockUIContainer();

            BitmapSource bitmap = this.BuildBitmap(id);

            Image img = new Image();

            if (bitmap != null)
            {
                img.MaxHeight = bitmap.PixelHeight;
                img.MaxWidth = bitmap.PixelWidth;
                img.Source = bitmap;
                
                image.Child = img;
            }

            return image;
        }

        /// <summary>
        /// Decodes the binary that the image refers to. The document's images and the window's
        /// cover both come from here.
        /// </summary>
        public BitmapSource BuildBitmap(ImageType id)
        {
            // References are stored like "#img1"; the leading "#" is stripped so "img1" can match
            // a binary's Id, and a reference without "#" is used as it is.
            string reference = (id.Reference.StartsWith("#")) ? id.Reference.Substring(1) : id.Reference;
            // First throws InvalidOperationException when no binary has that Id, which stops the
            // whole build.
            Binary64Type data = this.book.Binaries.First(i => i.Id == reference);

            // The stream wraps the decoded bytes read-only; Convert.FromBase64String throws
            // FormatException when the stored text is not valid base64.
            MemoryStream stream = new MemoryStream(Convert.FromBase64String(data.Value), false);

            BitmapSource bitmap = null;

            // Only the JPEG and PNG content types get a decoder; any other value leaves bitmap
            // null, which BuildImage treats as no image and the window assigns as an empty cover.
            switch (data.ContentType)
            {
                case "image/jpeg":
                case "image/jpg":
                    // With BitmapCacheOption.None the pixels are read from the stream when the
                    // frame is used, so the stream has to stay open; it is not disposed here.
                    // Frames[0] takes the first frame.
                    bitmap = new JpegBitmapDecoder(stream, BitmapCreateOptions.None, BitmapCacheOption.None).Frames[0];
                    break;
                case "image/png":
                    bitmap = new PngBitmapDecoder(stream, BitmapCreateOptions.None, BitmapCacheOption.None).Frames[0];
                    break;
            }

            return bitmap;
        }

        /// <summary>
        /// Puts every author in one paragraph, each followed by a LineBreak, including the last. An
        /// author with a FirstName is shown as first name, a space and last name, so "first" and
        /// "last" give "first last"; without a FirstName the nickname is used instead.
        /// </summary>
        private Block BuildAuthors(IList<AuthorType> authors)
        {
            Paragraph p = new Paragraph();

            foreach(AuthorType author in authors)
            {
                if (author.FirstName != null)
                {
                    p.Inlines.Add(new Run(author.FirstName.Value + " " + author.LastName.Value));
                }
                else
                {
                    p.Inlines.Add(new Run(author.NickName.Value));
                }
                p.Inlines.Add(new LineBreak());
            }

            return p;
        }

        /// <summary>
        /// Order inside the returned section is body image, title, an epigraph section when at
        /// least one epigraph exists, then the top-level sections. The body title always gets
        /// Heading1 directly rather than a style chosen through headingLevel.
        /// </summary>
        private Section BuildBody(BodyType body)
        {
            Section section = new Section();
            Section subsection;

            if (body.Image != null)
            {
                section.Blocks.Add(this.BuildImage(body.Image));
            }

            if (body.Title != null)
            {
                // We build the title and assign heading level 1 to it.
                subsection = this.BuildTitle(body.Title);
                subsection.Style = this.styleManager.Heading1;
                section.Blocks.Add(subsection);
            }

            // Epigraphs for the body
            Section epigraphs = new Section();
            foreach (EpigraphType epigraph in body.Epigraphs)
            {
                subsection = this.BuildEpigraph(epigraph);
                subsection.Style = this.styleManager.Epigraph;
                epigraphs.Blocks.Add(subsection);
            }

            // Epigraphs are collected in their own Section, which is added only when it holds at
            // least one block, so an empty wrapper never enters the document.
            if (epigraphs.Blocks.Count > 0)
            {
                section.Blocks.Add(epigraphs);
            }

            // Sections
            foreach (SectionType childsection in body.Sections)
            {
                // Each top-level section is built at depth 2, so its title gets the second heading
                // style, one step below the body's Heading1; deeper sections count up from here.
                this.headingLevel = 2;
                section.Blocks.Add(this.BuildSection(childsection));
            }

            return section;
        }

        /// <summary>
        /// Block order is title, epigraphs, image, annotation, child sections, then the section's
        /// own content, so child sections come before this section's paragraphs. Example: with
        /// headingLevel at 2 the title uses HeadingByIndex(2), children are built at 3 and
        /// grandchildren at 4, and the level is back at 2 after each child returns.
        /// </summary>
        private Section BuildSection(SectionType section)
        {
            Section result = new Section();
            Block bl;

            // Building the title of the section with the specified heading level and adding as the 1st element.
            if (section.Title != null)
            {
                bl = BuildTitle(section.Title);
                bl.Style = this.styleManager.HeadingByIndex(this.headingLevel);
                result.Blocks.Add(bl);
            }

            // Building the epigraphs for the section (if exist)
            Section epigraphs = new Section();
            foreach (EpigraphType epigraph in section.Epigraphs)
            {
                bl = this.BuildEpigraph(epigraph);
                bl.Style = this.styleManager.Epigraph;

                epigraphs.Blocks.Add(bl);
            }

            if (epigraphs.Blocks.Count > 0)
            {
                result.Blocks.Add(epigraphs);
            }

            // If the section has the ref image
            if (section.Image != null)
            {
                result.Blocks.Add(this.BuildImage(section.Image));
            }

            // Building the annotation and the child sections
            Block subsection;
            // The annotation is styled as one block; the paragraphs inside it carry no style of
            // their own.
            if (section.Annotation != null)
            {
                subsection = BuildAnnotation(section.Annotation);
                subsection.Style = this.styleManager.Annotation;
                result.Blocks.Add(subsection);
            }
            foreach (SectionType childsection in section.Sections)
            {
                // Raised before and lowered after each child so all siblings share one depth and
                // this section's level is restored once the child returns.
                headingLevel++;
                result.Blocks.Add(this.BuildSection(childsection));
                headingLevel--;
            }

            // Building contents
            foreach (Object content in section.Content)
            {
                // Items are told apart by runtime type; only paragraphs and cites get a style
                // here, while poems, empty lines and images are added exactly as built.
                Block parastyle = null;
                if (content is ParagraphType)
                {
                    parastyle = this.BuildParagraph(content as ParagraphType);

                    parastyle.Style = this.styleManager.DefaultBody; // Default Body style.
                    result.Blocks.Add(parastyle);
                }
                else if (content is PoemType)
                {
                    result.Blocks.Add(this.BuildPoem(content as PoemType));
                }
                else if (content is CiteType)
                {
                    parastyle = this.BuildCite(content as CiteType);
                    parastyle.Style = this.styleManager.Cite;
                    
                    result.Blocks.Add(parastyle);
                }
                else if (content is EmptyLineType)
                {
                    // An empty line becomes a paragraph that holds only a line break, giving one
                    // blank line of space.
                    result.Blocks.Add(new Paragraph(new LineBreak()));
                }
                else if (content is ImageType)
                {
                    result.Blocks.Add(this.BuildImage(content as ImageType));
                }
                else
                {
                    // Any other item type aborts the build with ArgumentException.
                    throw new System.ArgumentException("Invalid content type");
                }
            }

            return result;
        }

        /// <summary>
        /// Uses the same dispatch as section content except that images are not accepted and throw;
        /// the blocks get no style, and the caller styles the returned section as a whole.
        /// </summary>
        private Section BuildAnnotation(AnnotationType annotation)
        {
            Section section = new Section();

            foreach(var content in annotation.Content)
            {
                if (content is ParagraphType)
                {
                    section.Blocks.Add(this.BuildParagraph(content as ParagraphType));
                }
                else if (content is PoemType)
                {
                    section.Blocks.Add(this.BuildPoem(content as PoemType));
                }
                else if (content is CiteType)
                {
                    section.Blocks.Add(this.BuildCite(content as CiteType));
                }
                else if (content is EmptyLineType)
                {
                    section.Blocks.Add(new Paragraph(new LineBreak()));
                }
                else
                {
                    throw new System.ArgumentException("Invalid content type");
                }
            }

            return section;
        }

        /// <summary>
        /// Content blocks come first, then one paragraph holding the text authors, each as its own
        /// Run. The authors paragraph is added only when there is at least one author, and no block
        /// is styled here because the caller styles the whole epigraph.
        /// </summary>
        private Section BuildEpigraph(EpigraphType epigraph)
        {
            Section result = new Section();

            foreach (var content in epigraph.Content)
            {
                if (content is ParagraphType)
                {
                    result.Blocks.Add(this.BuildParagraph(content as ParagraphType));
                }
                else if (content is PoemType)
                {
                    result.Blocks.Add(this.BuildPoem(content as PoemType));
                }
                else if (content is CiteType)
                {
                    result.Blocks.Add(this.BuildCite(content as CiteType));
                }
                else if (content is EmptyLineType)
                {
                    result.Blocks.Add(new Paragraph(new LineBreak()));
                }
                else
                {
                    throw new ArgumentException("Unexpected type of content.");
                }
            }

            Paragraph authors = new Paragraph();
            foreach (TextFieldType author in epigraph.TextAuthors)
            {
                // Only the author's Value text is kept.
                authors.Inlines.Add(new Run(author.Value));
            }

            if (authors.Inlines.Count > 0)
            {
                result.Blocks.Add(authors);
            }

            return result;
        }

        /// <summary>
        /// Order is title, epigraphs, stanzas, text authors, then date. Unlike the epigraph and
        /// author groups, the stanza section is added even when it is empty. No block is styled
        /// here, and a poem in section content is added without a style.
        /// </summary>
        private Section BuildPoem(PoemType poem)
        {
            Section result = new Section();

            if (poem.Title != null)
            {
                result.Blocks.Add(this.BuildTitle(poem.Title));
            }

            Section epigraphs = new Section();
            foreach (EpigraphType epigraph in poem.Epigraphs)
            {
                epigraphs.Blocks.Add(this.BuildEpigraph(epigraph));
            }

            if (epigraphs.Blocks.Count > 0)
            {
                result.Blocks.Add(epigraphs);
            }

            Section stanzas = new Section();
            foreach (StanzaType stanza in poem.Stanzas)
            {
                stanzas.Blocks.Add(this.BuildStanza(stanza));
            }

            result.Blocks.Add(stanzas);
            Paragraph authors = new Paragraph();
            foreach (TextFieldType author in poem.TextAuthors)
            {
                authors.Inlines.Add(new Run(author.Value));
            }
            if (authors.Inlines.Count > 0)
            {
                result.Blocks.Add(authors);
            }
            if (poem.Date != null)
            {
                // Only the date's Text is shown.
                result.Blocks.Add(new Paragraph(new Run(poem.Date.Text)));
            }
            return result;
        }

        /// <summary>
        /// Title, optional subtitle, then each line as a paragraph of its own, all unstyled.
        /// </summary>
        private Section BuildStanza(StanzaType stanza)
        {
            Section section = new Section();

            if (stanza.Title != null)
            {
                section.Blocks.Add(this.BuildTitle(stanza.Title));
            }
            if (stanza.Subtitle != null)
            {
                section.Blocks.Add(this.BuildParagraph(stanza.Subtitle));
            }

            foreach (ParagraphType line in stanza.Lines)
            {
                section.Blocks.Add(this.BuildParagraph(line));
            }

            return section;
        }

        /// <summary>
        /// Accepts paragraphs, poems and empty lines; any other item, an image included, throws
        /// ArgumentException. Text authors follow in one paragraph, added only when there is at
        /// least one.
        /// </summary>
        private Section BuildCite(CiteType cite)
        {
            Section result = new Section();

            foreach (var part in cite.Content)
            {
                if (part is ParagraphType)
                {
                    result.Blocks.Add(this.BuildParagraph((ParagraphType)part));
                }
                else if (part is PoemType)
                {
                    result.Blocks.Add(this.BuildPoem(part as PoemType));
                }
                else if (part is EmptyLineType)
                {
                    result.Blocks.Add(new Paragraph(new LineBreak()));
                }
                else
                {
                    throw new System.ArgumentException("Cite has an unexpected type of content.");
                }
            }

            Paragraph authors = new Paragraph();
            foreach (TextFieldType author in cite.TextAuthors)
            {
                authors.Inlines.Add(new Run(author.Value));
            }
            if (authors.Inlines.Count > 0)
            {
                result.Blocks.Add(authors);
            }

            return result;
        }

        /// <summary>
        /// Only paragraphs and empty lines are allowed. The result is an unstyled Section that
        /// callers style as needed: Heading1 for a body, HeadingByIndex for a section, nothing for
        /// poems and stanzas.
        /// </summary>
        private Section BuildTitle(TitleType title)
        {
            Section section = new Section();

            foreach (Object part in title.Content)
            {
                if (part is ParagraphType)
                {
                    section.Blocks.Add(this.BuildParagraph((ParagraphType)part));
                }
                else if (part is EmptyLineType)
                {
                    section.Blocks.Add(new Paragraph(new LineBreak()));
                }
                else
                {
                    throw new System.ArgumentException("TitleType has an unexpected type of content.");
                }
            }

            return section;
        }

        /// <summary>
        /// Maps each item of mixed content to an inline: strings become Runs, and strong, emphasis,
        /// named and link items go to the matching builder, which can recurse back into the others.
        /// Any unknown item throws ArgumentException.
        /// </summary>
        private Paragraph BuildParagraph(ParagraphType paragraph)
        {
            Paragraph bl = new Paragraph();

            foreach (Object part in paragraph.Content)
            {
                if (part is String)
                {
                    bl.Inlines.Add(new Run((String)part));
                }
                else if (part is StrongStyleType)
                {
                    bl.Inlines.Add(this.BuildStrongStyleType((StrongStyleType)part));
                }
                else if (part is EmphasisStyleType)
                {
                    bl.Inlines.Add(this.BuildEmphasisStyleType((EmphasisStyleType)part));
                }
                else if (part is NamedStyleType)
                {
                    bl.Inlines.Add(this.BuildNamedStyleType((NamedStyleType)part));
                }
                else if (part is LinkType)
                {
                    bl.Inlines.Add(this.BuildLinkType((LinkType)part));
                }
                else if (part is ImageType)
                {
                    // The inline image is dropped and no placeholder is left in the text.
                    continue;
                }
                else
                {
                    throw new System.ArgumentException("Paragraph has an unexpected type of content.");
                }
            }

            return bl;
        }

        /// <summary>
        /// Builds its children with the same dispatch as BuildParagraph, so emphasis and strong
        /// text can nest inside each other to any depth; strong inside emphasis, for example,
        /// yields an Italic that contains a Bold.
        /// </summary>
        private Italic BuildEmphasisStyleType(EmphasisStyleType styletype)
        {
            Italic style = new Italic();

            foreach (Object part in styletype.Content)
            {
                if (part is String)
                {
                    style.Inlines.Add(new Run((String)part));
                }
                else if (part is StrongStyleType)
                {
                    style.Inlines.Add(this.BuildStrongStyleType((StrongStyleType)part));
                }
                else if (part is EmphasisStyleType)
                {
                    style.Inlines.Add(this.BuildEmphasisStyleType((EmphasisStyleType)part));
                }
                else if (part is NamedStyleType)
                {
                    style.Inlines.Add(this.BuildNamedStyleType((NamedStyleType)part));
                }
                else if (part is LinkType)
                {
                    style.Inlines.Add(this.BuildLinkType((LinkType)part));
                }
                else if (part is ImageType)
                {
                    // Skip images.
                    continue;
                }
                else
                {
                    throw new System.ArgumentException("StyleType has an unexpected type of content.");
                }
            }

            return style;
        }

        /// <summary>
        /// Produces an unformatted Span; only the content is carried over, and no style is attached
        /// to it here.
        /// </summary>
        private Span BuildNamedStyleType(NamedStyleType styletype)
        {
            Span style = new Span();

            foreach (Object part in styletype.Content)
            {
                if (part is String)
                {
                    style.Inlines.Add(new Run((String)part));
                }
                else if (part is StrongStyleType)
                {
                    style.Inlines.Add(this.BuildStrongStyleType((StrongStyleType)part));
                }
                else if (part is EmphasisStyleType)
                {
                    style.Inlines.Add(this.BuildEmphasisStyleType((EmphasisStyleType)part));
                }
                else if (part is NamedStyleType)
                {
                    style.Inlines.Add(this.BuildNamedStyleType((NamedStyleType)part));
                }
                else if (part is LinkType)
                {
                    style.Inlines.Add(this.BuildLinkType((LinkType)part));
                }
                else if (part is ImageType)
                {
                    // Images are not allowed here.
                    continue;
                }
                else
                {
                    throw new System.ArgumentException("StyleType has an unexpected type of content.");
                }
            }

            return style;
        }

        /// <summary>
        /// No NavigateUri is set here; the Hyperlink carries only the built content and its nested
        /// formatting.
        /// </summary>
        private Hyperlink BuildLinkType(LinkType styletype)
        {
            Hyperlink style = new Hyperlink();

            foreach (Object part in styletype.Content)
            {
                if (part is String)
                {
                    style.Inlines.Add(new Run((String)part));
                }
                else if (part is StrongStyleType)
                {
                    style.Inlines.Add(this.BuildStrongStyleType((StrongStyleType)part));
                }
                else if (part is EmphasisStyleType)
                {
                    style.Inlines.Add(this.BuildEmphasisStyleType((EmphasisStyleType)part));
                }
                else if (part is NamedStyleType)
                {
                    style.Inlines.Add(this.BuildNamedStyleType((NamedStyleType)part));
                }
                else if (part is LinkType)
                {
                    style.Inlines.Add(this.BuildLinkType((LinkType)part));
                }
                else if (part is ImageType)
                {
                    continue;
                }
                else
                {
                    throw new System.ArgumentException("StyleType has an unexpected type of content.");
                }
            }

            return style;
        }
        /// <summary>
        /// Bold counterpart of the other inline builders; strong text nested in strong text just
        /// adds another Bold layer around it.
        /// </summary>
        private Bold BuildStrongStyleType(StrongStyleType styletype)
        {
            Bold style = new Bold();

            foreach (Object part in styletype.Content)
            {
                if (part is String)
                {
                    style.Inlines.Add(new Run((String)part));
                }
                else if (part is StrongStyleType)
                {
                    style.Inlines.Add(this.BuildStrongStyleType((StrongStyleType)part));
                }
                else if (part is EmphasisStyleType)
                {
                    style.Inlines.Add(this.BuildEmphasisStyleType((EmphasisStyleType)part));
                }
                else if (part is NamedStyleType)
                {
                    style.Inlines.Add(this.BuildNamedStyleType((NamedStyleType)part));
                }
                else if (part is LinkType)
                {
                    style.Inlines.Add(this.BuildLinkType((LinkType)part));
                }
                else if (part is ImageType)
                {
                    continue;
                }
                else
                {
                    throw new System.ArgumentException("StyleType has an unexpected type of content.");
                }
            }

            return style;
        }
    }
}

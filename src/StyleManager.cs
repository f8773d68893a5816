/*
 * Builds a fixed set of WPF styles for flow-document blocks once, in the constructor, and exposes
 * each through a read-only property. Two base styles, DefaultBody and DefaultTitle, are created
 * first. Every other style derives from one of them through BasedOn and adds only the setters
 * where it differs. Font sizes are written in points and multiplied by a 4/3 factor to get WPF
 * units. HeadingByIndex picks one of the nine heading styles by a clamped integer index.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Documents;
using System.Windows.Controls;

namespace EvmeVio.eBookReader
{
    public class StyleManager
    {
        #region Constructors
        /// <summary>
        /// Создает экземпляр менеджера стилей.
        /// </summary>
        public StyleManager()
        {
            // Runs once per instance, so each StyleManager owns its own Style objects. The style
            // properties hold values only after this call returns.
            SetDefaultStyles();
        }
        #endregion

        #region Static members

        /// <summary>
        /// Converts points, which are 1/72 inch, to WPF device-independent units, which are 1/96
        /// inch. For example, 12 pt × 4/3 = 16 units.
        /// </summary>
        private const double PixelsPerPoint = 4.0 / 3.0;

        /// <summary>
        /// Задает наборы стилей по умолчанию.
        /// </summary>
        private void SetDefaultStyles()
        {
            // DefaultBody
            DefaultBody = new Style();
            // Block as the target lets the style be applied to any block element, such as a
            // Paragraph or Section. The derived styles below also pass typeof(Block), and WPF
            // requires that type to be compatible with the base style's target.
            DefaultBody.TargetType = typeof(Block);
            DefaultBody.Setters.Add(new Setter(TextElement.FontFamilyProperty, new FontFamily("Calibri")));
            // Body text is 12 pt, which becomes 16.0 units. The setter value has to be a double,
            // because WPF checks it against the FontSize property type.
            DefaultBody.Setters.Add(new Setter(TextElement.FontSizeProperty, 12 * PixelsPerPoint));
            DefaultBody.Setters.Add(new Setter(Block.TextAlignmentProperty, TextAlignment.Left));

            // DefaultTitle
            DefaultTitle = new Style();
            DefaultTitle.TargetType = typeof(Block);
            DefaultTitle.Setters.Add(new Setter(TextElement.FontFamilyProperty, new FontFamily("Cambria")));
            // Titles are 16 pt, about 21.33 units, and bold. Most styles below inherit these
            // values.
            DefaultTitle.Setters.Add(new Setter(TextElement.FontSizeProperty, 16.0 * PixelsPerPoint));
            DefaultTitle.Setters.Add(new Setter(Block.TextAlignmentProperty, TextAlignment.Left));
            DefaultTitle.Setters.Add(new Setter(TextElement.FontWeightProperty, FontWeights.Bold));

            // BookTitle
            BookTitle = new Style(typeof(Block), DefaultTitle);
            // BookTitle inherits Cambria and bold from DefaultTitle through BasedOn. Its own size
            // and alignment setters override the base values, so DefaultTitle must already exist
            // here. 26 pt becomes about 34.67 units.
            BookTitle.Setters.Add(new Setter(TextElement.FontSizeProperty, 26.0 * PixelsPerPoint));
            BookTitle.Setters.Add(new Setter(Block.TextAlignmentProperty, TextAlignment.Center));
            BookTitle.Setters.Add(new Setter(TextElement.FontStretchProperty, FontStretches.Expanded));
            BookTitle.Setters.Add(new Setter(TextElement.ForegroundProperty, Brushes.DarkSlateBlue));

            // BookAuthor
            BookAuthors = new Style(typeof(Block), DefaultTitle);
            // Authors keep DefaultTitle's 16 pt size and are centred. Semibold overrides the
            // inherited bold.
            BookAuthors.Setters.Add(new Setter(Block.TextAlignmentProperty, TextAlignment.Center));
            BookAuthors.Setters.Add(new Setter(TextElement.FontWeightProperty, FontWeights.SemiBold));

            // Epigraph
            Epigraph = new Style(typeof(Block), DefaultBody);
            // Left alignment repeats the value from DefaultBody. The oblique style is the only
            // visible difference from body text.
            Epigraph.Setters.Add(new Setter(Block.TextAlignmentProperty, TextAlignment.Left));
            Epigraph.Setters.Add(new Setter(TextElement.FontStyleProperty, FontStyles.Oblique));

            // Heading1
            Heading1 = new Style(typeof(Block), DefaultTitle);
            // Heading1 sets the same 16 pt as DefaultTitle, so its only visible change is the
            // colour. Sizes then step down to 15 pt and 14 pt for the next levels.
            Heading1.Setters.Add(new Setter(TextElement.FontSizeProperty, 16.0 * PixelsPerPoint));
            Heading1.Setters.Add(new Setter(TextElement.ForegroundProperty, Brushes.DarkSlateBlue));

            // Heading2
            Heading2 = new Style(typeof(Block), DefaultTitle);
            Heading2.Setters.Add(new Setter(TextElement.FontSizeProperty, 15.0 * PixelsPerPoint));
            Heading2.Setters.Add(new Setter(TextElement.ForegroundProperty, Brushes.DarkSlateBlue));

            // Heading3
            Heading3 = new Style(typeof(Block), DefaultTitle);
            Heading3.Setters.Add(new Setter(TextElement.FontSizeProperty, 14.0 * PixelsPerPoint));
            Heading3.Setters.Add(new Setter(TextElement.ForegroundProperty, Brushes.DarkSlateBlue));

            // Heading4
            Heading4 = new Style(typeof(Block), DefaultTitle);
            Heading4.Setters.Add(new Setter(TextElement.FontSizeProperty, 14.0 * PixelsPerPoint));
            Heading4.Setters.Add(new Setter(TextElement.ForegroundProperty, Brushes.DarkSlateBlue));
            // Heading4 has the same size and colour as Heading3 and differs from it only by
            // italics.
            Heading4.Setters.Add(new Setter(TextElement.FontStyleProperty, FontStyles.Italic));

            // Heading5
            Heading5 = new Style(typeof(Block), DefaultTitle);
            Heading5.Setters.Add(new Setter(TextElement.FontSizeProperty, 14.0 * PixelsPerPoint));
            // From Heading5 on, the inherited bold is replaced by Normal. These levels are told
            // apart only by size and italics: 5 is plain 14 pt, 6 and 7 are italic 14 pt, 8 is
            // plain 12 pt and 9 is italic 12 pt.
            Heading5.Setters.Add(new Setter(TextElement.FontWeightProperty, FontWeights.Normal));

            // Heading6
            Heading6 = new Style(typeof(Block), DefaultTitle);
            Heading6.Setters.Add(new Setter(TextElement.FontSizeProperty, 14.0 * PixelsPerPoint));
            Heading6.Setters.Add(new Setter(TextElement.FontWeightProperty, FontWeights.Normal));
            Heading6.Setters.Add(new Setter(TextElement.FontStyleProperty, FontStyles.Italic));

            // Heading7
            Heading7 = new Style(typeof(Block), DefaultTitle);
            Heading7.Setters.Add(new Setter(TextElement.FontSizeProperty, 14.0 * PixelsPerPoint));
            Heading7.Setters.Add(new Setter(TextElement.FontWeightProperty, FontWeights.Normal));
            Heading7.Setters.Add(new Setter(TextElement.FontStyleProperty, FontStyles.Italic));

            // Heading8
            Heading8 = new Style(typeof(Block), DefaultTitle);
            Heading8.Setters.Add(new Setter(TextElement.FontSizeProperty, 12.0 * PixelsPerPoint));
            Heading8.Setters.Add(new Setter(TextElement.FontWeightProperty, FontWeights.Normal));

            // Heading9
            Heading9 = new Style(typeof(Block), DefaultTitle);
            Heading9.Setters.Add(new Setter(TextElement.FontSizeProperty, 12.0 * PixelsPerPoint));
            Heading9.Setters.Add(new Setter(TextElement.FontWeightProperty, FontWeights.Normal));
            Heading9.Setters.Add(new Setter(TextElement.FontStyleProperty, FontStyles.Italic));

            // Cite
            Cite = new Style(typeof(Block), DefaultBody);

            // Annotation
            Annotation = new Style(typeof(Block), DefaultBody);
        }
        #endregion

        #region Style Properties
        /// <summary>
        /// The private setters mean only SetDefaultStyles assigns these properties. Every caller
        /// shares the same Style instances. WPF seals a style the first time it is used, and adding
        /// setters after that throws.
        /// </summary>
        public Style DefaultBody { get; private set; }
        public Style DefaultTitle { get; private set; }
        public Style BookTitle { get; private set; }
        public Style BookAuthors { get; private set; }
        public Style Heading1 { get; private set; }
        public Style Heading2 { get; private set; }
        public Style Heading3 { get; private set; }
        public Style Heading4 { get; private set; }
        public Style Heading5 { get; private set; }
        public Style Heading6 { get; private set; }
        public Style Heading7 { get; private set; }
        public Style Heading8 { get; private set; }
        public Style Heading9 { get; private set; }
        public Style Epigraph { get; private set; }
        public Style PoemTitle { get; private set; }
        public Style StanzaTitle { get; private set; }
        public Style StanzaSubtitle { get; private set; }
        public Style Stanza { get; private set; }
        public Style PoemAuthor { get; private set; }
        public Style Cite { get; private set; }
        public Style Annotation { get; private set; }
        #endregion

        #region Enums
        /// <summary>
        /// Перечисление с наборами стилей.
        /// </summary>
        public enum BlockStyle
        {
            // По умолчанию.
            DefaultBody,
            DefaultTitle,
            // Заголовок книги.
            BookTitle,
            BookAuthor,
            Heading1,
            Heading2,
            Heading3,
            Heading4,
            Heading5,
            Heading6,
            Heading7,
            Heading8,
            Heading9,
            // Задать эпиграф.
            Epigraph,
            PoemTitle,
            StanzaTitle,
            StanzaSubtitle,
            Stanza,
            PoemAuthor,
            Cite,
            Annotation
        } 
        #endregion

        /// <summary>
        /// Rebuilds the array from the current properties on every call. An index below 1 returns
        /// Heading1 and an index above 9 returns Heading9. Values 1 to 9 return the heading of that
        /// level, so 3 returns Heading3.
        /// </summary>
        public Style HeadingByIndex(int index)
        {
            Style[] headings = new Style[9] {Heading1 ,
                                              Heading2 ,
                                              Heading3 ,
                                              Heading4 ,
                                              Heading5 ,
                                              Heading6 ,
                                              Heading7 ,
                                              Heading8 ,
                                              Heading9 };
            if (index < 1) return headings[0];
            if (index > 9) return headings[8];
            return headings[index - 1];
        }
    }
}

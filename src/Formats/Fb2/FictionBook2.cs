using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace EvmeVio.eBookReader.Formats.Fb2
{
    /// <summary>
    /// A FictionBook 2.0 book read from its XML file: the description, every body in order and
    /// every binary. Its static members hold the reading rules that the element types share.
    /// </summary>
    public class FictionBook2
    {
        /// <summary>
        /// The namespace of every FictionBook 2.0 element.
        /// </summary>
        internal static readonly XNamespace Ns = "http://www.gribuser.ru/xml/fictionbook/2.0";

        /// <summary>
        /// The namespace of the href attribute on image and a.
        /// </summary>
        internal static readonly XNamespace XLink = "http://www.w3.org/1999/xlink";

        static FictionBook2()
        {
            // Books often declare windows-1251, which .NET reads only through this provider.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>
        /// Loads the book from the file in the encoding that it declares. Whitespace is kept, so
        /// the spaces between inline elements stay in the text.
        /// </summary>
        public FictionBook2(string fileName)
        {
            XElement root = XDocument.Load(fileName, LoadOptions.PreserveWhitespace).Root;

            this.Description = Child(root, "description", e => new DescriptionType(e));
            this.Bodies = Children(root, "body", e => new BodyType(e));
            this.Binaries = Children(root, "binary", e => new Binary64Type(e));
        }

        public DescriptionType Description { get; private set; }
        public IList<BodyType> Bodies { get; private set; }
        public IList<Binary64Type> Binaries { get; private set; }

        /// <summary>
        /// The first child element of that name made into T, or null when it is absent.
        /// </summary>
        internal static T Child<T>(XElement parent, string name, Func<XElement, T> create) where T : class
        {
            XElement element = parent.Element(Ns + name);
            return (element == null) ? null : create(element);
        }

        /// <summary>
        /// Every child element of that name made into T, in order; empty when there is none.
        /// </summary>
        internal static IList<T> Children<T>(XElement parent, string name, Func<XElement, T> create)
        {
            return parent.Elements(Ns + name).Select(create).ToList();
        }

        /// <summary>
        /// The block elements whose names are listed, in document order: p and subtitle as
        /// ParagraphType, poem, cite, empty-line and image as their own types.
        /// </summary>
        internal static IList<object> Blocks(IEnumerable<XElement> elements, params string[] names)
        {
            return elements
                .Where(e => e.Name.Namespace == Ns && names.Contains(e.Name.LocalName))
                .Select(e => Block(e))
                .ToList();
        }

        private static object Block(XElement element)
        {
            switch (element.Name.LocalName)
            {
                case "poem":
                    return new PoemType(element);
                case "cite":
                    return new CiteType(element);
                case "empty-line":
                    return new EmptyLineType();
                case "image":
                    return new ImageType(element);
                default:
                    return new ParagraphType(element);
            }
        }
    }
}

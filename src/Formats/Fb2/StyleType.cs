using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace EvmeVio.eBookReader.Formats.Fb2
{
    /// <summary>
    /// Mixed inline content in document order: text as strings, with the spaces between elements
    /// kept, and strong, emphasis, named styles, links and images, nested to any depth.
    /// </summary>
    public abstract class StyleType
    {
        protected StyleType(XElement element)
        {
            this.Content = element.Nodes().Select(Inline).Where(part => part != null).ToList();
        }

        public IList<object> Content { get; private set; }

        /// <summary>
        /// strikethrough, sub, sup and code are read as named styles, so their text still shows;
        /// other elements are not read and give null.
        /// </summary>
        private static object Inline(XNode node)
        {
            if (node is XText)
            {
                return ((XText)node).Value;
            }

            XElement element = node as XElement;
            if (element == null || element.Name.Namespace != FictionBook2.Ns)
            {
                return null;
            }

            switch (element.Name.LocalName)
            {
                case "strong":
                    return new StrongStyleType(element);
                case "emphasis":
                    return new EmphasisStyleType(element);
                case "style":
                case "strikethrough":
                case "sub":
                case "sup":
                case "code":
                    return new NamedStyleType(element);
                case "a":
                    return new LinkType(element);
                case "image":
                    return new ImageType(element);
                default:
                    return null;
            }
        }
    }
}

using System.Xml.Linq;

namespace EvmeVio.eBookReader.Formats.Fb2
{
    /// <summary>
    /// A date as the book writes it.
    /// </summary>
    public class DateType
    {
        public DateType(XElement element)
        {
            this.Text = element.Value;
        }

        public string Text { get; private set; }
    }
}

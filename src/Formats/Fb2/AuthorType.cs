using System.Xml.Linq;

namespace EvmeVio.eBookReader.Formats.Fb2
{
    /// <summary>
    /// An author, named either by first and last name or by a nickname.
    /// </summary>
    public class AuthorType
    {
        public AuthorType(XElement element)
        {
            this.FirstName = FictionBook2.Child(element, "first-name", e => new TextFieldType(e));
            this.LastName = FictionBook2.Child(element, "last-name", e => new TextFieldType(e));
            this.NickName = FictionBook2.Child(element, "nickname", e => new TextFieldType(e));
        }

        public TextFieldType FirstName { get; private set; }
        public TextFieldType LastName { get; private set; }
        public TextFieldType NickName { get; private set; }

        /// <summary>
        /// The first and last name when there is a first name, else the nickname.
        /// </summary>
        public override string ToString()
        {
            if (this.FirstName != null)
            {
                return this.FirstName.Value + " " + this.LastName.Value;
            }

            return this.NickName.Value;
        }
    }
}

/*
 * Holds a film's local name and picture, read from the root element's localname and picture
 * children.
 */
namespace Common {
    using System.Xml;

    public class Disc2 {
        public string _LocalName;
        public string _Picture;

        public Disc2(XmlDocument film) {
            _LocalName = film.DocumentElement.SelectSingleNode("localname").InnerText;
            _Picture = film.DocumentElement.SelectSingleNode("picture").InnerText;
        }
    }
}

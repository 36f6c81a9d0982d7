/*
 * Bundles three strings with an XmlNode and an attribute collection so they can be passed around
 * as one object; the constructor sets all five, and each stays writable afterward.
 */
using System.Xml;

namespace NordeLix
{
    class NotesCIDImage
    {
        public string Type { get; set; }
        public string CID { get; set; }
        public string Image { get; set; }
        public XmlNode XmlNode { get; set; }
        public XmlAttributeCollection Attributes { get; set; }
       

        /// <summary>
        /// Stores each argument exactly as given, with no checks, so any property may be null.
        /// </summary>
        public NotesCIDImage(string type,string cid, string image, XmlNode node, XmlAttributeCollection xmlAttributes)
        {
            this.Type = type;
            this.CID = cid;
            this.Image = image;         
            this.XmlNode = node;
            this.Attributes = xmlAttributes;
        }
    }
}

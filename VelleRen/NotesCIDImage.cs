using System.Xml;

namespace VelleRen
{
    /// <summary>
    /// One inline image of a message body: its type, content id and base64 data, with the XML node it
    /// replaces and the attribute text written into its img tag.
    /// </summary>
    class NotesCIDImage
    {
        public string Type { get; set; }
        public string CID { get; set; }
        public string Image { get; set; }
        public XmlNode XmlNode { get; set; }
        public string Attributes { get; set; }

        public NotesCIDImage(string type, string cid, string image, XmlNode node, string attributes)
        {
            this.Type = type;
            this.CID = cid;
            this.Image = image;
            this.XmlNode = node;
            this.Attributes = attributes;
        }
    }
}

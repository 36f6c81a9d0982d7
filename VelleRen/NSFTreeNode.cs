using System.Windows.Forms;

namespace VelleRen
{
    /// <summary>
    /// A folder of a Notes database in a tree: Title is the folder's name without its count, Name the
    /// view's name and Tag the database path (none for the file root and grouping nodes).
    /// </summary>
    public class NSFTreeNode : TreeNode
    {
        public NSFTreeNode()
        {
        }

        public NSFTreeNode(string text) : base(text)
        {
        }

        public string Title { get; set; }
    }
}

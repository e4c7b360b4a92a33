/*
 * Adds a TreeView helper that returns the selected item as a TreeNode, or null when nothing is
 * selected or the item is another type.
 */
using Avalonia.Controls;
using System.Security.Cryptography;

namespace ValvaRio
{
    public static class Extensions
    {
        public static TreeNode SelectedNode(this TreeView treeView)
        {
            if (treeView.SelectedItem is TreeNode node)
            {
                return node;
            }

            return null;
        }
    }
}

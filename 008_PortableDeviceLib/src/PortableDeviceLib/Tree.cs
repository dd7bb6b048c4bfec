/*
 * Root of a tree: a TreeNode whose base constructor receives null.
 */
using PortableDeviceLib;

namespace PortableDeviceLib {
    public class Tree<T> : TreeNode<T> {
        public Tree()
            : base(null) {
        }
    }
}

namespace PortableDeviceLib {
    /// <summary>
    /// A node of a tree of device objects; the root has no parent.
    /// </summary>
    public class TreeNode<T> {
        public TreeNode(TreeNode<T> parent) {
            Parent = parent;
        }

        public TreeNode<T> Parent { get; private set; }
    }
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Annotate.Core.Util;
using Annotate.WinForms.Content;

namespace Annotate.WinForms.Controls
{
	/// <summary>
	/// The tree of picture sources on the left of the browser. Each node holds an IPictureList; its
	/// subfolders are read when the node is first expanded, and selecting a node opens it.
	/// </summary>
	public class FolderBrowser : UserControl, IFolderBrowser
	{
		private readonly TreeView treeView = new TreeView();
		private readonly LinkLabel linkOpen = new LinkLabel();
		private IPictureList root;

		public event EventHandler<TEventArgs<IPictureList>> NodeOpened;
		public event EventHandler ShowOpenFileDialog;

		public FolderBrowser()
		{
			treeView.Dock = DockStyle.Fill;
			treeView.BorderStyle = BorderStyle.None;
			treeView.BackColor = Color.FromArgb(30, 30, 30);
			treeView.ForeColor = Color.Silver;
			treeView.HideSelection = false;
			treeView.BeforeExpand += treeView_BeforeExpand;
			treeView.AfterSelect += treeView_AfterSelect;

			linkOpen.Dock = DockStyle.Bottom;
			linkOpen.Height = 24;
			linkOpen.TextAlign = ContentAlignment.MiddleLeft;
			linkOpen.LinkColor = Color.Silver;
			linkOpen.Text = "Open a picture...";
			linkOpen.LinkClicked += delegate { OnShowOpenFileDialog(); };

			Controls.Add(treeView);
			Controls.Add(linkOpen);
		}

		/// <summary>
		/// Shows the root and its first level of subfolders.
		/// </summary>
		public void Initialize(IPictureList root)
		{
			this.root = root;
			treeView.BeginUpdate();
			treeView.Nodes.Clear();
			TreeNode rootNode = CreateNode(root);
			treeView.Nodes.Add(rootNode);
			rootNode.Expand();
			treeView.EndUpdate();
		}

		public bool IsNodeSelected
		{
			get { return treeView.SelectedNode != null; }
		}

		/// <summary>
		/// The first source under the root (the recently opened files), or the root itself.
		/// </summary>
		public IPictureList DefaultNode
		{
			get
			{
				if (root == null)
					return null;
				foreach (IPictureList folder in root.SubFolders)
					return folder;
				return root;
			}
		}

		private static TreeNode CreateNode(IPictureList list)
		{
			var node = new TreeNode(list.Description) { Tag = list };
			// A placeholder child gives the node its expander until the subfolders are read.
			if (list.HasSubFolders)
				node.Nodes.Add(new TreeNode());
			return node;
		}

		private void treeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			TreeNode node = e.Node;
			if (node.Nodes.Count != 1 || node.Nodes[0].Tag != null)
				return;
			var children = new List<TreeNode>();
			try
			{
				foreach (IPictureList folder in ((IPictureList)node.Tag).SubFolders)
					children.Add(CreateNode(folder));
			}
			catch (IOException)
			{
			}
			catch (UnauthorizedAccessException)
			{
			}
			treeView.BeginUpdate();
			node.Nodes.Clear();
			node.Nodes.AddRange(children.ToArray());
			treeView.EndUpdate();
		}

		private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			var list = e.Node.Tag as IPictureList;
			EventHandler<TEventArgs<IPictureList>> handler = NodeOpened;
			if (list != null && handler != null)
				handler(this, new TEventArgs<IPictureList>(list));
		}

		private void OnShowOpenFileDialog()
		{
			EventHandler handler = ShowOpenFileDialog;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}
	}
}

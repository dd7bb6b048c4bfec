/*
 * Shows one row per layer and turns clicks on the rows into layer events. LayerList creates a
 * LayerListItem for each added layer and keeps it both in its own list and in Controls. It
 * forwards each row's Click and VisibilityChanged as SelectedLayerChanged and
 * LayerVisibilityChanged, carrying the layer id. Each row tracks its own name, visibility state
 * and lock info. Rename, lock and delete actions are raised by the row as events for other
 * listeners to act on. Editable on the list is pushed into every row, including rows added later.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Annotate.Core.Domain;
using Annotate.Core.Util;
using Annotate.Core.View;

namespace Annotate.WinForms.Controls
{
	/// <summary>
	/// The rows of the layer list, one per layer of the loaded picture, top to bottom in the order
	/// they were added. A click on a row selects its layer; its box shows or hides it.
	/// </summary>
	public class LayerList : UserControl
	{
		/// <summary>
		/// Rows in the order they were added; Editable, Remove and Clear walk this list.
		/// </summary>
		readonly List<LayerListItem> items = new List<LayerListItem>();
		/// <summary>
		/// Remembered so that rows added later start with the same setting.
		/// </summary>
		bool editable = true;

		public event EventHandler<TEventArgs<string>> SelectedLayerChanged;
		public event EventHandler<LayerVisibilityEventArgs> LayerVisibilityChanged;

		public LayerList()
		{
			BackColor = Color.Black;
			ForeColor = Color.White;
		}

		public bool Editable
		{
			get { return editable; }
			set
			{
				editable = value;
				foreach (var item in items)
					item.Editable = value;
			}
		}

		public ILayerMeta Add(Layer layer)
		{
			var item = new LayerListItem(layer.ID, layer.Name) { Editable = editable, Dock = DockStyle.Top };
			// The lambdas read item.LayerId and item.State when they fire, so the event carries
			// the row's visibility at that moment, not at creation.
			item.Click += (s, e) => OnSelectedLayerChanged(item.LayerId);
			item.VisibilityChanged += (s, e) => OnLayerVisibilityChanged(item.LayerId, item.State);
			items.Add(item);
			Controls.Add(item);
			// Docked controls stack from the last added upwards: the first row stays on top.
			item.BringToFront();
			return item;
		}

		public void Remove(string layerId)
		{
			// An id that is not in the list is ignored. The removed row is disposed and must not
			// be added again.
			var item = items.Find(i => i.LayerId == layerId);
			if (item == null)
				return;
			items.Remove(item);
			Controls.Remove(item);
			item.Dispose();
		}

		public void Clear()
		{
			// The loop walks the private list rather than Controls, so removing from Controls
			// inside it is allowed; the list is emptied only after every row is disposed.
			foreach (var item in items)
			{
				Controls.Remove(item);
				item.Dispose();
			}
			items.Clear();
		}

		void OnSelectedLayerChanged(string layerId)
		{
			var handler = SelectedLayerChanged;
			if (handler != null)
				handler(this, new TEventArgs<string>(layerId));
		}

		void OnLayerVisibilityChanged(string layerId, State state)
		{
			var handler = LayerVisibilityChanged;
			if (handler != null)
				handler(this, new LayerVisibilityEventArgs(layerId, state));
		}
	}

	/// <summary>
	/// One row of the LayerList: visibility box, name, lock button (lock, unlock or remove the lock,
	/// after the layer's info), delete button and the author of the layer.
	/// </summary>
	public class LayerListItem : UserControl, ILayerMeta
	{
		readonly CheckBox checkVisible = new CheckBox();
		readonly TextBox textName = new TextBox();
		readonly Button buttonLock = new Button();
		readonly Button buttonDelete = new Button();
		readonly Label labelInfo = new Label();
		LayerInfo info;
		/// <summary>
		/// Starts as Selected to match the box, which is checked in the constructor.
		/// </summary>
		State state = State.Selected;
		bool isSelected;
		bool isLocked;
		string layerName;

		/// <summary>
		/// LayerList itself subscribes only to Click and VisibilityChanged; the other events are
		/// left for other listeners.
		/// </summary>
		public event EventHandler<TEventArgs<string>> LayerNameChanged;
		public event EventHandler<UnlockRequestEventArgs> UnlockRequest;
		public event EventHandler LockRequest;
		public event EventHandler Deleted;
		public event EventHandler RemoveLockRequest;
		public event EventHandler VisibilityChanged;

		public LayerListItem(string layerId, string name)
		{
			LayerId = layerId;
			layerName = name;
			// The children sit at fixed points within this 48-pixel height: the box, name and
			// buttons on the top line and the info label below.
			Height = 48;
			BackColor = Color.FromArgb(40, 40, 40);
			ForeColor = Color.White;

			checkVisible.Checked = true;
			checkVisible.Location = new Point(4, 4);
			checkVisible.Size = new Size(18, 20);
			checkVisible.CheckedChanged += checkVisible_CheckedChanged;

			textName.Text = name;
			textName.Location = new Point(24, 4);
			textName.Size = new Size(100, 20);
			textName.BackColor = Color.DimGray;
			textName.ForeColor = Color.White;
			textName.BorderStyle = BorderStyle.FixedSingle;
			// Leaving the box and pressing Enter both commit the name. CommitName ignores
			// unchanged text, so Enter followed by leaving raises LayerNameChanged only once.
			textName.Leave += (s, e) => CommitName();
			textName.KeyDown += textName_KeyDown;
			// A click on the name or on the info label is passed on as the row's own Click, which
			// LayerList turns into SelectedLayerChanged; clicks on the box or the buttons do not
			// select.
			textName.Click += (s, e) => OnClick(e);

			buttonLock.Location = new Point(128, 2);
			buttonLock.Size = new Size(60, 24);
			buttonLock.Text = "Lock";
			buttonLock.Click += buttonLock_Click;

			buttonDelete.Location = new Point(190, 2);
			buttonDelete.Size = new Size(36, 24);
			buttonDelete.Text = "X";
			// The row only raises Deleted; removing it from the list is left to the handler.
			buttonDelete.Click += (s, e) => { if (Deleted != null) Deleted(this, EventArgs.Empty); };

			foreach (var button in new[] { buttonLock, buttonDelete })
			{
				button.FlatStyle = FlatStyle.Flat;
				button.ForeColor = Color.LightGray;
				button.FlatAppearance.BorderColor = Color.DimGray;
			}

			labelInfo.Location = new Point(24, 28);
			labelInfo.Size = new Size(200, 18);
			labelInfo.ForeColor = Color.Silver;
			labelInfo.Click += (s, e) => OnClick(e);

			Controls.AddRange(new Control[] { checkVisible, textName, buttonLock, buttonDelete, labelInfo });
		}

		public string LayerId { get; private set; }

		public bool Editable
		{
			set
			{
				// The visibility box is left enabled, so layers can still be shown or hidden when
				// editing is off.
				textName.ReadOnly = !value;
				buttonLock.Enabled = value;
				buttonDelete.Enabled = value;
			}
		}

		public string LayerName
		{
			get { return layerName; }
		}

		public bool IsLayerVisible
		{
			get { return checkVisible.Checked; }
			set { checkVisible.Checked = value; }
		}

		public bool IsSelected
		{
			get { return isSelected; }
			set
			{
				// This only recolours the row and raises no event.
				isSelected = value;
				BackColor = value ? Color.FromArgb(70, 70, 110) : Color.FromArgb(40, 40, 40);
			}
		}

		/// <summary>
		/// Unselected is a hidden layer; any other state is shown.
		/// </summary>
		public State State
		{
			get { return state; }
			set
			{
				// The field is set before the box, so the CheckedChanged that follows finds that
				// both agree on visibility and returns without raising VisibilityChanged.
				state = value;
				checkVisible.Checked = value != State.Unselected;
			}
		}

		public bool IsLocked
		{
			get { return isLocked; }
			set { isLocked = value; }
		}

		public void ShowInfo(LayerInfo layerInfo)
		{
			info = layerInfo;
			IsLocked = layerInfo.IsLocked;
			// With no lock the button reads Lock, with a lock in force it reads Unlock, and with a
			// lock present but not in force it reads Unprotect.
			buttonLock.Text = !layerInfo.HasLock ? "Lock" : (layerInfo.IsLocked ? "Unlock" : "Unprotect");
			var author = layerInfo.AuthorCredentials;
			// An author's real name comes first, followed by "(locked)" when locked. With no
			// author and no lock the line is blank.
			labelInfo.Text = (author == null || author.IsEmpty ? "" : author.RealName + " ") + (layerInfo.IsLocked ? "(locked)" : "");
		}

		void checkVisible_CheckedChanged(object sender, EventArgs e)
		{
			var newState = checkVisible.Checked ? State.Selected : State.Unselected;
			// Setting the State from outside changes the box too; only the user's change is raised.
			if ((newState == State.Unselected) == (state == State.Unselected))
				return;
			state = newState;
			if (VisibilityChanged != null)
				VisibilityChanged(this, EventArgs.Empty);
		}

		void textName_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				CommitName();
				// Keeps the Enter key from being processed further by the text box once the name
				// is committed.
				e.SuppressKeyPress = true;
			}
		}

		void CommitName()
		{
			if (textName.Text == layerName)
				return;
			layerName = textName.Text;
			if (LayerNameChanged != null)
				LayerNameChanged(this, new TEventArgs<string>(layerName));
		}

		void buttonLock_Click(object sender, EventArgs e)
		{
			// Picks the same case as the button text set in ShowInfo. Before any ShowInfo call,
			// info is null and a click requests a lock.
			if (info == null || !info.HasLock)
			{
				if (LockRequest != null)
					LockRequest(this, EventArgs.Empty);
			}
			else if (info.IsLocked)
			{
				var args = new UnlockRequestEventArgs();
				if (UnlockRequest != null)
					UnlockRequest(this, args);
			}
			else if (RemoveLockRequest != null)
			{
				RemoveLockRequest(this, EventArgs.Empty);
			}
		}
	}
}

// Stand-in for the commercial ComponentOwl BetterListView control (outside code, not on this
// machine). Only the members that PriveRel (049) calls, built on the plain WinForms ListView in
// details view: typed items, sub-items, groups and column headers, grid lines, check boxes, an
// empty-list text, and label editing of sub-items through an overlaid TextBox (or the control a
// RequestEmbeddedControl handler hands in). Editing starts on a double click or a click on the
// already selected item, and only in a list whose owner handles AfterLabelEdit.
namespace ComponentOwl.BetterListView
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    [Flags]
    public enum BetterListViewGridLines
    {
        None = 0,
        Horizontal = 1,
        Vertical = 2,
        Both = 3,
        Grid = 3
    }

    public enum BetterListViewCheckBoxes
    {
        Hide,
        TwoState,
        ThreeState
    }

    public enum BetterListViewLabelEditMode
    {
        Default,
        Text,
        CustomControl
    }

    [Flags]
    public enum BetterListViewLabelEditActivation
    {
        Default = 0,
        SingleClick = 1,
        DoubleClick = 2,
        Keyboard = 4,
        SlowDoubleClickOnFocusedItem = 8
    }

    public enum BetterListViewColumnHeaderStyle
    {
        Default,
        Nominal,
        Unsortable,
        Hidden
    }

    public class BetterListViewEmptyText
    {
        public BetterListViewEmptyText(string text) : this(text, null, SystemColors.GrayText)
        {
        }

        public BetterListViewEmptyText(string text, Font font, Color color)
        {
            Text = text;
            Font = font;
            Color = color;
        }

        public string Text { get; set; }
        public Font Font { get; set; }
        public Color Color { get; set; }

        public static implicit operator BetterListViewEmptyText(string text)
        {
            return new BetterListViewEmptyText(text);
        }
    }

    public class BetterListViewToolTipInfo
    {
        public BetterListViewToolTipInfo(string text)
        {
            Text = text;
        }

        public string Text { get; set; }

        public static implicit operator BetterListViewToolTipInfo(string text)
        {
            return new BetterListViewToolTipInfo(text);
        }
    }

    public class BetterListViewColumnHeader : ColumnHeader
    {
        public BetterListViewColumnHeader()
        {
        }

        public BetterListViewColumnHeader(string text)
        {
            Text = text;
        }

        /// <summary>
        /// Style is stored only, so a Hidden or Unsortable column is shown and handled like any
        /// other in this stub, unlike BetterListView.
        /// </summary>
        public BetterListViewColumnHeaderStyle Style { get; set; }
    }

    /// <summary>
    /// A group of the list; ListViewGroup is sealed, so the group carries one.
    /// </summary>
    public class BetterListViewGroup
    {
        internal readonly ListViewGroup Inner = new ListViewGroup();

        public BetterListViewGroup()
        {
            Inner.Tag = this;
        }

        public string Header
        {
            get { return Inner.Header; }
            set { Inner.Header = value; }
        }

        public string Name
        {
            get { return Inner.Name; }
            set { Inner.Name = value; }
        }

        public Font Font { get; set; }
        /// <summary>
        /// IsExpanded is stored only: groups in this stub never collapse, unlike BetterListView's
        /// collapsible groups.
        /// </summary>
        public bool IsExpanded { get; set; } = true;
        public object Tag { get; set; }
    }

    public class BetterListViewSubItem
    {
        private string mText;
        internal BetterListViewItem Owner;

        public BetterListViewSubItem() : this("")
        {
        }

        public BetterListViewSubItem(string text)
        {
            mText = text ?? "";
        }

        /// <summary>
        /// These tooltips are kept but never shown by this stub, whereas BetterListView shows them
        /// when the pointer rests on the sub-item.
        /// </summary>
        public List<BetterListViewToolTipInfo> ToolTips { get; } = new List<BetterListViewToolTipInfo>();

        public BetterListViewItem Item
        {
            get { return Owner; }
        }

        public int Index
        {
            get { return Owner == null ? -1 : Owner.SubItems.IndexOf(this); }
        }

        public string Text
        {
            get { return Owner == null ? mText : Owner.BaseSubItem(Index).Text; }
            set
            {
                mText = value ?? "";
                if (Owner != null)
                {
                    Owner.BaseSubItem(Index).Text = mText;
                }
            }
        }

        public object Tag { get; set; }
    }

    public class BetterListViewSubItemCollection : IEnumerable<BetterListViewSubItem>
    {
        private readonly BetterListViewItem mItem;
        private readonly List<BetterListViewSubItem> mList = new List<BetterListViewSubItem>();

        internal BetterListViewSubItemCollection(BetterListViewItem item)
        {
            mItem = item;
        }

        public BetterListViewSubItem this[int index]
        {
            get { return mList[index]; }
        }

        public int Count
        {
            get { return mList.Count; }
        }

        public int IndexOf(BetterListViewSubItem subItem)
        {
            return mList.IndexOf(subItem);
        }

        public BetterListViewSubItem Add(string text)
        {
            return Add(new BetterListViewSubItem(text));
        }

        public BetterListViewSubItem Add(BetterListViewSubItem subItem)
        {
            string text = subItem.Text;
            if (mList.Count > 0)
            {
                mItem.AddBaseSubItem();
            }
            subItem.Owner = mItem;
            mList.Add(subItem);
            subItem.Text = text;
            return subItem;
        }

        public IEnumerator<BetterListViewSubItem> GetEnumerator()
        {
            return mList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class BetterListViewItem : ListViewItem
    {
        public BetterListViewItem() : this("")
        {
        }

        public BetterListViewItem(string text) : base(text ?? "")
        {
            SubItems = new BetterListViewSubItemCollection(this);
            SubItems.Add(text);
        }

        public new BetterListViewSubItemCollection SubItems { get; }

        public new BetterListViewGroup Group
        {
            get { return base.Group == null ? null : (BetterListViewGroup)base.Group.Tag; }
            set { base.Group = value == null ? null : value.Inner; }
        }

        internal ListViewSubItem BaseSubItem(int index)
        {
            return base.SubItems[index];
        }

        internal void AddBaseSubItem()
        {
            base.SubItems.Add("");
        }
    }

    public class BetterListViewItemBounds
    {
        public BetterListViewItemBounds(Rectangle bounds)
        {
            BoundsOuterExtended = bounds;
        }

        public Rectangle BoundsOuterExtended { get; }
    }

    public class BetterListViewItemCollection : IEnumerable<BetterListViewItem>
    {
        private readonly BetterListView mOwner;

        internal BetterListViewItemCollection(BetterListView owner)
        {
            mOwner = owner;
        }

        private ListView.ListViewItemCollection Base
        {
            get { return ((ListView)mOwner).Items; }
        }

        public BetterListViewItem this[int index]
        {
            get { return (BetterListViewItem)Base[index]; }
        }

        public int Count
        {
            get { return Base.Count; }
        }

        public BetterListViewItem Add(BetterListViewItem item)
        {
            Base.Add(item);
            mOwner.UpdateEmptyText();
            return item;
        }

        public BetterListViewItem Add(string text)
        {
            return Add(new BetterListViewItem(text));
        }

        public void AddRange(IEnumerable<BetterListViewItem> items)
        {
            foreach (BetterListViewItem item in items)
            {
                Base.Add(item);
            }
            mOwner.UpdateEmptyText();
        }

        public void Remove(BetterListViewItem item)
        {
            Base.Remove(item);
            mOwner.UpdateEmptyText();
        }

        public void Clear()
        {
            Base.Clear();
            mOwner.UpdateEmptyText();
        }

        public IEnumerator<BetterListViewItem> GetEnumerator()
        {
            var items = new List<BetterListViewItem>();
            foreach (ListViewItem item in Base)
            {
                items.Add((BetterListViewItem)item);
            }
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class BetterListViewSelectedItemCollection : IEnumerable<BetterListViewItem>
    {
        private readonly BetterListView mOwner;

        internal BetterListViewSelectedItemCollection(BetterListView owner)
        {
            mOwner = owner;
        }

        private ListView.SelectedListViewItemCollection Base
        {
            get { return ((ListView)mOwner).SelectedItems; }
        }

        public BetterListViewItem this[int index]
        {
            get { return (BetterListViewItem)Base[index]; }
        }

        public int Count
        {
            get { return Base.Count; }
        }

        public IEnumerator<BetterListViewItem> GetEnumerator()
        {
            var items = new List<BetterListViewItem>();
            foreach (ListViewItem item in Base)
            {
                items.Add((BetterListViewItem)item);
            }
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class BetterListViewGroupCollection : IEnumerable<BetterListViewGroup>
    {
        private readonly BetterListView mOwner;
        private readonly List<BetterListViewGroup> mList = new List<BetterListViewGroup>();

        internal BetterListViewGroupCollection(BetterListView owner)
        {
            mOwner = owner;
        }

        public BetterListViewGroup this[int index]
        {
            get { return mList[index]; }
        }

        public int Count
        {
            get { return mList.Count; }
        }

        public BetterListViewGroup Add(BetterListViewGroup group)
        {
            mList.Add(group);
            ((ListView)mOwner).Groups.Add(group.Inner);
            return group;
        }

        public IEnumerator<BetterListViewGroup> GetEnumerator()
        {
            return mList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class BetterListViewDrawBackgroundEventArgs : EventArgs
    {
        public BetterListViewDrawBackgroundEventArgs(Graphics graphics)
        {
            Graphics = graphics;
        }

        public Graphics Graphics { get; }
    }

    public delegate void BetterListViewDrawBackgroundEventHandler(object sender, BetterListViewDrawBackgroundEventArgs eventArgs);

    public class BetterListViewLabelEditEventArgs : EventArgs
    {
        public BetterListViewLabelEditEventArgs(BetterListViewSubItem subItem, string label)
        {
            SubItem = subItem;
            Label = label;
        }

        public BetterListViewSubItem SubItem { get; }
        public string Label { get; }
    }

    public class BetterListViewLabelEditCancelEventArgs : BetterListViewLabelEditEventArgs
    {
        public BetterListViewLabelEditCancelEventArgs(BetterListViewSubItem subItem) : base(subItem, subItem.Text)
        {
        }

        public bool CancelEdit { get; set; }
    }

    public delegate void BetterListViewLabelEditEventHandler(object sender, BetterListViewLabelEditEventArgs e);

    public delegate void BetterListViewLabelEditCancelEventHandler(object sender, BetterListViewLabelEditCancelEventArgs e);

    /// <summary>
    /// An editor control that a RequestEmbeddedControl handler hands to the list.
    /// </summary>
    public interface IBetterListViewEmbeddedControl
    {
        string LabelText { get; }

        void SetData(string text);
    }

    public class BetterListViewComboBoxEmbeddedControl : ComboBox, IBetterListViewEmbeddedControl
    {
        public string LabelText
        {
            get { return Text; }
        }

        public void SetData(string text)
        {
            Text = text;
        }
    }

    public class BetterListViewRequestEmbeddedControlEventArgs : EventArgs
    {
        public BetterListViewRequestEmbeddedControlEventArgs(BetterListViewSubItem subItem)
        {
            SubItem = subItem;
        }

        public BetterListViewSubItem SubItem { get; }
    }

    public delegate IBetterListViewEmbeddedControl BetterListViewRequestEmbeddedControlEventHandler(object sender, BetterListViewRequestEmbeddedControlEventArgs eventArgs);

    public class BetterListView : ListView, ISupportInitialize
    {
        private readonly Label mEmptyLabel = new Label();
        private BetterListViewEmptyText mEmptyText;
        private BetterListViewGridLines mGridLines;
        private BetterListViewCheckBoxes mCheckBoxes;
        private Control mEditor;
        private BetterListViewSubItem mEditSubItem;

        public BetterListView()
        {
            View = View.Details;
            FullRowSelect = true;
            HideSelection = false;
            Items = new BetterListViewItemCollection(this);
            SelectedItems = new BetterListViewSelectedItemCollection(this);
            Groups = new BetterListViewGroupCollection(this);
            mEmptyLabel.Visible = false;
            mEmptyLabel.AutoSize = true;
            mEmptyLabel.Location = new Point(8, 28);
            Controls.Add(mEmptyLabel);
        }

        public event BetterListViewDrawBackgroundEventHandler DrawBackground;
        public event BetterListViewLabelEditCancelEventHandler BeforeLabelEdit;
        public new event BetterListViewLabelEditEventHandler AfterLabelEdit;
        public event BetterListViewRequestEmbeddedControlEventHandler RequestEmbeddedControl;

        public new BetterListViewItemCollection Items { get; }
        public new BetterListViewSelectedItemCollection SelectedItems { get; }
        public new BetterListViewGroupCollection Groups { get; }

        public BetterListViewLabelEditActivation LabelEditActivation { get; set; }
        public BetterListViewLabelEditMode LabelEditModeSubItems { get; set; }
        public bool AllowMultiColumnSorting { get; set; }
        public bool ShowDefaultGroupHeader { get; set; }
        /// <summary>
        /// ColorGridLines is stored but never read in this stub, so grid lines keep the plain
        /// ListView colour, whereas BetterListView draws them in this colour.
        /// </summary>
        public Color ColorGridLines { get; set; } = SystemColors.ControlLight;

        public new BetterListViewGridLines GridLines
        {
            get { return mGridLines; }
            set
            {
                mGridLines = value;
                // Any value other than None switches on the WinForms grid, which always draws both
                // horizontal and vertical lines, so Horizontal or Vertical alone looks like Both
                // in this stub, unlike BetterListView.
                base.GridLines = value != BetterListViewGridLines.None;
            }
        }

        public new BetterListViewCheckBoxes CheckBoxes
        {
            get { return mCheckBoxes; }
            set
            {
                mCheckBoxes = value;
                // ThreeState falls back to the two-state WinForms check boxes here, so no item can
                // show the indeterminate state that BetterListView offers.
                base.CheckBoxes = value != BetterListViewCheckBoxes.Hide;
            }
        }

        /// <summary>
        /// Menu for a right click on an item; the list takes it as its menu when it has none.
        /// </summary>
        public ContextMenuStrip ContextMenuStripItems
        {
            get { return base.ContextMenuStrip; }
            set
            {
                // Only the first assignment takes effect, and the menu opens anywhere on the list,
                // not just over items, whereas BetterListView keeps this as a separate menu for
                // items.
                if (base.ContextMenuStrip == null)
                {
                    base.ContextMenuStrip = value;
                }
            }
        }

        public BetterListViewEmptyText EmptyText
        {
            get { return mEmptyText; }
            set
            {
                mEmptyText = value;
                UpdateEmptyText();
            }
        }

        public Rectangle ClientRectangleInner
        {
            get { return ClientRectangle; }
        }

        public BetterListViewItem BottomItem
        {
            get { return Items.Count == 0 ? null : Items[Items.Count - 1]; }
        }

        public BetterListViewItemBounds GetItemBounds(BetterListViewItem item)
        {
            return new BetterListViewItemBounds(item.Bounds);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        internal void UpdateEmptyText()
        {
            mEmptyLabel.Text = mEmptyText == null ? "" : mEmptyText.Text;
            if (mEmptyText != null && mEmptyText.Font != null)
            {
                mEmptyLabel.Font = mEmptyText.Font;
            }
            if (mEmptyText != null)
            {
                mEmptyLabel.ForeColor = mEmptyText.Color;
            }
            mEmptyLabel.Visible = mEmptyLabel.Text.Length > 0 && base.Items.Count == 0;
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);
            DrawBackground?.Invoke(this, new BetterListViewDrawBackgroundEventArgs(pevent.Graphics));
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            BeginEdit(e.Location);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            bool wasSelected = mEditor == null && e.Button == MouseButtons.Left && HitTest(e.Location).Item is ListViewItem item && item.Selected && item.Focused && SelectedItems.Count == 1;
            base.OnMouseUp(e);
            if (wasSelected && e.Clicks == 1 && (LabelEditActivation & (BetterListViewLabelEditActivation.SingleClick | BetterListViewLabelEditActivation.SlowDoubleClickOnFocusedItem)) != 0)
            {
                BeginEdit(e.Location);
            }
        }

        private void BeginEdit(Point location)
        {
            if (AfterLabelEdit == null || mEditor != null)
            {
                return;
            }
            ListViewHitTestInfo hit = HitTest(location);
            if (!(hit.Item is BetterListViewItem item) || hit.SubItem == null)
            {
                return;
            }
            int index = item.SubItems.Count;
            for (int i = 0; i < item.SubItems.Count; i++)
            {
                if (item.BaseSubItem(i) == hit.SubItem)
                {
                    index = i;
                }
            }
            if (index >= item.SubItems.Count)
            {
                return;
            }
            BetterListViewSubItem subItem = item.SubItems[index];
            var before = new BetterListViewLabelEditCancelEventArgs(subItem);
            BeforeLabelEdit?.Invoke(this, before);
            if (before.CancelEdit)
            {
                return;
            }
            Control editor = null;
            if (LabelEditModeSubItems == BetterListViewLabelEditMode.CustomControl)
            {
                editor = RequestEmbeddedControl?.Invoke(this, new BetterListViewRequestEmbeddedControlEventArgs(subItem)) as Control;
                if (editor == null)
                {
                    return;
                }
                ((IBetterListViewEmbeddedControl)editor).SetData(subItem.Text);
            }
            else
            {
                editor = new TextBox { Text = subItem.Text };
            }
            Rectangle bounds = hit.SubItem.Bounds;
            if (index == 0 && Columns.Count > 0)
            {
                bounds.Width = Columns[0].Width;
            }
            // The editor lies over the cell on the list's parent, so that it gets the keys itself.
            Control host = Parent ?? this;
            bounds.Location = host.PointToClient(PointToScreen(bounds.Location));
            editor.Bounds = bounds;
            // Enter and Escape end the edit rather than acting on the form's buttons.
            editor.PreviewKeyDown += (s, e) => e.IsInputKey |= e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape;
            editor.KeyDown += Editor_KeyDown;
            editor.LostFocus += (s, e) => EndEdit(true);
            mEditor = editor;
            mEditSubItem = subItem;
            host.Controls.Add(editor);
            editor.BringToFront();
            editor.Focus();
        }

        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.Handled = true;
                EndEdit(true);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                EndEdit(false);
            }
        }

        private void EndEdit(bool accept)
        {
            Control editor = mEditor;
            BetterListViewSubItem subItem = mEditSubItem;
            if (editor == null)
            {
                return;
            }
            mEditor = null;
            mEditSubItem = null;
            string text = editor is IBetterListViewEmbeddedControl embedded ? embedded.LabelText : editor.Text;
            editor.Parent?.Controls.Remove(editor);
            editor.Dispose();
            if (accept && subItem.Item != null && subItem.Item.ListView == this)
            {
                subItem.Text = text;
                AfterLabelEdit?.Invoke(this, new BetterListViewLabelEditEventArgs(subItem, text));
            }
            Focus();
        }
    }
}

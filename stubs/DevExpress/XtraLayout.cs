// Stand-in for DevExpress (not served here): the layout control and its groups and items,
// written from the planner's calls. Each item's control sits where the designer puts it; hidden
// items give up their rows, and BestFit/Root.MinSize follow the visible items.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout.Utils
{
    public enum LayoutVisibility { Always, Never, OnlyInCustomization, OnlyInRuntime }

    public struct Padding
    {
        public Padding(int all) : this(all, all, all, all) { }
        public Padding(int left, int right, int top, int bottom) { Left = left; Right = right; Top = top; Bottom = bottom; }
        public int Left { get; }
        public int Right { get; }
        public int Top { get; }
        public int Bottom { get; }
    }
}

namespace DevExpress.XtraLayout
{
    public enum SizeConstraintsType { Default, SupportHorzAlignment, Custom }

    public class OptionsItemText { public int TextToControlDistance { get; set; } }

    public class OptionsCustomizationForm
    {
        public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; }
        public bool ShowLoadButton { get; set; }
        public bool ShowSaveButton { get; set; }
    }

    public class OptionsFocus
    {
        public bool AllowFocusControlOnActivatedTabPage { get; set; }
        public bool AllowFocusControlOnLabelClick { get; set; }
    }

    public class OptionsSerialization
    {
        public bool RestoreAppearanceItemCaption { get; set; }
        public bool RestoreAppearanceTabPage { get; set; }
        public bool RestoreLayoutGroupAppearanceGroup { get; set; }
        public bool RestoreLayoutItemCustomizationFormText { get; set; }
        public bool RestoreLayoutItemText { get; set; }
        public DefaultBoolean StoreAppearance { get; set; }
    }

    public class OptionsView { public bool UseDefaultDragAndDropRendering { get; set; } }

    public class LayoutItemCollection : List<BaseLayoutItem> { }

    public abstract class BaseLayoutItem : Component, ISupportInitialize
    {
        Size minSize;

        public string Name { get; set; }
        public bool TextVisible { get; set; } = true;
        public Point Location { get; set; }
        public Size Size { get; set; }
        public Size MaxSize { get; set; }
        public virtual Size MinSize { get { return minSize; } set { minSize = value; } }
        public SizeConstraintsType SizeConstraintsType { get; set; }
        public LayoutVisibility Visibility { get; set; }
        public bool ShowInCustomizationForm { get; set; } = true;
        public virtual Utils.Padding Padding { get; set; } = new Utils.Padding(2);

        /// <summary>
        /// Only the visibility changes in this stub. The item stays in its group's Items and is not
        /// added to HiddenItems, whereas DevExpress moves the item to the hidden items.
        /// </summary>
        public void HideToCustomization() { Visibility = LayoutVisibility.OnlyInCustomization; }

        internal bool Shown { get { return Visibility == LayoutVisibility.Always || Visibility == LayoutVisibility.OnlyInRuntime; } }

        /// <summary>
        /// The size the item takes: its designed size, grown to MinSize under custom constraints.
        /// </summary>
        internal virtual Size Measure()
        {
            return SizeConstraintsType == SizeConstraintsType.Custom ? new Size(Math.Max(Size.Width, MinSize.Width), Math.Max(Size.Height, MinSize.Height)) : Size;
        }

        internal virtual void Arrange(Point origin, bool visible) { }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class EmptySpaceItem : BaseLayoutItem { }

    /// <summary>
    /// Places its control in its bounds, less its padding.
    /// </summary>
    public class LayoutControlItem : BaseLayoutItem
    {
        public Control Control { get; set; }

        /// <summary>
        /// No caption is drawn in this stub, whatever TextVisible says, whereas DevExpress shows
        /// the item's text beside its control.
        /// </summary>
        internal override void Arrange(Point origin, bool visible)
        {
            if (Control == null) return;
            Size size = Measure();
            Control.SetBounds(origin.X + Padding.Left, origin.Y + Padding.Top, size.Width - Padding.Left - Padding.Right, size.Height - Padding.Top - Padding.Bottom);
            Control.Visible = visible;
        }
    }

    /// <summary>
    /// Stacks its items in rows by their designed top; a row whose items are all hidden takes no
    /// height, and a row that grows pushes the rows below it down.
    /// </summary>
    public class LayoutControlGroup : BaseLayoutItem
    {
        public LayoutItemCollection Items { get; } = new LayoutItemCollection();
        public bool GroupBordersVisible { get; set; } = true;
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        public OptionsItemText OptionsItemText { get; } = new OptionsItemText();

        public override Size MinSize { get { return Measure(); } set { } }

        internal virtual IEnumerable<BaseLayoutItem> Children { get { return Items; } }

        IEnumerable<(int designTop, int top, int height, BaseLayoutItem[] items)> Rows()
        {
            int top = 0;
            foreach (var row in Children.GroupBy(i => i.Location.Y).OrderBy(g => g.Key))
            {
                var shown = row.Where(i => i.Shown).ToArray();
                int height = shown.Length == 0 ? 0 : shown.Max(i => i.Measure().Height);
                yield return (row.Key, top, height, row.ToArray());
                top += height;
            }
        }

        internal override Size Measure()
        {
            int width = 0, height = 0;
            foreach (var row in Rows())
            {
                foreach (var item in row.items.Where(i => i.Shown)) width = Math.Max(width, item.Location.X + item.Measure().Width);
                height = row.top + row.height;
            }
            return new Size(width, height);
        }

        internal override void Arrange(Point origin, bool visible)
        {
            foreach (var row in Rows())
            {
                foreach (var item in row.items)
                {
                    item.Arrange(new Point(origin.X + item.Location.X, origin.Y + row.top), visible && item.Shown);
                }
            }
        }
    }

    /// <summary>
    /// Shows its selected page inside the frame the designer gives around it.
    /// </summary>
    public class TabbedControlGroup : LayoutControlGroup
    {
        public LayoutItemCollection TabPages { get; } = new LayoutItemCollection();
        public LayoutControlGroup SelectedTabPage { get; set; }
        /// <summary>
        /// No tab headers are drawn in this stub, whatever this value is, so the user cannot switch
        /// pages; only SelectedTabPage chooses the page shown. DevExpress shows the headers.
        /// </summary>
        public DefaultBoolean ShowTabHeader { get; set; }
        public Utils.Padding Spacing { get; set; }

        Size Frame { get { var page = SelectedTabPage ?? (TabPages.FirstOrDefault() as LayoutControlGroup); return page == null ? Size.Empty : Size - page.Size; } }

        internal override Size Measure()
        {
            var page = SelectedTabPage ?? (TabPages.FirstOrDefault() as LayoutControlGroup);
            return page == null ? Size : page.Measure() + Frame;
        }

        internal override void Arrange(Point origin, bool visible)
        {
            Size frame = Frame;
            foreach (LayoutControlGroup page in TabPages)
            {
                page.Arrange(new Point(origin.X + frame.Width / 2, origin.Y + frame.Height - frame.Width / 2), visible && (page == (SelectedTabPage ?? TabPages[0])));
            }
        }
    }

    public class HiddenItemsCollection : List<BaseLayoutItem> { }

    /// <summary>
    /// Hosts the controls of its items and lays them out from Root.
    /// </summary>
    public class LayoutControl : Panel, ISupportInitialize
    {
        int updates;

        public LayoutControlGroup Root { get; set; }
        public bool AllowCustomization { get; set; }
        public HiddenItemsCollection HiddenItems { get; } = new HiddenItemsCollection();
        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();
        public OptionsFocus OptionsFocus { get; } = new OptionsFocus();
        public OptionsSerialization OptionsSerialization { get; } = new OptionsSerialization();
        public OptionsView OptionsView { get; } = new OptionsView();

        public void BeginUpdate() { updates++; }

        public void EndUpdate()
        {
            if (--updates <= 0) { updates = 0; ArrangeItems(); }
        }

        /// <summary>
        /// Lays the items out at their best sizes; Root.MinSize then gives the space they take.
        /// </summary>
        public void BestFit() { ArrangeItems(); }

        public void BeginInit() { updates++; }
        public void EndInit() { EndUpdate(); }

        /// <summary>
        /// BestFit also runs this arrangement, so items keep their designed sizes (grown to MinSize
        /// only under custom constraints). DevExpress BestFit instead resizes the items to fit
        /// their content.
        /// </summary>
        void ArrangeItems()
        {
            foreach (var item in HiddenItems) item.Arrange(Point.Empty, false);
            Root?.Arrange(Point.Empty, true);
        }
    }
}

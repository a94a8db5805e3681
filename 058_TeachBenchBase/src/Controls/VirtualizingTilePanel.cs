/*
 * Virtualizing panel that lays items out in equal-sized cells along lines and scrolls them itself
 * through IScrollInfo. Items fill each line before the next one starts; ItemFlow decides whether
 * lines are rows stacked downward (Vertical) or columns stepping rightward (Horizontal). With
 * TileMode the items per line follow from the available size and ChildWidth or ChildHeight;
 * otherwise ItemStreaks sets the count and the cross axis is divided evenly among them.
 * MeasureOverride stores extent and viewport, realizes containers only for the visible index range
 * and queues removal of the rest. ArrangeOverride places realized containers at absolute
 * positions, and a TranslateTransform set to the negative offset shifts the whole panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

namespace TeachBench.Base.Controls
{
    public class VirtualizingTilePanel : VirtualizingPanel, IScrollInfo
    {
 
#region Members

        public static readonly DependencyProperty ItemFlowProperty = CreateItemFlowProperty();
        /// <summary>
        /// Items per line when TileMode is false; it is also the divisor for the cross-axis cell
        /// size, so it has to be above zero.
        /// </summary>
        public static readonly DependencyProperty ItemStreaksProperty = CreateItemStreakProperty();
        /// <summary>
        /// When true, which is the default, the per-line count comes from
        /// CalculateChildrenPerStreakTiled; when false, ItemStreaks fixes it and AutoChildSize can
        /// take effect.
        /// </summary>
        public static readonly DependencyProperty TileModeProperty = CreateTileModeProperty();
        public static readonly DependencyProperty ChildWidthProperty = CreateChildWidthProperty();
        public static readonly DependencyProperty ChildHeightProperty = CreateChildHeightProperty();
        /// <summary>
        /// Acts only when TileMode is false; CalculateChildSizeNonTiled then writes both ChildWidth
        /// and ChildHeight from the available size.
        /// </summary>
        public static readonly DependencyProperty AutoChildSizeProperty = CreateAutoChildSizeProperty();

        /// <summary>
        /// Distance moved by each LineUp, LineDown, LineLeft and LineRight call, independent of the
        /// cell size.
        /// </summary>
        public const double SCROLLSTEPSIZE = 10;
        public const bool TILEMODEDEFAULT = true;
        public const Orientation ITEMFLOWDEFAULT = Orientation.Vertical;
        public const int ITEMSTREAKSDEFAULT = 16;
        public const double CHILDSIZEDEFAULT = 100;

        /// <summary>
        /// The ScrollViewer hosting the panel; the offset setters, UpdateScrollInfo and the
        /// child-size and visual-children callbacks tell it to refresh its scroll bars when it is
        /// set.
        /// </summary>
        private ScrollViewer owner_;
        private bool canHScroll_;
        private bool canVScroll_;
        /// <summary>
        /// Current scroll offsets, kept between 0 and extent minus viewport by SetHorizontalOffset
        /// and SetVerticalOffset.
        /// </summary>
        private Point offset_;
        /// <summary>
        /// Total size of all items as last computed by UpdateViewport; GetVisibleRange and
        /// BringIndexIntoView derive the items per line from it.
        /// </summary>
        private Size _extent = new Size(0, 0);
        /// <summary>
        /// The panel's RenderTransform; its X and Y hold the negated offsets, so children arranged
        /// at absolute positions appear scrolled.
        /// </summary>
        private readonly TranslateTransform _trans = new TranslateTransform();
        /// <summary>
        /// Last size handed to UpdateViewport from measure, arrange or a size change; an infinite
        /// side means nothing limits that direction.
        /// </summary>
        private Size _viewport = new Size(0, 0);

#endregion

#region Constructor
        public VirtualizingTilePanel()
        {
            // The transform is assigned once, so scrolling only has to change its X and Y.
            RenderTransform = _trans;

            this.SizeChanged += (s, e) =>
            {
                // Checks if there is a Exent change before calling InvalidatScrollInfo so this wont do a unnessesary layout !
                // If the Extent Size has changed this is called to init a new layout pass !
                UpdateScrollInfo(RenderSize);
            };
        }
#endregion

#region DependencyProperties

        private static DependencyProperty CreateItemFlowProperty()
        {
            return DependencyProperty.Register(
                "ItemFlow",
                typeof(Orientation),
                typeof(VirtualizingTilePanel),
                new FrameworkPropertyMetadata(
                    ITEMFLOWDEFAULT,
                    FrameworkPropertyMetadataOptions.AffectsMeasure |
                    FrameworkPropertyMetadataOptions.AffectsArrange
                )
            );
        }
        /// <summary>
        /// Direction in which lines advance: Vertical stacks rows downward and Horizontal steps
        /// columns rightward. Layout, visible-range and wheel handling all branch on it.
        /// </summary>
        public Orientation ItemFlow
        {
            get { return (Orientation)GetValue(ItemFlowProperty); }
            set { SetValue(ItemFlowProperty, value); }
        }

        private static DependencyProperty CreateItemStreakProperty()
        {
            return DependencyProperty.Register(
                "ItemStreaks",
                typeof(int),
                typeof(VirtualizingTilePanel),
                new FrameworkPropertyMetadata(
                    ITEMSTREAKSDEFAULT,
                    FrameworkPropertyMetadataOptions.AffectsMeasure |
                    FrameworkPropertyMetadataOptions.AffectsArrange
                )
            );
        }
        public int ItemStreaks
        {
            get { return (int)GetValue(ItemStreaksProperty); }
            set { SetValue(ItemStreaksProperty, value); }
        }

        private static DependencyProperty CreateTileModeProperty()
        {
            return DependencyProperty.Register(
                "TileMode",
                typeof(bool),
                typeof(VirtualizingTilePanel),
                new FrameworkPropertyMetadata(
                    TILEMODEDEFAULT,
                    FrameworkPropertyMetadataOptions.AffectsMeasure |
                    FrameworkPropertyMetadataOptions.AffectsArrange
                )
            );
        }
        public bool TileMode
        {
            get { return (bool)GetValue(TileModeProperty); }
            set { SetValue(TileModeProperty, value); }
        }

        private static DependencyProperty CreateChildWidthProperty()
        {
            return DependencyProperty.Register(
                "ChildWidth",
                typeof(Double),
                typeof(VirtualizingTilePanel),
                new FrameworkPropertyMetadata(
                    CHILDSIZEDEFAULT,
                    FrameworkPropertyMetadataOptions.AffectsMeasure |
                    FrameworkPropertyMetadataOptions.AffectsArrange,
                    OnChildSizeChanged
                )
            );
        }
        public double ChildWidth
        {
            get { return (double)GetValue(ChildWidthProperty); }
            set { SetValue(ChildWidthProperty, value); }
        }

        private static DependencyProperty CreateChildHeightProperty()
        {
            return DependencyProperty.Register(
                "ChildHeight",
                typeof(double),
                typeof(VirtualizingTilePanel),
                new FrameworkPropertyMetadata(
                    CHILDSIZEDEFAULT,
                    FrameworkPropertyMetadataOptions.AffectsMeasure |
                    FrameworkPropertyMetadataOptions.AffectsArrange,
                    OnChildSizeChanged
                )
            );
        }
        public double ChildHeight
        {
            get { return (double)GetValue(ChildHeightProperty); }
            set { SetValue(ChildHeightProperty, value); }
        }

        /// <summary>
        /// Fires for ChildWidth and ChildHeight, including when CalculateChildSizeNonTiled writes
        /// them during layout. The owner refreshes its scroll bars, while the AffectsMeasure flag
        /// queues a new measure.
        /// </summary>
        private static void OnChildSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            // The cast to IScrollInfo lets the static callback reach ScrollOwner.
            IScrollInfo panel = d as IScrollInfo;
            if(panel != null && panel.ScrollOwner != null)
            {
                panel.ScrollOwner.InvalidateScrollInfo();
            }
        }

        private static DependencyProperty CreateAutoChildSizeProperty()
        {
            return DependencyProperty.Register(
                "AutoChildSize",
                typeof(bool),
                typeof(VirtualizingTilePanel),
                new FrameworkPropertyMetadata(
                    true,
                    FrameworkPropertyMetadataOptions.AffectsMeasure |
                    FrameworkPropertyMetadataOptions.AffectsArrange
                )
            );
        }
        public bool AutoChildSize
        {
            get { return (bool)GetValue(AutoChildSizeProperty); }
            set { SetValue(AutoChildSizeProperty, value); }
        }

#endregion

#region Override Methodes

        /// <summary>
        /// This gets called if a controle needs to scroll to another Control to bring a index into view.
        /// </summary>
        /// <param name="index">Index to bring into View</param>
        protected override void BringIndexIntoView(int index)
        {
            // Items per line as ArrangeChild lays them out: the tiles that fit across the extent,
            // or ItemStreaks when not tiled. For example, 4 per line put index 9 in line 2.
            int childrenPerTile = TileMode ? CalculateChildrenPerStreakTiled(_extent) : ItemStreaks;
            int streakIndex = childrenPerTile > 0 ? index / childrenPerTile : 0;
            // After this, index is the position inside its line, and streakIndex selects the
            // line.
            index -= streakIndex * childrenPerTile;

            double offsetX = 0;
            double offsetY = 0;

            switch (ItemFlow)
            {
                // Horizontal flow steps lines (columns) along X and positions along Y. Vertical
                // flow is the mirror image.
                case Orientation.Horizontal:
                    offsetX = streakIndex * ChildWidth;
                    offsetY = index * ChildHeight;
                    break;

                case Orientation.Vertical:
                    offsetY = streakIndex * ChildHeight;
                    offsetX = index * ChildWidth;
                    break;
            }

            // The item's cell in panel coordinates, compared below with the rectangle currently
            // scrolled into view.
            var itemRect = new Rect(new Point(offsetX, offsetY), new Size(ChildWidth, ChildHeight));
            var offsetRect = new Rect(new Point(HorizontalOffset, VerticalOffset), new Size(ViewportWidth, ViewportHeight));

            // Check if item is not visible and if not if so move the two offsets to the element
            if (!offsetRect.Contains(itemRect))
            {
                SetHorizontalOffset(offsetX);
                SetVerticalOffset(offsetY);
            }
        }

        /// <summary>
        /// Calculates the amount of UIelements that fit in a streak.
        /// </summary>
        /// <param name="availableSize"></param>
        /// <returns></returns>
        private int CalculateChildrenPerStreakTiled(Size availableSize)
        {
            int itemsPerStreak;
            switch (ItemFlow)
            {
                case Orientation.Horizontal:
                    // An unbounded cross axis puts every realized child into one line, so the
                    // count is Children.Count, which is zero before any container exists.
                    if (availableSize.Height == Double.PositiveInfinity)
                    {
                        itemsPerStreak = Children.Count;
                    }
                    else
                    {
                        // Floor keeps only whole cells and Max guarantees at least one, so a space
                        // smaller than a cell still holds one item. Height 350 with ChildHeight
                        // 100 gives 3.
                        itemsPerStreak = Math.Max(1, (int)Math.Floor(availableSize.Height / ChildHeight));
                    }
                    break;

                case Orientation.Vertical:
                    if (availableSize.Width == Double.PositiveInfinity)
                    {
                        itemsPerStreak = Children.Count;
                    }
                    else
                    {
                        itemsPerStreak = Math.Max(1, (int)Math.Floor(availableSize.Width / ChildWidth));
                    }
                    break;

                default:
                    // Reached only if ItemFlow holds a value other than Horizontal or Vertical.
                    throw new Exception(); // shouldn't happen
            }
            return itemsPerStreak;
        }

        /// <summary>
        /// Cell size when TileMode is false. The size argument differs by caller: _extent from
        /// GetVisibleRange, the available size from measure and extent, and finalSize from arrange.
        /// </summary>
        private Size CalculateChildSizeNonTiled(Size availableSize)
        {
            Size result;
            // With AutoChildSize on and TileMode off, the cell becomes a square whose side is the
            // cross-axis length. The value is also written to ChildWidth and ChildHeight, which,
            // when it differs, runs OnChildSizeChanged and queues another measure.
            if (AutoChildSize && !TileMode)
            {
                if (ItemFlow == Orientation.Vertical)
                {
                    ChildHeight = ChildWidth = availableSize.Width;
                    result = new Size(availableSize.Width, availableSize.Width);
                }
                else
                {
                    ChildHeight = ChildWidth = availableSize.Height;
                    result = new Size(availableSize.Height, availableSize.Height);
                }
            }
            else
            {
                result = new Size(ChildWidth, ChildHeight);
            }

            // The cross-axis side is then split evenly over ItemStreaks lines. With AutoChildSize
            // off, Vertical flow, width 800, ItemStreaks 16 and ChildHeight 100, the result is 50
            // by 100.
            switch (ItemFlow)
            {
                case Orientation.Horizontal:
                    result.Height = availableSize.Height / ItemStreaks;
                    break;

                case Orientation.Vertical:
                    result.Width = availableSize.Width / ItemStreaks;
                    break;

                default:
                    throw new Exception(); // shouldn't happen
            }
            return result;
        }

        /// <summary>
        /// Computes the inclusive range of item indexes whose lines overlap the viewport from
        /// offset_, _viewport and _extent, so UpdateViewport must already have run for the current
        /// size.
        /// </summary>
        private void GetVisibleRange(out int firstVisibleItemIndex, out int lastVisibleItemIndex)
        {
            ItemsControl itemsControl = ItemsControl.GetItemsOwner(this);
            // With no items, any positive last index is capped to -1 below, so the measure loop
            // runs no iterations.
            int itemCount = itemsControl.HasItems ? itemsControl.Items.Count : 0;

            if (TileMode)
            {
                // _extent spans a whole number of cells across, so this gives the same per-line
                // count that ArrangeChild derives from the size that produced the extent.
                var childrenPerTile = CalculateChildrenPerStreakTiled(_extent);

                switch (ItemFlow)
                {
                    case Orientation.Horizontal:
                        // Whole columns left of the offset are skipped: offset 250, ChildWidth 100
                        // and 3 per column start the range at item 6.
                        firstVisibleItemIndex = (int)Math.Floor(offset_.X / ChildWidth) * childrenPerTile;

                        // An unbounded viewport shows everything, so the range runs to itemCount
                        // and the cap below brings it back to the last index.
                        if (Double.IsInfinity(_viewport.Width))
                        {
                            lastVisibleItemIndex = itemCount;
                            break;
                        }
                        // Ceiling counts a partly visible trailing column. In the example above, a
                        // viewport of 300 gives ceil(5.5) = 6 columns, so the last index is 17.
                        lastVisibleItemIndex = (int)Math.Ceiling((offset_.X + _viewport.Width) / ChildWidth) * childrenPerTile - 1;
                        break;

                    case Orientation.Vertical:
                        firstVisibleItemIndex = (int)Math.Floor(offset_.Y / ChildHeight) * childrenPerTile;

                        if (Double.IsInfinity(_viewport.Height))
                        {
                            lastVisibleItemIndex = itemCount;
                            break;
                        }
                        lastVisibleItemIndex = (int)Math.Ceiling((offset_.Y + _viewport.Height) / ChildHeight) * childrenPerTile - 1;
                        break;
                    default:
                        throw new Exception(); // shouldn't happen
                }
            }
            else
            {
                // The non-tiled branch uses the divided cell size and ItemStreaks per line but the
                // same floor and ceiling arithmetic.
                Size childSize = CalculateChildSizeNonTiled(_extent);
                switch (ItemFlow)
                {
                    case Orientation.Horizontal:
                        firstVisibleItemIndex = (int)Math.Floor(offset_.X / childSize.Width) * ItemStreaks;

                        if (Double.IsInfinity(_viewport.Width))
                        {
                            lastVisibleItemIndex = itemCount;
                            break;
                        }
                        lastVisibleItemIndex = (int)Math.Ceiling((offset_.X + _viewport.Width) / childSize.Width) * ItemStreaks - 1;
                        break;

                    case Orientation.Vertical:
                        firstVisibleItemIndex = (int)Math.Floor(offset_.Y / childSize.Height) * ItemStreaks;

                        if (Double.IsInfinity(_viewport.Height))
                        {
                            lastVisibleItemIndex = itemCount;
                            break;
                        }
                        lastVisibleItemIndex = (int)Math.Ceiling((offset_.Y + _viewport.Height) / childSize.Height) * ItemStreaks - 1;
                        break;
                    default:
                        throw new Exception(); // shouldn't happen
                }
            }
            // Cap the last visible index at the actual item count.
            if(lastVisibleItemIndex > 0 && lastVisibleItemIndex >= itemCount) lastVisibleItemIndex = itemCount - 1;
        }

        /// <summary>
        /// Size of the whole layout: the line length times the number of lines, rounding a partial
        /// last line up. In Vertical tiled flow with width 450, 100 by 100 cells and 10 items,
        /// there are 4 per row and 3 rows, so the extent is 400 by 300.
        /// </summary>
        private Size CalculateExtent(Size availableSize, int itemCount)
        {
            if (TileMode)
            {
                int childsPerStreak = CalculateChildrenPerStreakTiled(availableSize);

                switch (ItemFlow)
                {
                    case Orientation.Horizontal:
                        return new Size(ChildWidth * Math.Ceiling((double)itemCount / childsPerStreak), childsPerStreak * ChildHeight);

                    case Orientation.Vertical:
                        return new Size(childsPerStreak * ChildWidth, ChildHeight * Math.Ceiling((double)itemCount / childsPerStreak));
                }
            }
            else
            {
                switch (ItemFlow)
                {
                    case Orientation.Horizontal:
                        return new Size(ChildWidth * Math.Ceiling((double)itemCount / ItemStreaks), ItemStreaks * CalculateChildSizeNonTiled(availableSize).Height);

                    case Orientation.Vertical:
                        // Arguments are evaluated left to right, so this ChildHeight is read after
                        // CalculateChildSizeNonTiled may have rewritten it.
                        return new Size(ItemStreaks * CalculateChildSizeNonTiled(availableSize).Width, ChildHeight * Math.Ceiling((double)itemCount / ItemStreaks));
                }
            }
            // Reached only for an ItemFlow outside the two orientations.
            throw new Exception(); // shouldn't happen
        }

        /// <summary>
        /// Size each container is measured with: the fixed cell in TileMode, otherwise the divided
        /// size from CalculateChildSizeNonTiled.
        /// </summary>
        private Size GetChildSize(Size availableSize)
        {
            if (TileMode)
                return new Size(ChildWidth, ChildHeight);
            return CalculateChildSizeNonTiled(availableSize);
        }

        /// <summary>
        /// Places one container at its absolute cell from its item index; the panel's transform
        /// supplies the scroll shift. The Rect takes y for the left and x for the top, so in
        /// Vertical tiled flow with 4 per row and 100 by 100 cells, item 9 lands at (100, 200).
        /// </summary>
        private void ArrangeChild(int itemIndex, UIElement child, Size finalSize)
        {
            if (TileMode)
            {
                // Recomputed from finalSize on every call, matching the count CalculateExtent used
                // for the same size.
                var childsPerTile = CalculateChildrenPerStreakTiled(finalSize);
                int x = 0;
                int y = 0;
                switch (ItemFlow)
                {
                    case Orientation.Horizontal:
                        x = itemIndex % childsPerTile;
                        y = itemIndex / childsPerTile;
                        break;

                    case Orientation.Vertical:
                        x = itemIndex / childsPerTile;
                        y = itemIndex % childsPerTile;
                        break;
                }
                child.Arrange(new Rect(y * ChildWidth, x * ChildHeight, ChildWidth, ChildHeight));
            }
            else
            {
                int x = 0;
                int y = 0;
                switch (ItemFlow)
                {
                    case Orientation.Horizontal:
                        x = itemIndex % ItemStreaks;
                        y = itemIndex / ItemStreaks;
                        break;

                    case Orientation.Vertical:
                        x = itemIndex / ItemStreaks;
                        y = itemIndex % ItemStreaks;
                        break;
                }
                // Non-tiled mode uses the same index-to-cell mapping with ItemStreaks per line and
                // the divided cell size.
                Size childSize = CalculateChildSizeNonTiled(finalSize);
                child.Arrange(new Rect(y * childSize.Width, x * childSize.Height, childSize.Width, childSize.Height));
            }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            // Update the _viewport.Width to the availableSize so we know how much area we are allowed to use
            UpdateViewport(availableSize);

            int firstVisibleItemIndex, lastVisibleItemIndex;
            // This must follow UpdateViewport, because the range is computed from the freshly
            // stored _extent and _viewport.
            GetVisibleRange(out firstVisibleItemIndex, out lastVisibleItemIndex);

            UIElementCollection children = InternalChildren;
            IItemContainerGenerator generator = this.ItemContainerGenerator;

            // An offset of 0 means the first visible item already has a container at child
            // position Index. Otherwise it is unrealized and its container belongs right after
            // Index, hence the +1.
            GeneratorPosition positionFirstVisibleItem = generator.GeneratorPositionFromIndex(firstVisibleItemIndex);
            int childIndex = (positionFirstVisibleItem.Offset == 0) ? positionFirstVisibleItem.Index : positionFirstVisibleItem.Index + 1;

            var desiredSize = new Size();
            // Generation walks forward from the first visible item; passing true allows starting
            // on an already realized item, which GenerateNext then returns with newlyRealized
            // false.
            using (generator.StartAt(positionFirstVisibleItem, GeneratorDirection.Forward, true))
            {
                // childIndex advances together with itemIndex, keeping the insert position in step
                // with item order.
                for (int itemIndex = firstVisibleItemIndex; itemIndex <= lastVisibleItemIndex; ++itemIndex, ++childIndex)
                {
                    bool newlyRealized;

                    // Get or create the child
                    var child = generator.GenerateNext(out newlyRealized) as UIElement;
                    if (child != null)
                    {
                        if (newlyRealized)
                        {
                            // Figure out if we need to insert the child at the end or somewhere in the middle
                            if (childIndex >= children.Count)
                            {
                                AddInternalChild(child);
                            }
                            else
                            {
                                InsertInternalChild(childIndex, child);
                            }
                            // This runs after insertion, so the container is already a child of
                            // the panel when it is prepared.
                            generator.PrepareItemContainer(child);
                        }

                        // Measurements will depend on layout algorithm
                        child.Measure(GetChildSize(availableSize));

                        // The desired size is the largest child size, not a sum of children.
                        var childDesiredSize = child.DesiredSize;
                        if (childDesiredSize.Width > desiredSize.Width)
                            desiredSize.Width = childDesiredSize.Width;
                        if (childDesiredSize.Height > desiredSize.Height)
                            desiredSize.Height = childDesiredSize.Height;
                    }
                }
            }

            // Removal of containers outside the range is deferred to ContextIdle so it runs after
            // the current layout pass instead of during measure.
            Dispatcher.BeginInvoke(new Action(CleanUpInvisibleItems), System.Windows.Threading.DispatcherPriority.ContextIdle);

            // if available size is not a number then use default behaviour for measuring
            if (!(Double.IsNaN(availableSize.Height) || Double.IsNaN(availableSize.Width)))
            {
                // fit items exactly (snap to grid)
                switch (ItemFlow)
                {
                    case Orientation.Horizontal:
                        // When at least two cells fit across, the width becomes the largest whole
                        // number of cells: 530 available with 100-wide cells gives 500.
                        if (desiredSize.Width != 0 && availableSize.Width >= desiredSize.Width * 2)
                            desiredSize.Width = Math.Floor(availableSize.Width / desiredSize.Width) * desiredSize.Width;
                        break;

                    case Orientation.Vertical:
                        // The same snapping applies to the height in Vertical flow: 730 available
                        // with 100-high cells gives 700.
                        if (desiredSize.Height != 0 && availableSize.Height >= desiredSize.Height * 2)
                            desiredSize.Height = Math.Floor(availableSize.Height / desiredSize.Height) * desiredSize.Height;
                        break;
                }
            }

            return desiredSize;
        }

        /// <summary>
        /// Extent and viewport are refreshed with the final size before arranging, so the scroll
        /// owner sees values for the size actually granted.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            var generator = this.ItemContainerGenerator;

            // update scroll info
            UpdateScrollInfo(finalSize);

            for (int i = 0; i < Children.Count; i++)
            {
                var child = Children[i];

                // Map the child offset to an item offset
                int itemIndex = generator.IndexFromGeneratorPosition(new GeneratorPosition(i, 0));

                // Only realized children are arranged; their positions stay absolute and the
                // transform shows the scrolled part.
                ArrangeChild(itemIndex, child, finalSize);
            }
            return finalSize;
        }

        /// <summary>
        /// Removes item that is not within visible range
        /// </summary>
        /// <param name="minDesiredGenerated"></param>
        /// <param name="maxDesiredGenerated"></param>
        private void CleanUpItems(int minDesiredGenerated, int maxDesiredGenerated)
        {
            UIElementCollection children = InternalChildren;
            IItemContainerGenerator generator = this.ItemContainerGenerator;

            // The loop walks backward so removing a child does not shift the positions of those
            // still to be checked.
            for (int i = children.Count - 1; i >= 0; i--)
            {
                GeneratorPosition childGeneratorPos = new GeneratorPosition(i, 0);
                int itemIndex = generator.IndexFromGeneratorPosition(childGeneratorPos);
                if (itemIndex < minDesiredGenerated || itemIndex > maxDesiredGenerated)
                {
                    // Generator and children are trimmed together so child i keeps matching
                    // generator position (i, 0).
                    generator.Remove(childGeneratorPos, 1);
                    RemoveInternalChildRange(i, 1);
                }
            }
        }

        /// <summary>
        /// Runs from the dispatcher after measure and recomputes the range against the current
        /// offsets, which may have moved since it was queued.
        /// </summary>
        private void CleanUpInvisibleItems()
        {
            int firstVisibleItemIndex, lastVisibleItemIndex;
            GetVisibleRange(out firstVisibleItemIndex, out lastVisibleItemIndex);
            CleanUpItems(firstVisibleItemIndex, lastVisibleItemIndex);
        }

        protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
        {
            switch (args.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                case System.Collections.Specialized.NotifyCollectionChangedAction.Move:
                    // Removes the visuals at the position the event reports so the children stay
                    // aligned with the generator's containers.
                    RemoveInternalChildRange(args.Position.Index, args.ItemUICount);
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    // A reset scrolls back to the top-left; the setters clamp against the extent
                    // still stored from before the change.
                    SetVerticalOffset(0);
                    SetHorizontalOffset(0);
                    break;
            }
            // Recomputes the extent for the new item count and refreshes the scroll owner if it
            // changed.
            UpdateScrollInfo(RenderSize);
        }

        /// <summary>
        /// Invalidates the scroll info if the visual parent got changed.
        /// </summary>
        /// <param name="visualAdded"></param>
        /// <param name="visualRemoved"></param>
        protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
        {
            base.OnVisualChildrenChanged(visualAdded, visualRemoved);

            // Only ListViewItem containers trigger the refresh; other visual children are ignored.
            if (visualAdded is ListViewItem || visualRemoved is ListViewItem)
            {
                if (owner_ != null)
                {
                    owner_.InvalidateScrollInfo();
                }
            }
        }

        /// <summary>
        /// InvalidateScrollInfo is called only when UpdateViewport reports a change, which avoids
        /// an extra scroll-bar update on every layout pass.
        /// </summary>
        private void UpdateScrollInfo(Size availableSize)
        {
            // See how many items there are 
            if (UpdateViewport(availableSize) && owner_ != null)
            {
                owner_.InvalidateScrollInfo();
            }
        }

        /// <summary>
        /// Stores the extent for the current item count and the given size as the viewport, and
        /// returns true if either differs from the stored value.
        /// </summary>
        private bool UpdateViewport(Size availableSize)
        {
            ItemsControl itemsControl = ItemsControl.GetItemsOwner(this);
            int itemCount = itemsControl.HasItems ? itemsControl.Items.Count : 0;

            Size extent = CalculateExtent(availableSize, itemCount);

            bool changed = false;

            if (extent != _extent)
            {
                _extent = extent;
                changed = true;
            }

            if (availableSize != _viewport)
            {
                _viewport = availableSize;
                changed = true;
            }
            return changed;
        }
#endregion

#region IScrollInfo

        public ScrollViewer ScrollOwner
        {
            get
            {
                return owner_;
            }
            set
            {
                owner_ = value;
            }
        }

        public bool CanHorizontallyScroll
        {
            get
            {
                return canHScroll_;
            }
            set
            {
                canHScroll_ = value;
            }
        }

        public bool CanVerticallyScroll
        {
            get
            {
                return canVScroll_;
            }
            set
            {
                canVScroll_ = value;
            }
        }

        /// <summary>
        /// Reported from offset_, so the ScrollViewer reads back the clamped value, not the
        /// requested one.
        /// </summary>
        public double HorizontalOffset
        {
            get
            {
                return offset_.X;
            }
        }

        public double VerticalOffset
        {
            get
            {
                return offset_.Y;
            }
        }

        /// <summary>
        /// Extent and viewport are returned straight from the values cached by UpdateViewport.
        /// </summary>
        public double ExtentHeight
        {
            get
            {
                return _extent.Height;
            }
        }

        public double ExtentWidth
        {
            get
            {
                return _extent.Width;
            }
        }

        public double ViewportHeight
        {
            get
            {
                return _viewport.Height;
            }
        }

        public double ViewportWidth
        {
            get
            {
                return _viewport.Width;
            }
        }

        /// <summary>
        /// Moves by SCROLLSTEPSIZE regardless of ChildHeight; SetVerticalOffset clamps the result.
        /// </summary>
        public void LineUp()
        {
            SetVerticalOffset(VerticalOffset - SCROLLSTEPSIZE);
        }

        public void LineDown()
        {
            SetVerticalOffset(VerticalOffset + SCROLLSTEPSIZE);
        }

        /// <summary>
        /// A page is one viewport height; the clamp stops it at either end.
        /// </summary>
        public void PageUp()
        {
            SetVerticalOffset(VerticalOffset - _viewport.Height);
        }

        public void PageDown()
        {
            SetVerticalOffset(VerticalOffset + _viewport.Height);
        }

        /// <summary>
        /// The wheel scrolls along the direction lines advance: sideways for Horizontal flow and
        /// vertically for Vertical flow.
        /// </summary>
        public void MouseWheelUp()
        {
            switch (ItemFlow)
            {
                case Orientation.Horizontal:
                    LineLeft();
                    break;

                case Orientation.Vertical:
                    LineUp();
                    break;
            }
        }

        public void MouseWheelDown()
        {
            switch (ItemFlow)
            {
                case Orientation.Horizontal:
                    LineRight();
                    break;

                case Orientation.Vertical:
                    LineDown();
                    break;
            }
        }

        public void LineLeft()
        {
            SetHorizontalOffset(HorizontalOffset - SCROLLSTEPSIZE);
        }

        public void LineRight()
        {
            SetHorizontalOffset(HorizontalOffset + SCROLLSTEPSIZE);
        }

        /// <summary>
        /// Tilting the wheel reuses the vertical wheel handlers, so in Vertical flow it scrolls up
        /// and down.
        /// </summary>
        public void MouseWheelLeft()
        {
            MouseWheelUp();
        }

        public void MouseWheelRight()
        {
            MouseWheelDown();
        }

        public void PageLeft()
        {
            SetHorizontalOffset(HorizontalOffset - _viewport.Width);
        }

        public void PageRight()
        {
            SetHorizontalOffset(HorizontalOffset + _viewport.Width);
        }

        public void SetHorizontalOffset(double offset)
        {
            // The offset is clamped to the range 0 to extent minus viewport, and a viewport at
            // least as wide as the extent pins it to 0. With extent 1000 and viewport 300, a
            // request of 800 becomes 700 and -20 becomes 0.
            if (offset < 0 || _viewport.Width >= _extent.Width)
            {
                offset = 0;
            }
            else
            {
                if ((offset + _viewport.Width) >= _extent.Width)
                {
                    offset = _extent.Width - _viewport.Width;
                }
            }

            offset_.X = offset;

            if (owner_ != null) owner_.InvalidateScrollInfo();

            // The transform moves the already arranged children, so scrolling needs no re-arrange.
            _trans.X = -offset;

            // Force us to realize the correct children
            InvalidateMeasure();
        }

        public void SetVerticalOffset(double offset)
        {
            // Same clamping as SetHorizontalOffset, applied to height along Y.
            if (offset < 0 || _viewport.Height >= _extent.Height)
            {
                offset = 0;
            }
            else
            {
                if ((offset + _viewport.Height) >= _extent.Height)
                {
                    offset = _extent.Height - _viewport.Height;
                }
            }

            offset_.Y = offset;

            if (owner_ != null) owner_.InvalidateScrollInfo();

            _trans.Y = -offset;

            // Force us to realize the correct children
            InvalidateMeasure();
        }

        public Rect MakeVisible(Visual visual, Rect rectangle)
        {
            return new Rect();
        }

#endregion
    }
}

/*
 * Connects a Prism region to a WPF Ribbon. Every view added to the region is active, so the
 * adapter mirrors the region's ActiveViews into the ribbon. Tabs become ribbon items, and groups
 * go into the first tab whose Name equals the group's tab name, or into the first tab when no name
 * is set. Adapt fills the ribbon with the views present at that time and then follows later
 * additions and removals.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel.Composition;
using System.Windows.Controls.Ribbon;
using Microsoft.Practices.Prism.Regions;


namespace TeachBench.Base.Regions
{
    /// <summary>
    /// Region adapter for handling ribbon-based controls.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class RibbonRegionAdapter : RegionAdapterBase<Ribbon>
    {
        /// <summary>
        /// The ribbon that AddItems and RemoveItems change; it is set in Adapt and used by every
        /// later change event.
        /// </summary>
        private Ribbon _target;


        [ImportingConstructor]
        public RibbonRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory)
            : base(regionBehaviorFactory) {}



        /// <summary>
        /// Views already in the region are added before the handler is attached, so none is missed
        /// or added twice.
        /// </summary>
        protected override void Adapt(IRegion region, Ribbon regionTarget)
        {
            if (region == null)
                throw new ArgumentNullException("region");

            // store control
            _target = regionTarget ?? throw new ArgumentNullException("regionTarget");


            // add initial items
            AddItems(region.ActiveViews);

            // register for changes
            region.ActiveViews.CollectionChanged += ActiveViews_CollectionChanged;
        }


        /// <summary>
        /// Creates the new region instance for attaching.
        /// </summary>
        protected override IRegion CreateRegion()
        {
            // AllActiveRegion makes every added view active, so ActiveViews always holds all the
            // region's views.
            return new AllActiveRegion();
        }


        /// <summary>
        /// Only Add and Remove are handled. Replace, Move and Reset actions change nothing in the
        /// ribbon.
        /// </summary>
        private void ActiveViews_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    AddItems(e.NewItems);
                    break;

                case NotifyCollectionChangedAction.Remove:
                    RemoveItems(e.OldItems);
                    break;
            }
        }


        /// <summary>
        /// Generic so it accepts both the region's ActiveViews collection and the event's IList.
        /// Any element that is neither a tab nor a group throws.
        /// </summary>
        private void AddItems<T>(T items) where T : IEnumerable
        {
            foreach (var element in items)
                if (element is RibbonTab)
                    _target.Items.Add(element);
                else if (element is RibbonGroup)
                    InsertRibbonGroup(element as RibbonGroup);
                else
                    throw new NotSupportedException("Item type not supported: " + element.GetType());
        }


        private void InsertRibbonGroup(RibbonGroup ribbonGroup)
        {
            var name = RibbonRegion.GetTabName(ribbonGroup);
            // A group with a tab name goes only to the tab of that Name. With a null or empty name
            // it goes to the first non-null tab.
            Func<RibbonTab, bool> predicate = (name != null && name.Length > 0) ? (Func<RibbonTab, bool>)(t => t != null && t.Name == name) : (t => t != null);
            foreach (RibbonTab tab in _target.Items)
            {
                if (predicate(tab))
                {
                    tab.Items.Add(ribbonGroup);
                    return;
                }
            }
            // Reached when no tab matches, for example when the group arrives before its named tab
            // has been added to the region.
            throw new CompositionException("No matching ribbon tab found");
        }


        /// <summary>
        /// Mirrors AddItems: tabs leave the ribbon directly and groups are looked up by tab name.
        /// </summary>
        private void RemoveItems(IList items)
        {
            foreach (object element in items)
                if (element is RibbonTab)
                    _target.Items.Remove(element);
                else if (element is RibbonGroup)
                    RemoveRibbonGroup(element as RibbonGroup);
                else
                    throw new NotSupportedException("Item type not supported: " + element.GetType());
        }


        private void RemoveRibbonGroup(RibbonGroup ribbonGroup)
        {
            // Uses the same tab choice as insertion, so a group is removed from the tab it was put
            // in as long as the tab names are unchanged.
            var name = RibbonRegion.GetTabName(ribbonGroup);
            Func<RibbonTab, bool> predicate = (name != null && name.Length > 0) ? (Func<RibbonTab, bool>)(t => t != null && t.Name == name) : (t => t != null);
            foreach (RibbonTab tab in _target.Items)
                if (predicate(tab))
                {
                    tab.Items.Remove(ribbonGroup);
                    return;
                }
            throw new CompositionException("No matching ribbon tab found");
        }
    }
}

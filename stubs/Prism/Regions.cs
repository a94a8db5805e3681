// Stand-in for Prism's Microsoft.Practices.Prism.Regions: named regions that views are added to,
// created when an element in the shell gets the attached RegionName.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Practices.ServiceLocation;

namespace Microsoft.Practices.Prism.Regions
{
    public interface IViewsCollection : IEnumerable<object>, INotifyCollectionChanged
    {
        bool Contains(object value);
    }

    public interface IRegion
    {
        string Name { get; set; }
        IViewsCollection Views { get; }
        IViewsCollection ActiveViews { get; }
        IRegionManager RegionManager { get; set; }
        IRegionManager Add(object view);
        IRegionManager Add(object view, string viewName);
        void Remove(object view);
        void Activate(object view);
        void Deactivate(object view);
        object GetView(string viewName);
    }

    public interface IRegionCollection : IEnumerable<IRegion>
    {
        IRegion this[string regionName] { get; }
        void Add(IRegion region);
        bool Remove(string regionName);
        bool ContainsRegionWithName(string regionName);
    }

    public interface IRegionManager
    {
        IRegionCollection Regions { get; }
    }

    public interface IRegionAdapter
    {
        IRegion Initialize(object regionTarget, string regionName);
    }

    /// <summary>Hands out the behaviours a region adapter attaches; no behaviour is registered here.</summary>
    public interface IRegionBehaviorFactory
    {
    }

    /// <summary>
    /// This factory holds no behaviours, unlike Prism's, which registers behaviour types by key and
    /// creates them.
    /// </summary>
    [Export(typeof(IRegionBehaviorFactory))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class RegionBehaviorFactory : IRegionBehaviorFactory
    {
    }

    internal class ViewsCollection : ObservableCollection<object>, IViewsCollection
    {
    }

    /// <summary>A region where every added view can be active; views keep the order they were added in.</summary>
    public class Region : IRegion
    {
        private readonly ViewsCollection _views = new ViewsCollection();
        private readonly ViewsCollection _activeViews = new ViewsCollection();
        private readonly Dictionary<object, string> _names = new Dictionary<object, string>();

        public string Name { get; set; }
        public IViewsCollection Views => _views;
        public IViewsCollection ActiveViews => _activeViews;
        public IRegionManager RegionManager { get; set; }

        public IRegionManager Add(object view) => Add(view, null);

        public IRegionManager Add(object view, string viewName)
        {
            if (view == null)
                throw new ArgumentNullException(nameof(view));
            if (_views.Contains(view))
                throw new InvalidOperationException("The view is already in the region.");
            if (viewName != null && GetView(viewName) != null)
                throw new InvalidOperationException("A view named '" + viewName + "' is already in the region.");
            if (viewName != null)
                _names[view] = viewName;
            _views.Add(view);
            return RegionManager;
        }

        public void Remove(object view)
        {
            if (!_views.Contains(view))
                throw new ArgumentException("The view is not in the region.", nameof(view));
            _activeViews.Remove(view);
            _views.Remove(view);
            _names.Remove(view);
        }

        public virtual void Activate(object view)
        {
            if (!_views.Contains(view))
                throw new ArgumentException("The view is not in the region.", nameof(view));
            if (!_activeViews.Contains(view))
                _activeViews.Add(view);
        }

        public virtual void Deactivate(object view)
        {
            // A view that is not in the region is ignored silently, where Prism's Region throws an
            // ArgumentException.
            _activeViews.Remove(view);
        }

        public object GetView(string viewName)
        {
            return _names.Where(p => p.Value == viewName).Select(p => p.Key).FirstOrDefault();
        }
    }

    /// <summary>A region with at most one active view: activating one deactivates the other.</summary>
    public class SingleActiveRegion : Region
    {
        public override void Activate(object view)
        {
            var current = ActiveViews.FirstOrDefault();
            if (current != null && current != view)
                Deactivate(current);
            base.Activate(view);
        }
    }

    /// <summary>A region whose views are all active for as long as they are in it.</summary>
    public class AllActiveRegion : Region
    {
        public AllActiveRegion()
        {
            Views.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null)
                    foreach (var v in e.NewItems)
                        base.Activate(v);
            };
        }

        public override void Deactivate(object view)
        {
            throw new InvalidOperationException("Views in an AllActiveRegion cannot be deactivated.");
        }
    }

    /// <summary>Names the region a control hosts and creates it through the adapter mapped to the control's type.</summary>
    [Export(typeof(IRegionManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class RegionManager : IRegionManager
    {
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        public static readonly DependencyProperty RegionManagerProperty = DependencyProperty.RegisterAttached(
            "RegionManager", typeof(IRegionManager), typeof(RegionManager), null);

        private readonly RegionCollection _regions;

        public RegionManager()
        {
            _regions = new RegionCollection(this);
        }

        public IRegionCollection Regions => _regions;

        public static string GetRegionName(DependencyObject regionTarget) => (string)regionTarget.GetValue(RegionNameProperty);

        public static void SetRegionName(DependencyObject regionTarget, string regionName) => regionTarget.SetValue(RegionNameProperty, regionName);

        public static IRegionManager GetRegionManager(DependencyObject target) => (IRegionManager)target.GetValue(RegionManagerProperty);

        public static void SetRegionManager(DependencyObject target, IRegionManager value) => target.SetValue(RegionManagerProperty, value);

        /// <summary>
        /// The region is created and registered as soon as the name is set, whereas Prism defers
        /// this until the control is loaded and its region manager can be found.
        /// </summary>
        private static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(d) || e.NewValue == null)
                return;
            var mappings = ServiceLocator.Current.GetInstance<RegionAdapterMappings>();
            var region = mappings.GetMapping(d.GetType()).Initialize(d, (string)e.NewValue);
            var manager = FindRegionManager(d) ?? ServiceLocator.Current.GetInstance<IRegionManager>();
            manager.Regions.Add(region);
        }

        private static IRegionManager FindRegionManager(DependencyObject d)
        {
            for (var current = d; current != null; current = LogicalTreeHelper.GetParent(current) ?? (current is Visual ? VisualTreeHelper.GetParent(current) : null))
            {
                var manager = GetRegionManager(current);
                if (manager != null)
                    return manager;
            }
            return null;
        }

        private class RegionCollection : IRegionCollection
        {
            private readonly IRegionManager _owner;
            private readonly List<IRegion> _regions = new List<IRegion>();

            public RegionCollection(IRegionManager owner)
            {
                _owner = owner;
            }

            public IRegion this[string regionName]
            {
                get
                {
                    var region = _regions.FirstOrDefault(r => r.Name == regionName);
                    if (region == null)
                        throw new KeyNotFoundException("The region manager does not contain the " + regionName + " region.");
                    return region;
                }
            }

            public void Add(IRegion region)
            {
                // A region with a null name is accepted here, while Prism's region collection
                // rejects it with an InvalidOperationException.
                if (ContainsRegionWithName(region.Name))
                    throw new ArgumentException("Region with the given name is already registered: " + region.Name);
                region.RegionManager = _owner;
                _regions.Add(region);
            }

            public bool Remove(string regionName) => _regions.RemoveAll(r => r.Name == regionName) > 0;

            public bool ContainsRegionWithName(string regionName) => _regions.Any(r => r.Name == regionName);

            public IEnumerator<IRegion> GetEnumerator() => _regions.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }

    public static class RegionManagerExtensions
    {
        public static IRegionManager AddToRegion(this IRegionManager regionManager, string regionName, object view)
        {
            regionManager.Regions[regionName].Add(view);
            return regionManager;
        }
    }

    /// <summary>Maps control types to the adapters that turn them into regions.</summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class RegionAdapterMappings
    {
        private readonly Dictionary<Type, IRegionAdapter> _mappings = new Dictionary<Type, IRegionAdapter>();

        public void RegisterMapping(Type controlType, IRegionAdapter adapter)
        {
            if (_mappings.ContainsKey(controlType))
                throw new InvalidOperationException("Mapping with the given type is already registered: " + controlType.Name);
            _mappings.Add(controlType, adapter);
        }

        /// <summary>Takes the mapping of the type or of its nearest base type.</summary>
        public IRegionAdapter GetMapping(Type controlType)
        {
            for (var t = controlType; t != null; t = t.BaseType)
                if (_mappings.TryGetValue(t, out var adapter))
                    return adapter;
            throw new KeyNotFoundException("No region adapter is mapped for " + controlType.Name);
        }
    }

    public abstract class RegionAdapterBase<T> : IRegionAdapter where T : class
    {
        protected RegionAdapterBase(IRegionBehaviorFactory regionBehaviorFactory)
        {
            RegionBehaviorFactory = regionBehaviorFactory;
        }

        public IRegionBehaviorFactory RegionBehaviorFactory { get; set; }

        /// <summary>
        /// No region behaviours are attached here, whereas Prism's adapter base also attaches the
        /// adapter's behaviours and the default ones before returning the region.
        /// </summary>
        public IRegion Initialize(object regionTarget, string regionName)
        {
            var target = regionTarget as T ?? throw new InvalidOperationException("The adapter needs a " + typeof(T).Name);
            var region = CreateRegion();
            region.Name = regionName;
            Adapt(region, target);
            return region;
        }

        protected abstract void Adapt(IRegion region, T regionTarget);

        protected abstract IRegion CreateRegion();
    }

    /// <summary>Shows the region's active view as the content; the first view added becomes active.</summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ContentControlRegionAdapter : RegionAdapterBase<ContentControl>
    {
        [ImportingConstructor]
        public ContentControlRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory) : base(regionBehaviorFactory) { }

        /// <summary>
        /// The control is not checked for being empty, whereas Prism's adapter throws when Content
        /// is already set or bound.
        /// </summary>
        protected override void Adapt(IRegion region, ContentControl regionTarget)
        {
            region.ActiveViews.CollectionChanged += (s, e) => regionTarget.Content = region.ActiveViews.FirstOrDefault();
            region.Views.CollectionChanged += (s, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Add && !region.ActiveViews.Any())
                    region.Activate(e.NewItems[0]);
            };
        }

        protected override IRegion CreateRegion() => new SingleActiveRegion();
    }

    /// <summary>Shows every view of the region as an item.</summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ItemsControlRegionAdapter : RegionAdapterBase<ItemsControl>
    {
        [ImportingConstructor]
        public ItemsControlRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory) : base(regionBehaviorFactory) { }

        /// <summary>
        /// ItemsSource is overwritten without checks; Prism's adapter throws if ItemsSource is
        /// already set and moves existing items into the region first.
        /// </summary>
        protected override void Adapt(IRegion region, ItemsControl regionTarget)
        {
            regionTarget.ItemsSource = region.Views;
        }

        protected override IRegion CreateRegion() => new AllActiveRegion();
    }
}

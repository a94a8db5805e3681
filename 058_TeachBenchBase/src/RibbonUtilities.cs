using Microsoft.Practices.ServiceLocation;
using System.Windows;
using System.Windows.Controls.Ribbon;

namespace TeachBench.Base {
	/// <summary>
	/// Provides helper methods to deal with ribbons.
	/// </summary>
	public static class RibbonUtilities {
		/// <summary>
		/// Returns the <see cref="RibbonTab"/> with a certain tag from the <see cref="IMainView"/>.
		/// </summary>
		/// <param name="tag">Tag to search for</param>
		/// <returns>Ribbon tab or null.</returns>
		public static RibbonTab GetRibbonTab(string tag) {
			// A null or empty tag never matches, so the ribbon is not searched and null is
			// returned.
			if (tag == null || string.IsNullOrEmpty(tag))
				return null;

			// This resolves the main view from the service locator on every call, so it throws if
			// no IMainView is registered.
			var view = ServiceLocator.Current.GetInstance<IMainView>();
			// Items that are not RibbonTab, or whose Tag is not a string, are skipped; the first
			// tab with an equal tag wins.
			foreach (var item in view.Ribbon.Items) {
				var tab = item as RibbonTab;
				if (tab != null) {
					string tag2 = tab.Tag as string;
					if (tag2 != null && tag2 == tag)
						return tab;
				}
			}

			return null;
		}

		/// <summary>
		/// Returns a new <see cref="RibbonGalleryItem"/> that behaves similar to a
		/// 'low-key' ribbon button, i.e. it's click actually does nothing and doesn't
		/// keep the button "pushed"
		/// </summary>
		/// <param name="content">Item content</param>
		/// <returns>Button gallery item.</returns>
		public static RibbonGalleryItem BuildLowKeyGalleryItem(this object content) {
			// Marking MouseUp as handled keeps the click from reaching the gallery item, so the
			// item is not selected or kept pushed.
			if (content is UIElement)
				(content as UIElement).MouseUp += (s, e) => { e.Handled = true; };
			// With these brushes cleared and focus disabled, the item shows no checked, hover or
			// pressed look.
			return new RibbonGalleryItem() {
				CheckedBackground = null,
				CheckedBorderBrush = null,
				MouseOverBackground = null,
				PressedBackground = null,
				PressedBorderBrush = null,
				Focusable = false,
				Content = content
			};
		}
	}
}

/*
 * Removes every overlay of type T from a list. ToArray copies the matches first, because removing
 * items from a list while enumerating it throws.
 */
using System.Collections.Generic;
using System.Linq;
using Stemmer.Cvb.Wpf.Overlays;

namespace PolimagoSearchAndClassify
{
    public static class CollectionExtensions
    {
        public static void RemoveOverlaysOfType<T>(this IList<OverlayBase> overlays) where T : OverlayBase
        {
            foreach (var overlay in overlays.OfType<T>().ToArray())
            {
                overlays.Remove(overlay);
            }
        }
    }
}

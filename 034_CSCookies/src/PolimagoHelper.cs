/*
 * Adds an extension method that reads a search result's X and Y through GetXY and packs them into
 * one PointD.
 */
using Cvb;

namespace CSCookies
{
    public static class PolimagoHelper
    {
        public static PointD GetResultLocation(this SharedPolimagoSearchClf clf, Polimago.TSearchResult result)
        {
            double x, y;
            clf.GetXY(result, out x, out y);
            return new PointD(x, y);
        }
    }
}

/*
 * Declares property attributes. One carries an UpdateBehavior value for grids, and three subclass
 * the standard category, description and display-name attributes but take a resource id instead of
 * text.
 */
using System;
using System.ComponentModel;

namespace TeachBench.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class GridUpdateBehaviorAttribute : Attribute
    {
        public GridUpdateBehaviorAttribute(UpdateBehavior behavior)
        {
            Behavior = behavior;
        }

        public UpdateBehavior Behavior { get; private set; }
    }

    public sealed class LocalizedCategoryAttribute : CategoryAttribute
    {
        /// <summary>
        /// The text is looked up through Localization.GetString when the attribute instance is
        /// constructed, so a property grid reading it by reflection shows the localized string.
        /// </summary>
        public LocalizedCategoryAttribute(string resourceId)
            : base(Localization.GetString(resourceId))
        {

        }
    }

    public sealed class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        public LocalizedDescriptionAttribute(string resourceId)
            : base(Localization.GetString(resourceId))
        {

        }
    }

    public sealed class LocalizedDisplayNameAttribute : DisplayNameAttribute
    {
        public LocalizedDisplayNameAttribute(string resourceId)
            : base(Localization.GetString(resourceId))
        {

        }
    }
}

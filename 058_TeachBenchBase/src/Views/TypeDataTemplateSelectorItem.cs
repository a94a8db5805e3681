using System;
using System.Windows;

namespace TeachBench.Base.Views {
	/// <summary>
	/// Associates a <see cref="DataTemplate"/> with a <see cref="Type"/> in <see cref="TypeDataTemplateSelector"/>.
	/// </summary>
	public struct TypeDataTemplateSelectorItem {
		/// <summary>
		/// Returns the associated type that is used in <see cref="TypeDataTemplateSelector"/> to select
		/// the most appropriate item.
		/// </summary>
		public Type ItemType { get; set; }

		/// <summary>
		/// Returns the template that is associated with the type.
		/// </summary>
		public DataTemplate Template { get; set; }

		/// <summary>
		/// Returns the property name that is checked in addition to the item type to ensure a certain
		/// property has a certain value. Only has an effect if it is not null.
		/// </summary>
		public string PropertyName { get; set; }

		/// <summary>
		/// Returns the property value that a property must have in addition to <see cref="ItemType"/> to be
		/// selected.
		/// </summary>
		public object PropertyValue { get; set; }
	}
}

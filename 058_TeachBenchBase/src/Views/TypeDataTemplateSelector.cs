using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace TeachBench.Base.Views {
	/// <summary>
	/// Allows to associate different <see cref="DataTemplate"/>s with different <see cref="Type"/>s.
	/// </summary>
	[ContentProperty( "SelectorItems" )]
	public class TypeDataTemplateSelector : DataTemplateSelector {
		/// <summary>
		/// Creates a new <see cref="TypeDataTemplateSelector"/>.
		/// </summary>
		public TypeDataTemplateSelector() {
			// The list starts empty; in that case SelectTemplate always returns null.
			SelectorItems = new Collection<TypeDataTemplateSelectorItem>();
		}

		/// <summary>
		/// Gets the selector items used to associate a type with a <see cref="DataTemplate"/>.
		/// </summary>
		public Collection<TypeDataTemplateSelectorItem> SelectorItems { get; private set; }

		/// <inheritdoc />
		public override DataTemplate SelectTemplate( object item, DependencyObject container ) {
			if( item != null ) {
				var itemType = item.GetType();
				// The first matching entry wins, so more specific types or property conditions
				// must come before general ones.
				foreach( var selector in SelectorItems ) {
					if( selector.ItemType != null ) {
						// Matches the exact type or any subclass; interface types never match
						// here.
						if( itemType == selector.ItemType || itemType.IsSubclassOf( selector.ItemType ) ) {
							if( selector.PropertyName == null )
								return selector.Template;
							// If the property is missing or its value differs, this entry is
							// skipped and the search continues.
							var descriptor = TypeDescriptor.GetProperties( item )[selector.PropertyName];
							if(descriptor!=null &&
								object.Equals(descriptor.GetValue(item),selector.PropertyValue) ) {
								return selector.Template;
							}
						}
					}
				}
			}
			return null;
		}
	}
}

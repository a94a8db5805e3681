using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;

namespace TeachBench.Base {
	/// <summary>
	/// Allows to use any property of any object in a Binding for another object.
	/// </summary>
	public sealed class PropertyChangeNotifier : DependencyObject, IDisposable {
		#region Value as other class

		/// <summary>
		/// Using a DependencyProperty as the backing store for Value.
		/// This enables animation, styling, binding, etc...
		/// </summary>
		public static readonly DependencyProperty ValueProperty =
			DependencyProperty.Register( "Value", typeof( object ), typeof( PropertyChangeNotifier ),
				new FrameworkPropertyMetadata( null,
					OnPropertyChanged ) );

		/// <summary>
		/// Raises ValueChanged for every change of the bound value, with no old or new value
		/// attached.
		/// </summary>
		static void OnPropertyChanged( DependencyObject d, DependencyPropertyChangedEventArgs e ) {
			PropertyChangeNotifier notifier = (PropertyChangeNotifier)d;
			notifier.ValueChanged?.Invoke( notifier, EventArgs.Empty );
		}

		/// <summary>
		/// Indicates that data with a bound <see cref="Value"/> changed.
		/// </summary>
		public event EventHandler ValueChanged;

		/// <summary>
		/// Value of bound data.
		/// </summary>
		[Category( "Behavior" )]
		[Bindable( true )]
		public object Value {
			get { return (object)GetValue( ValueProperty ); }
			set { SetValue( ValueProperty, value ); }
		}
		#endregion

		/// <summary>
		/// This is held weakly, so the notifier does not keep the source object alive.
		/// </summary>
		readonly WeakReference _propertySource;

		/// <summary>
		/// Gets the source object whose property must be bound to <see cref="Value"/>.
		/// </summary>
		public DependencyObject PropertySource {
			// Returns null once the source has been collected; any failure while reading the weak
			// reference also yields null.
			get {
				try {
					return _propertySource.IsAlive ?
						(_propertySource.Target as DependencyObject) :
						null;
				}
				catch {
					return null;
				}
			}
		}

		/// <summary>
		/// Constructor, takes the source object and a property path usable in <see cref="Binding"/>.
		/// </summary>
		/// <param name="propertySource">Source of property to be bound.</param>
		/// <param name="path">Path to property to be bound.</param>
		/// <exception cref="ArgumentNullException">
		/// Thrown if <paramref name="propertySource"/> is null.
		/// </exception>
		public PropertyChangeNotifier( DependencyObject propertySource, string path )
			: this( propertySource, new PropertyPath( path ) ) {
		}

		/// <summary>
		/// Constructor, takes the source object and a <see cref="DependencyProperty"/>.
		/// </summary>
		/// <param name="propertySource">Source of property to be bound.</param>
		/// <param name="property">Dependency property to be bound.</param>
		/// <exception cref="ArgumentNullException">
		/// Thrown if <paramref name="propertySource"/> is null.
		/// </exception>
		public PropertyChangeNotifier( DependencyObject propertySource, DependencyProperty property )
			: this( propertySource, new PropertyPath( property ) ) {
		}

		/// <summary>
		/// Impl. of ctors.
		/// </summary>
		/// <param name="propertySource">Source of property to be bound.</param>
		/// <param name="property">Path to property to be bound.</param>
		/// <exception cref="ArgumentNullException">
		/// Thrown if <paramref name="propertySource"/> or <paramref name="property"/> are null.
		/// </exception>
		public PropertyChangeNotifier( DependencyObject propertySource, PropertyPath property ) {
			// The source is checked here, before the weak reference and binding are built.
			if( propertySource == null )
				throw new ArgumentNullException( nameof( propertySource ) );
			_propertySource = new WeakReference( propertySource );

			// A one-way binding from the source makes Value follow the source property, and each
			// change fires OnPropertyChanged.
			Binding binding = new Binding {
				Path = property ?? throw new ArgumentNullException( nameof( property ) ),
				Mode = BindingMode.OneWay,
				Source = propertySource
			};
			BindingOperations.SetBinding( this, ValueProperty, binding );
		}

		/// <summary>
		/// The finalizer does not touch the binding, because clearing it there would run off the UI
		/// thread.
		/// </summary>
		~PropertyChangeNotifier() {
			Dispose( false );
		}

		/// <inherit-doc />
		public void Dispose() {
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		/// <summary>
		/// Only an explicit Dispose clears the binding, which stops further ValueChanged events.
		/// </summary>
		private void Dispose( bool disposing ) {
			if( disposing )
				BindingOperations.ClearBinding( this, ValueProperty );
		}
	}
}

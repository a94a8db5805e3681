using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows;
using System.Windows.Interop;

namespace TeachBench.Base.Views {
	/// <summary>
	/// Specialized version of a <see cref="Window"/> that behaves similar to a child window.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	public class ChildWindow : Window {
		/// <summary>
		/// Window style flags and SetWindowPos options used with the Win32 calls below.
		/// </summary>
		const int GWL_STYLE = -16;
		const int GWL_EXSTYLE = -20;
		const uint WS_EX_DLGMODALFRAME = 0x00000001;
		const uint WS_MINIMIZEBOX = 0x00020000;
		const uint WS_SYSMENU = 0x00080000;
		const uint SWP_NOSIZE = 0x0001;
		const uint SWP_NOMOVE = 0x0002;
		const uint SWP_NOZORDER = 0x0004;
		const uint SWP_FRAMECHANGED = 0x0020;
		const bool HIDECLOSEBUTTONDEFAULT = false;

		/// <summary>
		/// Using a DependencyProperty as the backing store for HideCloseButton.  This enables animation, styling, binding, etc...
		/// </summary>
		public static readonly DependencyProperty HideCloseButtonProperty = DependencyProperty.RegisterAttached( "HideCloseButton",
			typeof( bool ), typeof( ChildWindow ),
			new FrameworkPropertyMetadata( HIDECLOSEBUTTONDEFAULT,
				OnHideCloseButtonChanged ) );

		/// <summary>
		/// A one-shot handler that hides the close button once the handle exists and then
		/// unsubscribes itself.
		/// </summary>
		static readonly RoutedEventHandler HideWhenLoadedDelegate = ( sender, args ) => {
			if( !( sender is Window ) )
				return;
			Window w = (Window)sender;
			HideCloseButton( w );
			w.Loaded -= HideWhenLoadedDelegate;
		};

		/// <summary>
		/// The show counterpart of the handler above, also one-shot.
		/// </summary>
		static readonly RoutedEventHandler ShowWhenLoadedDelegate = ( sender, args ) => {
			if( !( sender is Window ) )
				return;
			Window w = (Window)sender;
			ShowCloseButton( w );
			w.Loaded -= ShowWhenLoadedDelegate;
		};

		[PreserveSig, DllImport( "user32.dll", EntryPoint = "GetWindowLong" )]
		static extern uint GetWindowLong( IntPtr hWnd, int index );

		[PreserveSig, DllImport( "user32.dll", EntryPoint = "SetWindowLong" )]
		static extern int SetWindowLong( IntPtr hWnd, int index, uint newLong );

		[PreserveSig, DllImport( "user32.dll", EntryPoint = "SetWindowPos" )]
		static extern bool SetWindowPos( IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y,
			int width, int height, uint flags );

		private static readonly DependencyPropertyKey IsHiddenCloseButtonKey =
				DependencyProperty.RegisterAttachedReadOnly( "IsHiddenCloseButton",
					typeof( bool ), typeof( ChildWindow ), new FrameworkPropertyMetadata( false ) );

		/// <summary>
		/// Using a DependencyProperty as the backing store for IsHiddenCloseButton.  This enables animation, styling, binding, etc...
		/// </summary>
		public static readonly DependencyProperty IsHiddenCloseButtonProperty =
			IsHiddenCloseButtonKey.DependencyProperty;

		/// <summary>
		/// Called when the window is being initialized.
		/// </summary>
		protected override void OnSourceInitialized( EventArgs e ) {
			// A window without an icon gets the dialog modal frame, which removes the icon and its
			// system menu.
			if( Icon == null )
				HideSystemMenu();

			// A window not shown in the taskbar cannot be minimized, because it could not be
			// restored afterwards.
			if( !ShowInTaskbar )
				DisableMinimize();

			// The style changes run before the base call, once the handle exists.
			base.OnSourceInitialized( e );
		}

		/// <summary>
		/// Disables the minimize button.
		/// </summary>
		protected void DisableMinimize() {
			var helper = new WindowInteropHelper( this );
			// EnsureHandle creates the HWND if needed, so this works before the window is shown.
			helper.EnsureHandle();
			var hwnd = helper.Handle;
			uint currentStyle = GetWindowLong( hwnd, GWL_STYLE );
			SetWindowLong( hwnd, GWL_STYLE, currentStyle & ~WS_MINIMIZEBOX );
		}

		/// <summary>
		/// Hides the system menu.
		/// </summary>
		protected void HideSystemMenu() {
			var helper = new WindowInteropHelper( this );
			helper.EnsureHandle();
			IntPtr hwnd = helper.Handle;
			uint currentStyle = GetWindowLong( hwnd, GWL_EXSTYLE );
			SetWindowLong( hwnd, GWL_EXSTYLE, currentStyle | WS_EX_DLGMODALFRAME );
			// SWP_FRAMECHANGED makes Windows redraw the frame so the new extended style takes
			// effect; the other flags keep size, position and Z order unchanged.
			SetWindowPos( hwnd, IntPtr.Zero, 0, 0, 0, 0,
				SWP_NOSIZE | SWP_NOMOVE | SWP_NOZORDER | SWP_FRAMECHANGED );
		}

		/// <summary>
		/// Gets a value indicating whether to hide the close button of the <see cref="Window"/>.
		/// </summary>
		/// <param name="obj">Window to get property from.</param>
		/// <returns>True if close button is hidden, false otherwise.</returns>
		[AttachedPropertyBrowsableForType( typeof( Window ) )]
		public static bool GetHideCloseButton( ChildWindow obj ) {
			return (bool)obj.GetValue( HideCloseButtonProperty );
		}

		/// <summary>
		/// Sets a value indicating whether to hide the close button of the <see cref="Window"/>.
		/// </summary>
		/// <param name="obj">Window to set property on.</param>
		/// <param name="value">Value to set.</param>
		[AttachedPropertyBrowsableForType( typeof( Window ) )]
		public static void SetHideCloseButton( ChildWindow obj, bool value ) {
			obj.SetValue( HideCloseButtonProperty, value );
		}

		private static void OnHideCloseButtonChanged( DependencyObject d,
			DependencyPropertyChangedEventArgs e ) {
			// Non-window targets are ignored.
			Window w = d as Window;

			if( w == null )
				return;

			// This holds the new value of HideCloseButton.
			bool oldValue = (bool)e.NewValue;

			// IsHiddenCloseButton tracks the applied state, so repeated sets of the same value do
			// nothing.
			if( oldValue && !GetIsHiddenCloseButton( w ) ) {
				// Before Loaded there may be no HWND yet, so the style change is deferred to the
				// Loaded handler.
				if( !w.IsLoaded ) {
					w.Loaded += HideWhenLoadedDelegate;
				} else {
					HideCloseButton( w );
				}
				// The flag is set right away, even when the style change is deferred.
				SetIsHiddenCloseButton( w, true );
			} else if( !oldValue && GetIsHiddenCloseButton( w ) ) {
				if( !w.IsLoaded ) {
					w.Loaded += ShowWhenLoadedDelegate;
				} else {
					ShowCloseButton( w );
				}
				SetIsHiddenCloseButton( w, false );
			}
		}

		/// <summary>
		/// Clearing WS_SYSMENU removes the close button together with the whole system menu.
		/// </summary>
		private static void HideCloseButton( Window w ) {
			// The handle is zero if the window has no source yet; callers run this only after
			// Loaded.
			var hwnd = new WindowInteropHelper( w ).Handle;
			var currentStyle = GetWindowLong( hwnd, GWL_STYLE );

			SetWindowLong( hwnd, GWL_STYLE, currentStyle & ~WS_SYSMENU );
		}

		private static void ShowCloseButton( Window w ) {
			var hwnd = new WindowInteropHelper( w ).Handle;
			var currentStyle = GetWindowLong( hwnd, GWL_STYLE );

			SetWindowLong( hwnd, GWL_STYLE, currentStyle | WS_SYSMENU );
		}

		/// <summary>
		/// Gets a value indicating whether the close button is hidden on the <see cref="Window"/>.
		/// </summary>
		/// <param name="obj">Window to get property from.</param>
		/// <returns>True if close button is hidden, false otherwise.</returns>
		[AttachedPropertyBrowsableForType( typeof( Window ) )]
		public static bool GetIsHiddenCloseButton( Window obj ) {
			return (bool)obj.GetValue( IsHiddenCloseButtonProperty );
		}

		private static void SetIsHiddenCloseButton( Window obj, bool value ) {
			obj.SetValue( IsHiddenCloseButtonKey, value );
		}
	}
}

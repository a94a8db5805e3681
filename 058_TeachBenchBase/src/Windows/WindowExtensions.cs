using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Media;

namespace TeachBench.Base.Windows {
	/// <summary>
	/// Provides extensions to create Aero glass windows for TeachBench.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	public static class WindowExtensions {
		/// <summary>
		/// Provides a <see cref="IWin32Window"/> from a <see cref="Window"/>.
		/// </summary>
		class Win32Window : System.Windows.Forms.IWin32Window {
			/// <inheritdoc />
			public IntPtr Handle { get; private set; }

			/// <summary>
			/// Creates a new <see cref="Win32Window"/>.
			/// </summary>
			public Win32Window( Window window ) {
				// The handle is zero until the window's source has been created.
				var helper = new WindowInteropHelper( window );
				Handle = helper.Handle;
			}
		}
		/// <summary>
		/// Field order Left, Right, Top, Bottom must match the native margins layout passed to
		/// DwmExtendFrameIntoClientArea.
		/// </summary>
		struct GlassMargins {
			public int Left;
			public int Right;
			public int Top;
			public int Bottom;

			public GlassMargins( Thickness thickness ) {
				// Fractions are truncated, for example 2.7 becomes 2.
				Left = (int)thickness.Left;
				Right = (int)thickness.Right;
				Top = (int)thickness.Top;
				Bottom = (int)thickness.Bottom;
			}
		}
		/// <summary>
		/// Returns the <see cref="IWin32Window"/> associated with a <see cref="Window"/>.
		/// </summary>
		/// <param name="window">Window to return the Win32 window for.</param>
		/// <returns>Win32 associated window.</returns>
		public static System.Windows.Forms.IWin32Window GetWin32Window( this Window window ) {
			return new Win32Window( window );
		}

		/// <summary>
		/// Extends the glass frame of the window (if possible).
		/// </summary>
		/// <param name="window">Window that is modified to display aero glass.</param>
		/// <param name="margin">Size of widnow borders that is not affected by glass.</param>
		/// <returns>True if glass is possible, false otherwise.</returns>
		public static bool TryExtendGlassFrame( this Window window, Thickness margin ) {
			// If composition is off, or the call fails, glass is skipped and false is returned
			// instead of throwing.
			try {
				if( !DwmIsCompositionEnabled() )
					return false;
			}
			catch {
				return false;
			}

			IntPtr hWindow = window.GetWin32Window().Handle;
			// The handle exists only after the window has been shown, so earlier calls throw.
			if( hWindow == IntPtr.Zero )
				throw new InvalidOperationException( "Window must be shown before extending glass." );
			// Both the WPF background and the HWND background must be transparent, otherwise the
			// glass area renders as an opaque color.
			window.Background = TransparentWhiteBrush;
			HwndSource.FromHwnd( hWindow ).CompositionTarget.BackgroundColor = TransparentWhite;

			var mar = new GlassMargins( margin );
			// PreserveSig is false, so a failing HRESULT surfaces as an exception thrown to the
			// caller.
			DwmExtendFrameIntoClientArea( hWindow, ref mar );
			return true;
		}

		/// <summary>
		/// Gets a value indicating whether glass capabilities is supported at all.
		/// </summary>
		private static bool IsCompositionSupported() {
			// This only probes whether the DWM call works at all; the enabled flag it returns is
			// ignored.
			try {
				DwmIsCompositionEnabled();
				return true;
			}
			catch {
				return false;
			}
		}

		/// <summary>
		/// Tries to extend the glass frame of a window.
		/// </summary>
		/// <param name="window">Window.</param>
		/// <param name="margin">Invisible glass region.</param>
		/// <param name="compositionChangedCallback">Callback that is called, whenever composition capabilities change.</param>
		/// <returns>True if initial change was successful, false otherwise.</returns>
		public static bool TryExtendGlassFrame( this Window window, Thickness margin, Action<bool> compositionChangedCallback ) {
			// The hook is installed only when DWM is available; without it the callback is never
			// invoked and false is returned.
			if( IsCompositionSupported() ) {
				IntPtr hWindow = window.GetWin32Window().Handle;
				if( hWindow == IntPtr.Zero )
					throw new InvalidOperationException( "Window must be shown before extending glass." );
				// Every composition change re-extends the glass and reports the new result to the
				// callback.
				HwndSource.FromHwnd( hWindow )
					.AddHook((IntPtr hWindow2, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)=> {
						if( msg == WM_DWMCOMPOSITIONCHANGED ) {
							bool compositionChanged = TryExtendGlassFrame( window, margin );
							handled = true;
							compositionChangedCallback?.Invoke( compositionChanged );
						}
						return IntPtr.Zero;
					});
				// The callback is also invoked once with the initial result.
				bool suceeded = TryExtendGlassFrame( window, margin );
				compositionChangedCallback?.Invoke( suceeded );
				return suceeded;
			}
			return false;
		}

		/// <summary>
		/// Flag has to received by Win32 procedure, if composition changed.
		/// </summary>
		public const int WM_DWMCOMPOSITIONCHANGED = 798;

		/// <summary>
		/// PreserveSig is false, so failing calls throw instead of returning an HRESULT.
		/// </summary>
		[DllImport( "dwmapi", PreserveSig = false )]
		static extern void DwmExtendFrameIntoClientArea( IntPtr hWnd, ref GlassMargins marginInset );

		[DllImport( "dwmapi", PreserveSig = false )]
		static extern bool DwmIsCompositionEnabled();

		/// <summary>
		/// Color transparent white which isn't affected by glass.
		/// </summary>
		public static readonly Color TransparentWhite = new Color { A = 0x00, R = 0xFF, G = 0xFF, B = 0xFF };
		/// <summary>
		/// Same as <see cref="TransparentWhite"/>, but as brush.
		/// </summary>
		public static readonly Brush TransparentWhiteBrush = new SolidColorBrush( TransparentWhite );
	}
}

/*
 * Loads or grabs an image, shows it in the display control, toggles it against a colour heat map,
 * and plots a profile of the selected area in the panel below. The image control's ImageUpdated
 * and ImageSnaped events drive refreshes: they swap the shown image through UpdateDisplay and
 * recompute _projection, which panelGraph_Paint turns into a line graph. The paint handler also
 * sets _minY, _maxY, _scaleX and _scaleY, which the panel's mouse handlers read, so those handlers
 * do nothing until a profile has been painted.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CSHDRDisplay.Processing;

namespace CSHDRDisplay
{
  public partial class MainForm : Form
  {
    /// <summary>
    /// When false, panelGraph_Paint draws into the back buffer without copying it to the screen;
    /// panelGraph_MouseMove uses this to add its overlay before a single Render.
    /// </summary>
    private bool _bRender = true;
    /// <summary>
    /// Profile extremes from the last paint; panelGraph_MouseMove reuses _minY to place its marker.
    /// </summary>
    private int _maxY = -1;
    private int _minY = -1;
    /// <summary>
    /// Off-screen buffer that all panel drawing goes to; replaced on every panel resize.
    /// </summary>
    private BufferedGraphics _graphBackBuffer = null;
    /// <summary>
    /// Heat map bounds dialog; a new one is made whenever this is null or hidden.
    /// </summary>
    private HeatMapView _dlg = null;
    /// <summary>
    /// Last heat map image; its handle is compared with the displayed image to tell which one is on
    /// screen.
    /// </summary>
    private Cvb.SharedImg _imgPseudo = null;
    /// <summary>
    /// Projection of the selected area, recomputed on each drag or snap and read by all three panel
    /// handlers.
    /// </summary>
    private Cvb.Edge.PROJECTIONEX _projection = null;
    /// <summary>
    /// Pixels per profile unit (Y) and per sample (X), set by panelGraph_Paint; _scaleX of 0 tells
    /// the mouse handlers there is no drawable profile.
    /// </summary>
    private double _scaleY = 0;
    private double _scaleX = 0;

    /// <summary>Constructor to initialize controls.</summary>
    public MainForm()
    {
      InitializeComponent();

      // Hands the file stored at the last closing to the image control.
      if (Properties.Settings.Default.Filename != "")
        axCVImage.Filename = Properties.Settings.Default.Filename;

      BufferedGraphicsContext mContext = BufferedGraphicsManager.Current;
      // The back buffer needs the panel's Graphics, so it can only be made after
      // InitializeComponent.
      _graphBackBuffer = mContext.Allocate(panelGraph.CreateGraphics(), DisplayRectangle);
    }

    private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      // An empty name is not saved, so the previously stored file stays.
      if (axCVImage.Filename != "")
      {
        Properties.Settings.Default.Filename = axCVImage.Filename;
        Properties.Settings.Default.Save();
      }
    }

    private void lblFilename_Resize(object sender, System.EventArgs e)
    {
      // Before any image there is nothing to show; otherwise the path is shortened again to fit
      // the new label width.
      if (axCVImage.Filename == "")
        return;
      lblFilename.Text = lblFilename.Text = AutoEllipsis.Ellipsis.Compact(axCVImage.Filename.ToLower(), lblFilename, AutoEllipsis.EllipsisFormat.End |
                                                                                                                 AutoEllipsis.EllipsisFormat.Start |
                                                                                                                 AutoEllipsis.EllipsisFormat.Path);
    }

    private void btnOpenImage_Click(object sender, System.EventArgs e)
    {
      axCVImage.LoadImageByDialog();
    }

    private void btnSaveImage_Click(object sender, EventArgs e)
    {
      axCVDisplay.SaveImageByDialog();
    }

    private void btnHeatMap_Click(object sender, EventArgs e)
    {
      // Only a missing or closed dialog is recreated and subscribed, so each dialog gets one
      // MinMaxChanged handler.
      if(_dlg == null || _dlg.Visible == false)
      {
        _dlg = new HeatMapView();
        _dlg.TopMost = true;
        _dlg.GenerateHeatMapView(26000, 29000);
        _dlg.Show();
        _dlg.MinMaxChanged += new EventHandler(MinMax_Updated);
      }

      // Runs even for an open dialog, so clicking again recomputes with its current bounds.
      UpdateHeatMap();
    }

    private void MinMax_Updated(object sender, EventArgs e)
    {
      UpdateHeatMap();
    }

    private void UpdateHeatMap()
    {
      // Any failure, such as input the conversion rejects, is shown in a message box instead of
      // leaving the handler.
      try
      {
        Cvb.SharedImg imgIn = new Cvb.SharedImg(axCVImage.Image);

        // Kept so later snaps and double-clicks can tell whether the heat map is on screen.
        _imgPseudo = Conversion.CreateHeatmapImage(imgIn, _dlg.Min, _dlg.Max);
        UpdateDisplay(_imgPseudo);
      }
      catch (Exception ex)
      {
        MessageBox.Show(this, ex.Message, "Processing Error");
      }
    }

    private void chkGrab_Click(object sender, EventArgs e)
    {
      // The checkbox is only enabled when the image source is a grabber.
      axCVImage.Grab = chkGrab.Checked;
    }

    private void axCVImage_ImageUpdated(object sender, EventArgs e)
    {
      btnHeatMap.Enabled = true;
      btnSaveImage.Enabled = true;
      // A new image enables the controls that need one, updates the filename label and shows the
      // original image.
      chkGrab.Enabled = axCVImage.IsGrabber;
      lblFilename.Text = lblFilename.Text = AutoEllipsis.Ellipsis.Compact(axCVImage.Filename.ToLower(), lblFilename, AutoEllipsis.EllipsisFormat.End |
                                                                                                                   AutoEllipsis.EllipsisFormat.Start |
                                                                                                                   AutoEllipsis.EllipsisFormat.Path);
      UpdateDisplay(new Cvb.SharedImg(axCVImage.Image));
    }

    private void axCVImage_ImageSnaped(object sender, System.EventArgs e)
    {
      // While the heat map is on screen each new frame is recoloured; otherwise the display only
      // repaints.
      if (axCVDisplay.Image == (long)_imgPseudo)
        btnHeatMap_Click(this, e);
      else
        axCVDisplay.Refresh();

      // Either way the profile is recomputed for the current selection.
      axCVDisplay_AreaDraged(this, e);
    }

    private void UpdateDisplay(Cvb.SharedImg img)
    {
      // Same handle already shown: skip, so zoom and selection stay untouched.
      if (axCVDisplay.Image == (long)img)
        return;

      // Keep Display zoom and position as well as selected area.
      int iXpos = 0;
      int iYpos = 0;
      // -1 means no image was shown, which suppresses the restore step below.
      int iZoom = -1;
      double dSelLeft = 0;
      double dSelTop = 0;
      double dSelW = 0;
      double dSelH = 0;
      double dSelContrast = 0;
      double dSelTransp = 0;
      // A handle of 0 means nothing is displayed, so there is no view to save.
      if (axCVDisplay.Image != 0)
      {
        axCVDisplay.GetDisplayZoom(ref iXpos, ref iYpos, ref iZoom);
        axCVDisplay.GetSelectedArea(ref dSelLeft, ref dSelTop, ref dSelW, ref dSelH, ref dSelContrast, ref dSelTransp);
      }

      axCVDisplay.Image = (long)img;

      // Reapplying the saved view keeps zoom, position and selected area when toggling between
      // original and heat map.
      if (iZoom > -1)
      {
        axCVDisplay.SetDisplayZoom(iXpos, iYpos, iZoom);
        axCVDisplay.SetSelectedArea(dSelLeft, dSelTop, dSelW, dSelH, dSelContrast, dSelTransp);
      }
    }

    private void axCVDisplay_DblClick(object sender, EventArgs e)
    {
      // first double-click, calc pseudo img
      if (_imgPseudo == null)
      {
        // First time: the heat map is made and shown, then the original is shown, so the toggle
        // below ends on the heat map.
        btnHeatMap_Click(sender, e);
        UpdateDisplay(new Cvb.SharedImg(axCVImage.Image));
      }

      // second double-click, toggle image
      if (axCVDisplay.Image == (long)_imgPseudo)
        UpdateDisplay(new Cvb.SharedImg(axCVImage.Image));
      else
        UpdateDisplay(_imgPseudo);
    }

    private void cvDisp_MouseMoveEvent(object sender, AxCVDISPLAYLib._DCVdisplayEvents_MouseMoveEvent e)
    {
      /// Detect pixel GV and pixel location (if image loaded)
      int GV = 0;
      int iX = 0;
      int iY = 0;
      // No image shown: the status text is left as it is.
      if (axCVDisplay.Image == 0)
        return;
      axCVDisplay.ClientToImage(e.x, e.y, ref iX, ref iY);
      // The value comes from plane 0 of the source image, so the heat map view still reports the
      // original grey value.
      Cvb.Image.GetPixel((Cvb.Image.IMG)axCVImage.Image, 0, iX, iY, ref GV);
      axCVDisplay.StatusUserText = " Pixel value " + GV;
    }

    /// <summary>
    /// Wired to both drag events and also called after each snap.
    /// </summary>
    private void axCVDisplay_AreaDraged(object sender, EventArgs e)
    {
      double dLeft = 0.0, dTop = 0.0, dWidth = 0.0, dHeight = 0.0, dContrast = 0.0, dTransp = 0.0;
      axCVDisplay.GetSelectedArea(ref dLeft, ref dTop, ref dWidth, ref dHeight, ref dContrast, ref dTransp);

      Cvb.Image.TArea area = new Cvb.Image.TArea();
      Cvb.Image.SetArea(dLeft, dTop, dWidth, dHeight, dContrast, dTransp, ref area);

      // Stores the profile of the source image's plane 0 inside the selected area for
      // panelGraph_Paint.
      Cvb.Edge.GetNormProjectionEx((Cvb.Image.IMG)axCVImage.Image, 0, 1000, area, ref _projection);

      panelGraph.Refresh();
    }

    private void panelGraph_Paint(object sender, PaintEventArgs e)
    {
      if ( _graphBackBuffer == null || _projection == null)
        return;

      Cvb.Edge.TLongProjection[] line = null;
      // Works on a managed copy of the projection values.
      Cvb.Edge.CopyLongBuffer(_projection, ref line);

      // Start values for the min/max scan.
      _maxY = 0;
      _minY = 65000;
      for (int i = 0; i < line.Length; i++)
      {
        if (line[i].val > _maxY)
          _maxY = line[i].val;
        if (line[i].val < _minY)
          _minY = line[i].val;
      }

      // A flat profile would divide by zero below; instead a message is drawn and _scaleX is
      // zeroed so the mouse handlers stay inactive.
      if (_maxY == _minY)
      {
        _scaleX = 0;
        _graphBackBuffer.Graphics.Clear(BackColor);
        Font font = new Font("Arial", 8);
        _graphBackBuffer.Graphics.DrawString("Area of Interest is Empty", font, new SolidBrush(Color.Black), new PointF(0, 0));
        
        if(_bRender)
          _graphBackBuffer.Render();

        return;
      }

      // Example: height 136, min 26000, max 29000 gives 136/3000 pixels per unit; width 645 with
      // 646 samples gives 1 pixel per sample.
      _scaleY = (double)panelGraph.Height / (_maxY - _minY);
      _scaleX = (double)panelGraph.Width / (line.Length - 1);

      Point[] points = new Point[line.Length];
      for (int i = 0; i < line.Length; i++)
      {
        points[i].X = (int)Math.Round(i * _scaleX);
        // Screen Y grows downward, so the minimum lands at Y = height and the maximum at Y = 0.
        points[i].Y = panelGraph.Height - (int)Math.Round((line[i].val - _minY) * _scaleY);
      }

      Pen p = new Pen(Color.Blue);
      p.Width = 1;
      _graphBackBuffer.Graphics.Clear(BackColor);
      for (int i = 1; i < line.Length; i++)
        _graphBackBuffer.Graphics.DrawLine(p, points[i - 1], points[i]);

      p = new Pen(Color.Black);
      p.Width = 1;
      _graphBackBuffer.Graphics.DrawRectangle(p, new Rectangle(0, 0, panelGraph.Width-1, panelGraph.Height-1));

      Font f = new Font("Arial", 8);
      _graphBackBuffer.Graphics.DrawString(_maxY.ToString(), f, new SolidBrush(Color.Black), new PointF(0, 0));
      _graphBackBuffer.Graphics.DrawString(_minY.ToString(), f, new SolidBrush(Color.Black), new PointF(0, panelGraph.Height-18));
      
      // Skipped while MouseMove repaints, so only the finished frame with its overlay reaches the
      // screen.
      if (_bRender)
        _graphBackBuffer.Render();
    }

    private void panelGraph_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      if (_graphBackBuffer == null || _projection == null || _scaleX == 0)
        return;

      // Maps the pixel column back to a sample index, e.g. e.X 100 with _scaleX 2 gives sample 50,
      // whose value is copied to the clipboard as text.
      int x = (int)Math.Round(e.X / _scaleX);
      Cvb.Edge.TLongProjection[] line = null;
      Cvb.Edge.CopyLongBuffer(_projection, ref line);
      Clipboard.Clear();
      Clipboard.SetText(line[x].val.ToString());
    }

    private void panelGraph_MouseMove(object sender, MouseEventArgs e)
    {
      if (_graphBackBuffer == null || _projection == null || _scaleX == 0)
        return;

      Pen p = new Pen(Color.Red);
      p.Width = 1;

      // Repaint the plain graph into the buffer without rendering, then draw cursor line, marker
      // and value on top.
      _bRender = false;
      panelGraph.Refresh();
      _graphBackBuffer.Graphics.DrawLine(p, new Point(e.X, 0), new Point(e.X, panelGraph.Height));

      int x = (int)Math.Round(e.X / _scaleX);
      Cvb.Edge.TLongProjection[] line = null;
      Cvb.Edge.CopyLongBuffer(_projection, ref line);

      // Computed like the graph points but capped at the panel height, so the marker stays on the
      // panel.
      int y = panelGraph.Height - (int)Math.Min(Math.Round((line[x].val - _minY) * _scaleY), panelGraph.Height);
      
      int x1 = e.X;
      _graphBackBuffer.Graphics.DrawEllipse(p, new Rectangle(x1 - 2, y - 2, 4, 4));

      Font f = new Font("Arial", 8);
      System.Drawing.SizeF size = _graphBackBuffer.Graphics.MeasureString(line[x].val.ToString(), f);

      // The label moves left of the cursor or above the marker when it would run past the right or
      // bottom edge.
      if (x1 + (int)Math.Round( size.Width) > panelGraph.Width)
        x1 = x1 - (int)Math.Round(size.Width);
      if (y + (int)Math.Round(size.Height) > panelGraph.Height)
        y = y - (int)Math.Round(size.Height);

      _graphBackBuffer.Graphics.DrawString(line[x].val.ToString(), f, new SolidBrush(Color.Black), 
        new PointF(x1, y));

      // Render once, then restore normal painting.
      _graphBackBuffer.Render();
      _bRender = true;
    }

    private void panelGraph_Resize(object sender, EventArgs e)
    {
      BufferedGraphicsContext mContext = BufferedGraphicsManager.Current;
      // Rebuilt from the panel's new Graphics after each resize.
      _graphBackBuffer = mContext.Allocate(panelGraph.CreateGraphics(), DisplayRectangle);
    }
  }
}

// Stand-in for the SDK's .NET control library (CVBMMCCore): the gradient box, a panel filled with a
// linear gradient from its BackColor to its ForeColor.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CVBMMCCore.Controls
{
  public class GradientBox : Control
  {
    private LinearGradientMode gradientMode = LinearGradientMode.Horizontal;

    public GradientBox()
    {
      SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
    }

    public LinearGradientMode GradientMode
    {
      get { return gradientMode; }
      set { gradientMode = value; Invalidate(); }
    }

    protected override void OnPaintBackground(PaintEventArgs e)
    {
      if (ClientRectangle.Width < 1 || ClientRectangle.Height < 1)
        return;
      using (var brush = new LinearGradientBrush(ClientRectangle, BackColor, ForeColor, gradientMode))
        e.Graphics.FillRectangle(brush, ClientRectangle);
    }
  }
}

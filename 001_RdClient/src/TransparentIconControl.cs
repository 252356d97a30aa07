using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;

/// <summary>
/// Base implementation for transparent icon buttons that are highlighted while the mouse is over them.
/// </summary>
internal abstract class TransparentIconControl : Control
{
    #region Fields
    private bool _mouseOver;
    #endregion

    #region Construction
    protected TransparentIconControl()
    {
        // Required before BackColor can be set to Transparent.
        SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        BackColor = Color.Transparent;
    }
    #endregion

    #region TransparentIconControl Members
    /// <summary>
    /// Gets the icon bitmap.
    /// </summary>
    /// <returns>Bitmap.</returns>
    public abstract Bitmap GetIconBitmap();

    protected bool IsHovered() { return _mouseOver; }

    /// <summary>
    /// Marks the button as hovered; a hovered button is drawn with a border.
    /// </summary>
    /// <param name="value">True means the button will be shown as highlighted.</param>
    private void SetHovered(bool value)
    {
        // No repaint when the state does not change.
        if (_mouseOver == value) return;
        _mouseOver = value;
        Invalidate();
    }
    #endregion

    #region Control Overrides
    protected override System.Drawing.Size DefaultSize
    {
        // Every subclass starts at the close icon's size, whatever its own bitmap is.
        get { return IconResources.GetCloseIcon().Size; }
    }
    /// <summary>
    /// Raises the MouseMove event.
    /// </summary>
    /// <param name="e">A MouseEventArgs that contains the event data.</param>
    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        // Hover is recomputed from the position, since MouseMove can report points outside the
        // control.
        bool mouseOver = ClientRectangle.Contains(e.X, e.Y);
        if (IsHovered() != mouseOver)
        {
            SetHovered(mouseOver);
        }
    }
    /// <summary>
    /// Raises the MouseEnter event.
    /// </summary>
    /// <param name="e">An EventArgs object that contains the event data.</param>
    protected override void OnMouseEnter(EventArgs e)
    {
        base.OnMouseEnter(e);
        if (IsHovered() == false)
        {
            SetHovered(true);
        }
    }
    /// <summary>
    /// Raises the MouseLeave event.
    /// </summary>
    /// <param name="e">An EventArgs object that contains the event data.</param>
    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);
        if (IsHovered())
        {
            SetHovered(false);
        }
    }
    /// <summary>
    /// Raises the Paint event.
    /// </summary>
    /// <param name="e">A PaintEventArgs that contains the event data.</param>
    protected override void OnPaint(PaintEventArgs e)
    {
        if (IsHovered() && Enabled)
        {
            // Paint border
            using (Pen pen = new Pen(ForeColor))
            {
                // Inset by one pixel because DrawRectangle draws one pixel wider and taller than
                // the rectangle. Example: a 16x16 client gives (1,1,14,14), covering pixels 1..15.
                e.Graphics.DrawRectangle(pen, Rectangle.Inflate(ClientRectangle, -1, -1));
            }
        }

        // Paint image
        ImageAttributes attr = new ImageAttributes();
        try
        {
            ColorMap[] map = new ColorMap[2];
            map[0] = new ColorMap();
            // Pure black pixels take the ForeColor. The colour of the top-left pixel is treated as
            // background and made transparent, so icons must keep their background colour at
            // (0,0).
            map[0].OldColor = Color.FromArgb(0, 0, 0);
            map[0].NewColor = this.ForeColor;
            map[1] = new ColorMap();
            map[1].OldColor = this.GetIconBitmap().GetPixel(0, 0);
            map[1].NewColor = Color.Transparent;
            attr.SetRemapTable(map);

            e.Graphics.DrawImage(GetIconBitmap(), new Rectangle(0, 0, GetIconBitmap().Width, GetIconBitmap().Height), 0, 0, GetIconBitmap().Width, GetIconBitmap().Height, GraphicsUnit.Pixel, attr);
        }
        finally
        {
            attr.Dispose();
        }

        base.OnPaint(e);
    }

    public void RefreshHover()
    {
        if (this.IsDisposed) return;
        // Re-reads the mouse position without a mouse event. OnHoverChanged is called even when
        // the state did not change.
        bool isOver = ClientRectangle.Contains(PointToClient(Control.MousePosition));
        if (isOver != IsHovered())
        {
            SetHovered(isOver);
        }
        OnHoverChanged();
    }

    /// <summary>
    /// Called after the hover state has been refreshed.
    /// </summary>
    protected virtual void OnHoverChanged()
    {
    }
    #endregion

}

/*
 * Draws status-strip label text clipped to its rectangle with an ellipsis at the end; every other
 * item type falls through to the system renderer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
internal sealed class StatusStripRenderer : ToolStripSystemRenderer
{
	public StatusStripRenderer()
	{
	}

	protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
	{
		if (e == null)
			throw new ArgumentNullException(ResourceKeyDecoder.ath(-287589945));

		var label = e.Item as ToolStripStatusLabel;
		if (label != null)
		{
			TextRenderer.DrawText(e.Graphics, label.Text, label.Font, e.TextRectangle, label.ForeColor, TextFormatFlags.EndEllipsis);
			return;
		}

		base.OnRenderItemText(e);
	}
}

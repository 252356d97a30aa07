/*
 * Provides two WinForms controls that avoid taking focus. The first is a borderless, disabled,
 * non-selectable form kept off the taskbar. The second is a splitter whose thickness and cursor
 * follow its dock side.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PiSoLib.Windows;

internal class HiddenForm : Form
{
	public HiddenForm()
	{
		base.FormBorderStyle = FormBorderStyle.None;
		base.ShowInTaskbar = false;
		SetStyle(ControlStyles.Selectable, value: false);
		base.Enabled = false;
	}

	protected override CreateParams CreateParams
	{
		get
		{
			CreateParams createParams = base.CreateParams;
			// ORs extended style bit 128 into the creation parameters, keeping whatever the base
			// class already set.
			createParams.ExStyle |= 128;
			return createParams;
		}
	}

	protected override void WndProc(ref Message message)
	{
		// Message 132 is answered with -1 and never reaches the base handler; every other message
		// goes through normally.
		if (message.Msg == 132)
		{
			message.Result = (IntPtr)(-1L);
		}
		else
		{
			base.WndProc(ref message);
		}
	}

	public virtual void SetVisibleNoActivate(bool activate)
	{
		if (activate)
		{
			Show();
		}
		else
		{
			// With false, the window is shown through the native ShowWindow call with command 4
			// instead of Form.Show.
			UnsafeNativeMethods.ShowWindow(base.Handle, 4);
		}
	}
}
internal class SplitterBar : Control
{
	public SplitterBar()
	{
		SetStyle(ControlStyles.Selectable, value: false);
	}

	public override DockStyle Dock
	{
		get
		{
			return base.Dock;
		}
		set
		{
			SuspendLayout();
			base.Dock = value;
			if (Dock == DockStyle.Left || Dock == DockStyle.Right)
			{
				// Thickness comes from GetDockSize, which returns 0 here. A plain SplitterBar
				// docked left or right therefore has zero width unless a subclass overrides it.
				Width = GetDockSize();
			}
			else if (Dock == DockStyle.Top || Dock == DockStyle.Bottom)
			{
				Height = GetDockSize();
			}
			else
			{
				base.Bounds = Rectangle.Empty;
			}
			if (Dock == DockStyle.Left || Dock == DockStyle.Right)
			{
				base.Cursor = Cursors.VSplit;
			}
			else if (Dock == DockStyle.Top || Dock == DockStyle.Bottom)
			{
				base.Cursor = Cursors.HSplit;
			}
			else
			{
				base.Cursor = Cursors.Default;
			}
			ResumeLayout();
		}
	}

	protected virtual int GetDockSize()
	{
		return 0;
	}

	protected override void OnMouseDown(MouseEventArgs e)
	{
		base.OnMouseDown(e);
		if (e.Button == MouseButtons.Left)
		{
			OnSplitterGrabbed();
		}
	}

	protected virtual void OnSplitterGrabbed()
	{
	}

	protected override void WndProc(ref Message message)
	{
		// Message 33 is swallowed entirely; the base WndProc never sees it.
		if (message.Msg != 33)
		{
			base.WndProc(ref message);
		}
	}
}

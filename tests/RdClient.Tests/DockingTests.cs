/*
 * Checks, on a real MDI form, that panes shown on a WorkspacePanel take the requested dock states,
 * and that the last document shown becomes its pane's active document. It also checks that a pane
 * can switch to auto-hide and back while staying on the panel with all four contents.
 */
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

public class DockingTests
{
	private sealed class Pad : BaseForm
	{
		internal Pad(string text)
		{
			TabText = text;
			SetHideOnClose(true);
		}
	}

	[Fact]
	public void PanesAndDocumentsDockAndAutoHideWithTheAppTheme()
	{
		using (Form form = new Form { IsMdiContainer = true, Width = 800, Height = 600 })
		{
			WorkspacePanel panel = new WorkspacePanel { Dock = DockStyle.Fill };
			panel.SetAllowEndUserDocking(false);
			panel.SetSkin(new DockPanelSkin());
			form.Controls.Add(panel);
			form.Show();
			Pad left = new Pad("left"), right = new Pad("right"), one = new Pad("one"), two = new Pad("two");
			left.Show(panel, DockState.DockLeft);
			right.Show(panel, DockState.DockRight);
			one.Show(panel, DockState.Document);
			two.Show(panel, DockState.Document);
			// DoEvents lets the queued layout and activation messages run before the asserts read
			// the dock handler's state; the same holds after each state change below.
			Application.DoEvents();

			Assert.Equal(2, panel.GetDocuments().GetCount());
			Assert.Same(two, ((CollectionItem)two.GetPane()).GetActiveDocument());
			Assert.IsType<CollectionItem>(left.GetPane());
			Assert.Equal(DockState.DockLeft, left.GetDockHandler().GetDockState());

			right.GetPane().SetDockState(DockState.DockRightAutoHide);
			Application.DoEvents();
			Assert.Equal(DockState.DockRightAutoHide, right.GetDockHandler().GetDockState());
			right.GetPane().SetDockState(DockState.DockRight);
			Application.DoEvents();
			Assert.Equal(DockState.DockRight, right.GetDockHandler().GetDockState());
			Assert.Same(panel, right.DockPanel);
			Assert.Equal(4, panel.GetContents().Count);
		}
	}
}

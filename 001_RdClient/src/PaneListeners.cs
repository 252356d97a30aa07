/// <summary>
/// The two pads follow the tree's selection through MainForm's node-selected listeners. This
/// file is left out with MainForm and taken in with it; until then the pads' ListenToSelection
/// does nothing.
/// </summary>
internal sealed partial class DetailsPanel
{
	partial void ListenToSelection()
	{
		MainForm.AddNodeSelectedListener(new NodeSelectedHandler(this.OnNodeSelected));
	}
}

internal sealed partial class RightPadsPanel
{
	partial void ListenToSelection()
	{
		MainForm.AddNodeSelectedListener(new NodeSelectedHandler(this.OnNodeSelected));
	}
}

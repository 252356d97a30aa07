using WeifenLuo.WinFormsUI.Docking;

/// <summary>
/// Base of every form shown in the WorkspacePanel (session tabs and panes): DockPanelSuite's
/// DockContent under the names the app calls.
/// </summary>
internal class BaseForm : DockContent, DocumentForm
{
	#region Dock settings
	public void SetAllowEndUserDocking(bool value) { AllowEndUserDocking = value; }

	public void SetCloseButton(bool value) { CloseButton = value; }

	public void SetHideOnClose(bool value) { HideOnClose = value; }

	public void SetShowHint(DockState value) { ShowHint = value; }

	protected void ajs(bool value) { SetAllowEndUserDocking(value); }

	protected void ajs(DockAreas value) { DockAreas = value; }

	protected void aju(bool value) { SetCloseButton(value); }

	protected void aju(DockState value) { SetShowHint(value); }

	protected void ajx(bool value) { SetHideOnClose(value); }
	#endregion

	#region Accessors
	/// <summary>
	/// The panel this form is shown in, as the WorkspacePanel it always is.
	/// </summary>
	public new WorkspacePanel DockPanel
	{
		get { return (WorkspacePanel)base.DockPanel; }
		set { base.DockPanel = value; }
	}

	public DockPane GetPane() { return Pane; }

	public DockContentHandler GetDockHandler() { return DockHandler; }

	protected DockContentHandler __n0e28cbecb0ba769607c95f3f() { return DockHandler; }

	/// <summary>
	/// Shows the form's tab again, or hides it (it stays in the panel).
	/// </summary>
	public void SetVisible(bool visible) { IsHidden = !visible; }
	#endregion
}

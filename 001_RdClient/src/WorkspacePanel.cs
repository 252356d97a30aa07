using System;
using System.Drawing;
using System.Reflection;
using WeifenLuo.WinFormsUI.Docking;

/// <summary>
/// The main window's dock area: DockPanelSuite's DockPanel under the names the app calls. Its theme
/// (AppDockTheme) is made from the skin given to SetSkin, which must come before any content is shown.
/// </summary>
internal class WorkspacePanel : DockPanel
{
	#region Construction
	/// <summary>
	/// The panel fills the form it is placed on.
	/// </summary>
	public WorkspacePanel()
	{
		Dock = System.Windows.Forms.DockStyle.Fill;
	}
	#endregion

	#region Settings
	public void SetSkin(DockPanelSkin skin) { Theme = new AppDockTheme(skin); }

	public void SetActiveAutoHideContent(DocumentForm content) { ActiveAutoHideContent = content; }

	public void SetAllowEndUserDocking(bool value) { AllowEndUserDocking = value; }

	public void SetAllowEndUserNestedDocking(bool value) { AllowEndUserNestedDocking = value; }

	public void SetDockBackColor(Color value) { DockBackColor = value; }

	public void SetDockBottomPortion(double value) { DockBottomPortion = value; }

	public void SetDockLeftPortion(double value) { DockLeftPortion = value; }

	public void SetDockRightPortion(double value) { DockRightPortion = value; }

	public void SetDockTopPortion(double value) { DockTopPortion = value; }

	public double GetDockLeftPortion() { return DockLeftPortion; }

	public double GetDockRightPortion() { return DockRightPortion; }

	public void SetRightToLeftLayout(bool value) { RightToLeftLayout = value; }

	public void SetShowDocumentIcon(bool value) { ShowDocumentIcon = value; }

	public void AddActiveDocumentChanged(EventHandler handler) { ActiveDocumentChanged += handler; }

	/// <summary>
	/// False stops tab drags (DraggableItemControl starts one only when this is true).
	/// </summary>
	public bool IsAutoHideEnabled() { return AllowEndUserDocking; }
	#endregion

	#region Contents
	/// <summary>
	/// Every content of the panel; each is a BaseForm, so it can be enumerated as DocumentForm.
	/// </summary>
	public DockContentCollection GetContents() { return Contents; }

	public DocumentForm GetActiveDocument() { return (DocumentForm)ActiveDocument; }

	public DocumentList GetDocuments() { return new DocumentList(DocumentsToArray()); }

	/// <summary>
	/// The documents at the time GetDocuments was called, by index.
	/// </summary>
	internal sealed class DocumentList
	{
		private readonly IDockContent[] documents;

		internal DocumentList(IDockContent[] documents) { this.documents = documents; }

		public int GetCount() { return documents.Length; }

		public DocumentForm GetItem(int index) { return (DocumentForm)documents[index]; }
	}

	internal DockPaneCollection djh() { return Panes; }

	internal FloatWindowCollection djn() { return FloatWindows; }

	internal DockContentCollection dix() { return Contents; }

	/// <summary>
	/// Rebuilds the auto-hide strip (DockPanel.ResetAutoHideStripControl, internal in the package).
	/// </summary>
	internal void cjy() { CallInternal(this, "ResetAutoHideStripControl"); }

	/// <summary>
	/// Starts dragging a tab (DockPanel.BeginDrag(IDockDragSource), internal in the package).
	/// </summary>
	internal void ShowItem(IDockDragSource item) { CallInternal(this, "BeginDrag", item); }

	/// <summary>
	/// Calls a package member that DockPanelSuite 3.1.1 made internal, by name and argument count.
	/// </summary>
	internal static object CallInternal(object target, string name, params object[] args)
	{
		foreach (MethodInfo method in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			if (method.Name == name && method.GetParameters().Length == args.Length)
			{
				return method.Invoke(target, args);
			}
		}
		throw new MissingMethodException(target.GetType().Name, name);
	}
	#endregion
}

/// <summary>
/// A content of the WorkspacePanel (the package's IDockContent); every BaseForm is one.
/// </summary>
internal interface DocumentForm : IDockContent
{
	DockContentHandler GetDockHandler();
}

/// <summary>
/// The names the app calls on a content's DockContentHandler.
/// </summary>
internal static class DockHandlerNames
{
	public static DockState GetDockState(this DockContentHandler handler) { return handler.DockState; }

	public static string GetTabText(this DockContentHandler handler) { return handler.TabText; }

	public static WorkspacePanel GetDockPanel(this DockContentHandler handler) { return (WorkspacePanel)handler.DockPanel; }

	public static double GetAutoHidePortion(this DockContentHandler handler) { return handler.AutoHidePortion; }

	public static void SetAutoHidePortion(this DockContentHandler handler, double value) { handler.AutoHidePortion = value; }

	/// <summary>
	/// Takes the content's tab out of the panel as its close button would: hidden when HideOnClose
	/// is set (the form stays usable), closed otherwise.
	/// </summary>
	public static void dgt(this DockContentHandler handler)
	{
		if (handler.HideOnClose)
		{
			handler.Hide();
		}
		else
		{
			handler.Close();
		}
	}
}

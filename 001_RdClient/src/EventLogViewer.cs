/*
 * Shows the entries of one event log in a two-column list view (time and message) with a substring
 * filter, a copy menu and a help menu. The constructor builds the controls and loads every
 * existing entry into allItems. ApplyFilter rebuilds the visible rows from allItems and runs after
 * loading, on filter edits, on new entries and whenever the control becomes visible. Entries
 * written later arrive through EntryWritten and are appended. Entry types other than information,
 * warning and error keep ImageIndex -1 and are never shown or copied.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal sealed class EventLogViewer : UserControl
{
    // Methods
    internal EventLogViewer()
    {
        // Must run before LoadEntries, because it creates eventLog and listView and sets the
        // source that LoadEntries requires.
        this.InitializeComponent();
        this.columnSorter = new ListViewColumnSorter();
        this.listView.ListViewItemSorter = this.columnSorter;
        this.LoadEntries();
    }

    [DllImport("uxtheme.dll", EntryPoint="SetWindowTheme", ExactSpelling=true, CharSet=CharSet.Unicode)]
    private static extern int SetWindowTheme(IntPtr hWnd, string subAppName, string subIdList);

    internal string GetSourceName()
    {
        return this.eventLog.Source;
    }

    private void EventLog_EntryWritten(object sender, EntryWrittenEventArgs e)
    {
        // An event log that raises the event on its own thread, whatever SynchronizingObject says
        // (Mono's does), has it handed on to the UI thread before the list view is touched.
        if (this.InvokeRequired)
        {
            // BeginInvoke queues the same handler on the UI thread without waiting. On re-entry
            // InvokeRequired is false, so the entry is added there.
            this.BeginInvoke(new EntryWrittenEventHandler(this.EventLog_EntryWritten), sender, e);
            return;
        }
        this.allItems.Add(CreateItem(e.Entry));
        // With no filter the rows are rebuilt directly. Otherwise clearing the text raises
        // TextChanged, which calls ApplyFilter, so the new entry appears and the filter is
        // dropped.
        if (string.IsNullOrEmpty(this.filterTextBox.Text))
        {
            this.ApplyFilter();
        }
        else
        {
            this.filterTextBox.Text = string.Empty;
        }
    }

    private void EventLogViewer_Load(object sender, EventArgs e)
    {
        // Reading Handle makes sure the native list view exists before its theme is set.
        SetWindowTheme(this.listView.Handle, ResourceKeyDecoder.DecodeString(-287578138), null);
    }

    private void ListView_ColumnClick(object sender, ColumnClickEventArgs e)
    {
        // Clicking the current sort column toggles its order. Clicking another column sorts it
        // ascending: date ascending, then date again gives descending, then message gives
        // ascending.
        if (e.Column == this.columnSorter.GetSortColumn())
        {
            if (this.columnSorter.GetSortOrder() == SortOrder.Ascending)
            {
                this.columnSorter.SetSortOrder(SortOrder.Descending);
            }
            else
            {
                this.columnSorter.SetSortOrder(SortOrder.Ascending);
            }
        }
        else
        {
            this.columnSorter.SetSortColumn(e.Column);
            this.columnSorter.SetSortOrder(SortOrder.Ascending);
        }
        this.listView.Sort();
    }

    private void ListView_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
    {
        // Users cannot resize columns; the message column's width comes only from
        // ListView_SizeChanged.
        e.Cancel = true;
        e.NewWidth = this.listView.Columns[e.ColumnIndex].Width;
    }

    private void CopyMenuItem_Click(object sender, EventArgs e)
    {
        string text = string.Empty;
        // Copies every loaded entry, including ones hidden by the filter, not just the selection.
        // Entries of other types than information, warning and error have no message subitem and
        // are left out, as ApplyFilter leaves them out.
        foreach (ListViewItem item in this.allItems)
        {
            if (item.ImageIndex == -1)
            {
                continue;
            }
            // SubItems[1] is the message subitem that CreateItem adds only when ImageIndex is not
            // -1, which the check above guarantees.
            object[] args = new object[] { item.Text, item.SubItems[1].Text };
            text = text + string.Format(CultureInfo.InvariantCulture, ResourceKeyDecoder.DecodeString(-287578119), args);
        }
        Clipboard.SetText(text);
    }

    private void EventLogViewer_VisibleChanged(object sender, EventArgs e)
    {
        // Rows are rebuilt on every show, not on hide.
        if (this.Visible)
        {
            this.ApplyFilter();
        }
    }

    private static ListViewItem CreateItem(EventLogEntry entry)
    {
        ListViewItem item = new ListViewItem();
        // -1 marks unmapped entry types. 0, 1 and 2 (information, warning, error) match the image
        // list's key order.
        item.ImageIndex = -1;
        if (entry.EntryType == EventLogEntryType.Information)
        {
            item.ImageIndex = 0;
        }
        else if (entry.EntryType == EventLogEntryType.Error)
        {
            item.ImageIndex = 2;
        }
        else if (entry.EntryType == EventLogEntryType.Warning)
        {
            item.ImageIndex = 1;
        }
        // Only mapped types get a time text and a message subitem. Unmapped items keep a single
        // subitem, which is why readers check ImageIndex before touching SubItems[1].
        if ((item.ImageIndex >= 0) && (item.ImageIndex < 4))
        {
            item.Text = string.Format(CultureInfo.InvariantCulture, ResourceKeyDecoder.DecodeString(-287578240), new object[] { entry.TimeGenerated });
            item.SubItems.Add(entry.Message);
        }
        return item;
    }

    private void FilterTextBox_TextChanged(object sender, EventArgs e)
    {
        this.ApplyFilter();
    }

    /// <summary>
    /// SynchronizingObject is this control, so EntryWritten is marshalled to the UI thread; where
    /// the event log ignores it, EventLog_EntryWritten hands itself on.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EventLogViewer));
        this.eventLog = new EventLog();
        this.listView = new ListView();
        this.DateColumn = new ColumnHeader();
        this.MessageColumn = new ColumnHeader();
        this.contextMenu = new ContextMenuStrip(this.components);
        this.CopyMenuItem = new ToolStripMenuItem();
        this.HelpMenuItem = new ToolStripMenuItem();
        this.imageList = new ImageList(this.components);
        this.filterTextBox = new TextBox();
        this.filterLabel = new Label();
        this.clearFilterButton = new Button();
        ((ISupportInitialize) this.eventLog).BeginInit();
        this.contextMenu.SuspendLayout();
        base.SuspendLayout();
        this.eventLog.EnableRaisingEvents = true;
        this.eventLog.Log = ResourceKeyDecoder.DecodeString(-287578326);
        this.eventLog.Source = ResourceKeyDecoder.DecodeString(-287578326);
        this.eventLog.SynchronizingObject = this;
        this.eventLog.EntryWritten += new EntryWrittenEventHandler(this.EventLog_EntryWritten);
        this.listView.Activation = ItemActivation.OneClick;
        this.listView.Anchor = AnchorStyles.Bottom | (AnchorStyles.Top | (AnchorStyles.Left | AnchorStyles.Right));
        this.listView.Columns.AddRange(new ColumnHeader[] { this.DateColumn, this.MessageColumn });
        this.listView.ContextMenuStrip = this.contextMenu;
        this.listView.FullRowSelect = true;
        this.listView.HideSelection = false;
        this.listView.Location = new System.Drawing.Point(0, 30);
        this.listView.MultiSelect = false;
        this.listView.Name = ResourceKeyDecoder.DecodeString(-287578307);
        this.listView.ShowGroups = false;
        this.listView.ShowItemToolTips = true;
        this.listView.Size = new System.Drawing.Size(390, 0x114);
        this.listView.SmallImageList = this.imageList;
        this.listView.TabIndex = 3;
        this.listView.TabStop = false;
        this.listView.UseCompatibleStateImageBehavior = false;
        this.listView.View = View.Details;
        this.listView.ColumnClick += new ColumnClickEventHandler(this.ListView_ColumnClick);
        this.listView.ColumnWidthChanging += new ColumnWidthChangingEventHandler(this.ListView_ColumnWidthChanging);
        this.listView.SizeChanged += new EventHandler(this.ListView_SizeChanged);
        this.DateColumn.Text = ResourceKeyDecoder.DecodeString(-287578357);
        this.DateColumn.Width = 110;
        this.MessageColumn.Text = ResourceKeyDecoder.DecodeString(-287578341);
        this.MessageColumn.Width = 250;
        this.contextMenu.Items.AddRange(new ToolStripItem[] { this.CopyMenuItem, this.HelpMenuItem });
        this.contextMenu.Name = ResourceKeyDecoder.DecodeString(-287578259);
        this.contextMenu.ShowImageMargin = false;
        this.contextMenu.Size = new System.Drawing.Size(0x80, 70);
        this.CopyMenuItem.Name = ResourceKeyDecoder.DecodeString(-287578245);
        this.CopyMenuItem.ShortcutKeys = Keys.C | Keys.Control;
        this.CopyMenuItem.Size = new System.Drawing.Size(0x7f, 22);
        this.CopyMenuItem.Text = ResourceKeyDecoder.DecodeString(-287578279);
        this.CopyMenuItem.Click += new EventHandler(this.CopyMenuItem_Click);
        this.HelpMenuItem.Name = ResourceKeyDecoder.DecodeString(-287578452);
        this.HelpMenuItem.ShortcutKeys = Keys.F1;
        this.HelpMenuItem.Size = new System.Drawing.Size(0x7f, 22);
        this.HelpMenuItem.Text = ResourceKeyDecoder.DecodeString(-287578486);
        this.HelpMenuItem.Click += new EventHandler(this.HelpMenuItem_Click);
        this.imageList.ImageStream = (ImageListStreamer) resources.GetObject(ResourceKeyDecoder.DecodeString(-287575743));
        this.imageList.TransparentColor = System.Drawing.Color.Transparent;
        this.imageList.Images.SetKeyName(0, ResourceKeyDecoder.DecodeString(-287578495));
        this.imageList.Images.SetKeyName(1, ResourceKeyDecoder.DecodeString(-287578480));
        this.imageList.Images.SetKeyName(2, ResourceKeyDecoder.DecodeString(-287578372));
        this.filterTextBox.Location = new System.Drawing.Point(50, 6);
        this.filterTextBox.Name = ResourceKeyDecoder.DecodeString(-287578422);
        this.filterTextBox.Size = new System.Drawing.Size(140, 20);
        this.filterTextBox.TabIndex = 4;
        this.filterTextBox.TextChanged += new EventHandler(this.FilterTextBox_TextChanged);
        this.filterLabel.AutoSize = true;
        this.filterLabel.Location = new System.Drawing.Point(12, 9);
        this.filterLabel.Name = ResourceKeyDecoder.DecodeString(-287572403);
        this.filterLabel.Size = new System.Drawing.Size(0x20, 13);
        this.filterLabel.TabIndex = 5;
        this.filterLabel.Text = ResourceKeyDecoder.DecodeString(-287578406);
        this.clearFilterButton.Location = new System.Drawing.Point(0xbc, 6);
        this.clearFilterButton.Name = ResourceKeyDecoder.DecodeString(-287578580);
        this.clearFilterButton.Size = new System.Drawing.Size(20, 20);
        this.clearFilterButton.TabIndex = 6;
        this.clearFilterButton.Text = ResourceKeyDecoder.DecodeString(-287578570);
        this.clearFilterButton.UseVisualStyleBackColor = true;
        this.clearFilterButton.Click += new EventHandler(this.ClearFilterButton_Click);
        base.AutoSize = true;
        base.Controls.Add(this.clearFilterButton);
        base.Controls.Add(this.filterLabel);
        base.Controls.Add(this.filterTextBox);
        base.Controls.Add(this.listView);
        base.Location = new System.Drawing.Point(6, 6);
        base.Name = ResourceKeyDecoder.DecodeString(-287578610);
        base.Size = new System.Drawing.Size(0x18a, 0x136);
        base.Load += new EventHandler(this.EventLogViewer_Load);
        base.VisibleChanged += new EventHandler(this.EventLogViewer_VisibleChanged);
        ((ISupportInitialize) this.eventLog).EndInit();
        this.contextMenu.ResumeLayout(false);
        base.ResumeLayout(false);
        base.PerformLayout();
    }

    private void ClearFilterButton_Click(object sender, EventArgs e)
    {
        // Goes through TextChanged, so the rows are refiltered as well.
        this.filterTextBox.Text = string.Empty;
    }

    private void ListView_SizeChanged(object sender, EventArgs e)
    {
        // The message column fills what the date column leaves, less 5 pixels: a 390-wide view
        // with a 110 date column gives 275.
        this.listView.Columns[1].Width = (this.listView.Width - this.listView.Columns[0].Width) - 5;
    }

    private void HelpMenuItem_Click(object sender, EventArgs e)
    {
        string text = string.Empty;
        // For one UI language only, a suffix made of a decoded string and the language code goes
        // into the path; for the others the suffix stays empty.
        if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == ResourceKeyDecoder.DecodeString(-287574183))
        {
            text = ResourceKeyDecoder.DecodeString(-287575988) + CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
        }
        try
        {
            // The finally block restores the normal cursor even if Process.Start throws.
            Cursor.Current = Cursors.WaitCursor;
            Process.Start(ResourceKeyDecoder.DecodeString(-287575996), ResourceKeyDecoder.DecodeString(-287575975) + Application.StartupPath + text + ResourceKeyDecoder.DecodeString(-287575988) + ResourceStrings.blz() + ResourceKeyDecoder.DecodeString(-287578167));
        }
        finally
        {
            Cursor.Current = Cursors.Default;
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (this.components != null))
        {
            this.components.Dispose();
            // eventLog is not added to components, so it is disposed explicitly.
            this.eventLog.Dispose();
        }
        base.Dispose(disposing);
    }

    protected override void WndProc(ref Message m)
    {
        // For message 0x20 arriving while focus is outside this control, focus moves to the
        // control and then its list view before default handling.
        if (m.Msg == 0x20 && !ContainsFocus )
        {
            Focus();
            listView.Focus();
        }
        base.WndProc(ref m);
    }

    private void LoadEntries()
    {
        // An empty or unset source stops loading with LogViewerException.
        if (string.IsNullOrEmpty(this.GetSourceName()))
        {
            throw new LogViewerException(ResourceKeyDecoder.DecodeString(-287578203));
        }
        // Cleared first, so reloading does not duplicate rows.
        this.allItems.Clear();
        foreach (EventLogEntry entry in this.eventLog.Entries)
        {
            this.allItems.Add(CreateItem(entry));
        }
        this.ApplyFilter();
    }

    private void ApplyFilter()
    {
        List<ListViewItem> list = new List<ListViewItem>();
        // With no loaded items the list view is left as it is, not cleared.
        if (this.allItems.Count > 0)
        {
            bool flag = string.IsNullOrEmpty(this.filterTextBox.Text);
            for (int i = 0; i < this.allItems.Count; i++)
            {
                // string.Contains is ordinal and case-sensitive and matches either the time text
                // or the message. An empty filter keeps every mapped entry.
                if ((this.allItems[i].ImageIndex != -1) && (flag || this.allItems[i].Text.Contains(this.filterTextBox.Text) || this.allItems[i].SubItems[1].Text.Contains(this.filterTextBox.Text)))
                {
                    list.Add(this.allItems[i]);
                }
            }
            ListViewItem[] items = list.ToArray();
            // BeginUpdate/EndUpdate avoid a redraw per added row.
            this.listView.BeginUpdate();
            this.listView.Items.Clear();
            this.listView.Items.AddRange(items);
            this.listView.EndUpdate();
            if (this.listView.Items.Count > 0)
            {
                // The last row in the view's current order is selected and scrolled into view.
                this.listView.Items[this.listView.Items.Count - 1].Selected = true;
                this.listView.EnsureVisible(this.listView.Items.Count - 1);
            }
        }
    }

    internal void SetSourceName(string source)
    {
        this.eventLog.Source = source;
    }

    internal string GetLogName()
    {
        return this.eventLog.Log;
    }

    internal void SetLogName(string logName)
    {
        // Names longer than 8 characters are rejected before any source is registered.
        if (logName.Length > 8)
        {
            throw new LogViewerException(ResourceKeyDecoder.DecodeString(-287579037));
        }
        // The source is registered to logName only if it does not exist yet. An existing
        // registration is left unchanged, and the log name is then set either way.
        if (!EventLog.SourceExists(ResourceStrings.blz()))
        {
            EventLog.CreateEventSource(ResourceStrings.blz(), logName);
        }
        this.eventLog.Log = logName;
    }


    // Fields
    private ListViewColumnSorter columnSorter;
    /// <summary>
    /// Every loaded entry, including those the filter hides; listView holds only the filtered
    /// subset.
    /// </summary>
    private List<ListViewItem> allItems = new List<ListViewItem>();
    private IContainer components;
    private EventLog eventLog;
    private ListView listView;
    private ImageList imageList;
    private TextBox filterTextBox;
    private Button clearFilterButton;
    private Label filterLabel;
    private ContextMenuStrip contextMenu;
    internal ToolStripMenuItem CopyMenuItem;
    internal ColumnHeader DateColumn;
    internal ColumnHeader MessageColumn;
    internal ToolStripMenuItem HelpMenuItem;
}

namespace VelleRen
{
    partial class Dashboard
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolStripButton toolStripSearch;
        private System.Windows.Forms.ToolStripButton toolStripSave;
        private System.Windows.Forms.ToolStripButton toolStripClose;
        private System.Windows.Forms.ToolStripButton toolStripBuy;
        private System.Windows.Forms.ToolStripButton toolStripActivate;
        private System.Windows.Forms.ToolStripMenuItem aboutUsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem softwareGuideToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem offlineActivationToolStripMenuItem;
        private System.Windows.Forms.ToolStripDropDownButton toolStripHelp;
        private System.Windows.Forms.ToolStrip toolStripMain;
        private System.Windows.Forms.LinkLabel linkLabelWebsite;
        private System.Windows.Forms.ToolStripStatusLabel StatusItems;
        private System.Windows.Forms.ToolStripStatusLabel StatusUnreadItems;
        private System.Windows.Forms.ToolStripProgressBar LoadProgress;
        private System.Windows.Forms.ToolStripButton btnStop;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemClose;
        private System.Windows.Forms.ContextMenuStrip contextMenuTree;
        private System.Windows.Forms.TreeView treeViewMail;
        private System.Windows.Forms.ColumnHeader columnHeaderIcon;
        private System.Windows.Forms.ColumnHeader columnHeaderFrom;
        private System.Windows.Forms.ColumnHeader columnHeaderTo;
        private System.Windows.Forms.ColumnHeader columnHeaderSubject;
        private System.Windows.Forms.ColumnHeader columnHeaderDate;
        private System.Windows.Forms.ToolStripMenuItem saveAsMSGToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsEMLToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsCalendaricsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsContactvcfToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuMail;
        private System.Windows.Forms.ImageList imageListMail;
        private System.Windows.Forms.CheckBox checkBoxSelectAll;
        private System.Windows.Forms.ListView mailList;
        private System.Windows.Forms.Label labelSubject;
        private System.Windows.Forms.Label labelDate;
        private System.Windows.Forms.Label labelAttachments;
        private System.Windows.Forms.Label labelMore;
        private System.Windows.Forms.Panel panelTitle;
        private System.Windows.Forms.Label labelFrom;
        private System.Windows.Forms.Label labelTo;
        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.Label labelCc;
        private System.Windows.Forms.Label labelBcc;
        private System.Windows.Forms.Panel panelMore;
        private System.Windows.Forms.WebBrowser MailViewer;
        private System.Windows.Forms.TabPage tabPageMail;
        private System.Windows.Forms.Label labelLocation;
        private System.Windows.Forms.Label labelStartDate;
        private System.Windows.Forms.Label labelEndDate;
        private System.Windows.Forms.TabPage tabPageCalendar;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.Label labelPrimaryPhone;
        private System.Windows.Forms.Label labelMobilePhone;
        private System.Windows.Forms.Label labelHome;
        private System.Windows.Forms.Label labelBusiness;
        private System.Windows.Forms.Label labelHomeAddress;
        private System.Windows.Forms.Label labelBusinessAddress;
        private System.Windows.Forms.Label labelOther;
        private System.Windows.Forms.Label labelEmails;
        private System.Windows.Forms.TextBox EMails;
        private System.Windows.Forms.TabPage tabPageContact;
        private System.Windows.Forms.Label labelStart;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.Label labelDueDate;
        private System.Windows.Forms.Label labelPriority;
        private System.Windows.Forms.Label labelPercentage;
        private System.Windows.Forms.TabPage tabPageTask;
        private System.Windows.Forms.WebBrowser NotesViewer;
        private System.Windows.Forms.TabPage tabPageNote;
        private System.Windows.Forms.Label labelEntryType;
        private System.Windows.Forms.Label labelStartJournal;
        private System.Windows.Forms.Label labelEndJournal;
        private System.Windows.Forms.Label labelDuration;
        private System.Windows.Forms.TabPage tabPageJournal;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSaveAs;
        private System.Windows.Forms.ContextMenuStrip contextMenuAttachments;
        private System.Windows.Forms.ImageList imageListAttachments;
        private System.Windows.Forms.ListView listViewAttachments;
        private System.Windows.Forms.TabPage tabPageAttachments;
        private System.Windows.Forms.TabControl tabControlNSF;
        private System.Windows.Forms.SplitContainer splitContainerItems;
        private System.Windows.Forms.SplitContainer splitContainerMain;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Dashboard));
            this.toolStripSearch = new System.Windows.Forms.ToolStripButton();
            this.toolStripSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripClose = new System.Windows.Forms.ToolStripButton();
            this.toolStripBuy = new System.Windows.Forms.ToolStripButton();
            this.toolStripActivate = new System.Windows.Forms.ToolStripButton();
            this.aboutUsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.softwareGuideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.offlineActivationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripHelp = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripMain = new System.Windows.Forms.ToolStrip();
            this.linkLabelWebsite = new System.Windows.Forms.LinkLabel();
            this.StatusItems = new System.Windows.Forms.ToolStripStatusLabel();
            this.StatusUnreadItems = new System.Windows.Forms.ToolStripStatusLabel();
            this.LoadProgress = new System.Windows.Forms.ToolStripProgressBar();
            this.btnStop = new System.Windows.Forms.ToolStripButton();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripMenuItemClose = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuTree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.treeViewMail = new System.Windows.Forms.TreeView();
            this.columnHeaderIcon = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderFrom = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderTo = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderSubject = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderDate = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.saveAsMSGToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsEMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsCalendaricsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsContactvcfToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuMail = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.imageListMail = new System.Windows.Forms.ImageList(this.components);
            this.checkBoxSelectAll = new System.Windows.Forms.CheckBox();
            this.mailList = new System.Windows.Forms.ListView();
            this.labelSubject = new System.Windows.Forms.Label();
            this.labelDate = new System.Windows.Forms.Label();
            this.labelAttachments = new System.Windows.Forms.Label();
            this.labelMore = new System.Windows.Forms.Label();
            this.panelTitle = new System.Windows.Forms.Panel();
            this.labelFrom = new System.Windows.Forms.Label();
            this.labelTo = new System.Windows.Forms.Label();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.labelCc = new System.Windows.Forms.Label();
            this.labelBcc = new System.Windows.Forms.Label();
            this.panelMore = new System.Windows.Forms.Panel();
            this.MailViewer = new System.Windows.Forms.WebBrowser();
            this.tabPageMail = new System.Windows.Forms.TabPage();
            this.labelLocation = new System.Windows.Forms.Label();
            this.labelStartDate = new System.Windows.Forms.Label();
            this.labelEndDate = new System.Windows.Forms.Label();
            this.tabPageCalendar = new System.Windows.Forms.TabPage();
            this.labelName = new System.Windows.Forms.Label();
            this.labelPrimaryPhone = new System.Windows.Forms.Label();
            this.labelMobilePhone = new System.Windows.Forms.Label();
            this.labelHome = new System.Windows.Forms.Label();
            this.labelBusiness = new System.Windows.Forms.Label();
            this.labelHomeAddress = new System.Windows.Forms.Label();
            this.labelBusinessAddress = new System.Windows.Forms.Label();
            this.labelOther = new System.Windows.Forms.Label();
            this.labelEmails = new System.Windows.Forms.Label();
            this.EMails = new System.Windows.Forms.TextBox();
            this.tabPageContact = new System.Windows.Forms.TabPage();
            this.labelStart = new System.Windows.Forms.Label();
            this.labelStatus = new System.Windows.Forms.Label();
            this.labelDueDate = new System.Windows.Forms.Label();
            this.labelPriority = new System.Windows.Forms.Label();
            this.labelPercentage = new System.Windows.Forms.Label();
            this.tabPageTask = new System.Windows.Forms.TabPage();
            this.NotesViewer = new System.Windows.Forms.WebBrowser();
            this.tabPageNote = new System.Windows.Forms.TabPage();
            this.labelEntryType = new System.Windows.Forms.Label();
            this.labelStartJournal = new System.Windows.Forms.Label();
            this.labelEndJournal = new System.Windows.Forms.Label();
            this.labelDuration = new System.Windows.Forms.Label();
            this.tabPageJournal = new System.Windows.Forms.TabPage();
            this.toolStripMenuItemSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuAttachments = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.imageListAttachments = new System.Windows.Forms.ImageList(this.components);
            this.listViewAttachments = new System.Windows.Forms.ListView();
            this.tabPageAttachments = new System.Windows.Forms.TabPage();
            this.tabControlNSF = new System.Windows.Forms.TabControl();
            this.splitContainerItems = new System.Windows.Forms.SplitContainer();
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerItems)).BeginInit();
            this.splitContainerItems.Panel1.SuspendLayout();
            this.splitContainerItems.Panel2.SuspendLayout();
            this.splitContainerItems.SuspendLayout();
            this.toolStripMain.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.contextMenuTree.SuspendLayout();
            this.contextMenuMail.SuspendLayout();
            this.panelTitle.SuspendLayout();
            this.panelHeader.SuspendLayout();
            this.panelMore.SuspendLayout();
            this.tabControlNSF.SuspendLayout();
            this.tabPageMail.SuspendLayout();
            this.tabPageCalendar.SuspendLayout();
            this.tabPageContact.SuspendLayout();
            this.tabPageTask.SuspendLayout();
            this.tabPageNote.SuspendLayout();
            this.tabPageJournal.SuspendLayout();
            this.tabPageAttachments.SuspendLayout();
            this.contextMenuAttachments.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripSearch
            // 
            this.toolStripSearch.Image = global::VelleRen.Properties.Resources.export;
            this.toolStripSearch.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
            this.toolStripSearch.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripSearch.Name = "toolStripSearch";
            this.toolStripSearch.Text = "Search";
            this.toolStripSearch.Click += new System.EventHandler(this.toolStripSearch_Click);
            // 
            // toolStripSave
            // 
            this.toolStripSave.Image = global::VelleRen.Properties.Resources.Save;
            this.toolStripSave.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
            this.toolStripSave.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripSave.Name = "toolStripSave";
            this.toolStripSave.Text = "Save";
            this.toolStripSave.Click += new System.EventHandler(this.toolStripSave_Click);
            // 
            // toolStripClose
            // 
            this.toolStripClose.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripClose.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
            this.toolStripClose.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripClose.Name = "toolStripClose";
            this.toolStripClose.Text = "Close";
            this.toolStripClose.Click += new System.EventHandler(this.toolStripClose_Click);
            // 
            // toolStripBuy
            // 
            this.toolStripBuy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBuy.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
            this.toolStripBuy.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripBuy.Name = "toolStripBuy";
            this.toolStripBuy.Text = "Buy Now";
            this.toolStripBuy.Click += new System.EventHandler(this.toolStripBuy_Click);
            // 
            // toolStripActivate
            // 
            this.toolStripActivate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripActivate.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
            this.toolStripActivate.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripActivate.Name = "toolStripActivate";
            this.toolStripActivate.Text = "Activate";
            this.toolStripActivate.Click += new System.EventHandler(this.toolStripActivate_Click);
            // 
            // aboutUsToolStripMenuItem
            // 
            this.aboutUsToolStripMenuItem.Name = "aboutUsToolStripMenuItem";
            this.aboutUsToolStripMenuItem.Text = "About Us";
            this.aboutUsToolStripMenuItem.Click += new System.EventHandler(this.aboutUsToolStripMenuItem_Click);
            // 
            // softwareGuideToolStripMenuItem
            // 
            this.softwareGuideToolStripMenuItem.Name = "softwareGuideToolStripMenuItem";
            this.softwareGuideToolStripMenuItem.Text = "Software Guide";
            this.softwareGuideToolStripMenuItem.Click += new System.EventHandler(this.softwareGuideToolStripMenuItem_Click);
            // 
            // offlineActivationToolStripMenuItem
            // 
            this.offlineActivationToolStripMenuItem.Name = "offlineActivationToolStripMenuItem";
            this.offlineActivationToolStripMenuItem.Text = "Offline Activation";
            this.offlineActivationToolStripMenuItem.Click += new System.EventHandler(this.offlineActivationToolStripMenuItem_Click);
            // 
            // toolStripHelp
            // 
            this.toolStripHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutUsToolStripMenuItem,
            this.softwareGuideToolStripMenuItem,
            this.offlineActivationToolStripMenuItem});
            this.toolStripHelp.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
            this.toolStripHelp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripHelp.Name = "toolStripHelp";
            this.toolStripHelp.Text = "Help";
            // 
            // toolStripMain
            // 
            this.toolStripMain.BackColor = System.Drawing.Color.White;
            this.toolStripMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripMain.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSearch,
            this.toolStripSave,
            this.toolStripClose,
            this.toolStripBuy,
            this.toolStripActivate,
            this.toolStripHelp});
            this.toolStripMain.Location = new System.Drawing.Point(0, 0);
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripMain.Size = new System.Drawing.Size(1000, 47);
            this.toolStripMain.TabIndex = 0;
            // 
            // linkLabelWebsite
            // 
            this.linkLabelWebsite.AutoSize = true;
            this.linkLabelWebsite.BackColor = System.Drawing.Color.White;
            this.linkLabelWebsite.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
            this.linkLabelWebsite.Location = new System.Drawing.Point(650, 24);
            this.linkLabelWebsite.Name = "linkLabelWebsite";
            this.linkLabelWebsite.TabIndex = 1;
            this.linkLabelWebsite.TabStop = true;
            this.linkLabelWebsite.Text = "www.nordelix.example";
            this.linkLabelWebsite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelWebsite_LinkClicked);
            // 
            // StatusItems
            // 
            this.StatusItems.Name = "StatusItems";
            this.StatusItems.Text = "ITEMS : ";
            // 
            // StatusUnreadItems
            // 
            this.StatusUnreadItems.Name = "StatusUnreadItems";
            this.StatusUnreadItems.Text = "UNREAD : ";
            // 
            // LoadProgress
            // 
            this.LoadProgress.Margin = new System.Windows.Forms.Padding(300, 1, 3, 1);
            this.LoadProgress.Name = "LoadProgress";
            this.LoadProgress.Size = new System.Drawing.Size(200, 16);
            this.LoadProgress.Visible = false;
            // 
            // btnStop
            // 
            this.btnStop.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
            this.btnStop.Name = "btnStop";
            this.btnStop.Text = "Stop";
            this.btnStop.Visible = false;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.BackColor = System.Drawing.Color.White;
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StatusItems,
            this.StatusUnreadItems,
            this.LoadProgress,
            this.btnStop});
            this.statusStrip.Location = new System.Drawing.Point(0, 618);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(1000, 22);
            this.statusStrip.TabIndex = 3;
            // 
            // toolStripMenuItemClose
            // 
            this.toolStripMenuItemClose.Name = "toolStripMenuItemClose";
            this.toolStripMenuItemClose.Text = "Close";
            this.toolStripMenuItemClose.Click += new System.EventHandler(this.toolStripMenuItemClose_Click);
            // 
            // contextMenuTree
            // 
            this.contextMenuTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemClose});
            this.contextMenuTree.Name = "contextMenuTree";
            this.contextMenuTree.Size = new System.Drawing.Size(104, 26);
            // 
            // treeViewMail
            // 
            this.treeViewMail.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeViewMail.ContextMenuStrip = this.contextMenuTree;
            this.treeViewMail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewMail.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.treeViewMail.HideSelection = false;
            this.treeViewMail.Location = new System.Drawing.Point(0, 0);
            this.treeViewMail.Name = "treeViewMail";
            this.treeViewMail.ShowNodeToolTips = true;
            this.treeViewMail.Size = new System.Drawing.Size(240, 571);
            this.treeViewMail.TabIndex = 0;
            this.treeViewMail.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewMail_AfterSelect);
            // 
            // columnHeaderIcon
            // 
            this.columnHeaderIcon.Text = "";
            this.columnHeaderIcon.Width = 40;
            // 
            // columnHeaderFrom
            // 
            this.columnHeaderFrom.Text = "FROM";
            this.columnHeaderFrom.Width = 160;
            // 
            // columnHeaderTo
            // 
            this.columnHeaderTo.Text = "TO";
            this.columnHeaderTo.Width = 160;
            // 
            // columnHeaderSubject
            // 
            this.columnHeaderSubject.Text = "SUBJECT";
            this.columnHeaderSubject.Width = 170;
            // 
            // columnHeaderDate
            // 
            this.columnHeaderDate.Text = "DATE";
            this.columnHeaderDate.Width = 200;
            // 
            // saveAsMSGToolStripMenuItem
            // 
            this.saveAsMSGToolStripMenuItem.Image = global::VelleRen.Properties.Resources.Save;
            this.saveAsMSGToolStripMenuItem.Name = "saveAsMSGToolStripMenuItem";
            this.saveAsMSGToolStripMenuItem.Text = "Save As MSG";
            this.saveAsMSGToolStripMenuItem.Click += new System.EventHandler(this.saveAsMSGToolStripMenuItem_Click);
            // 
            // saveAsEMLToolStripMenuItem
            // 
            this.saveAsEMLToolStripMenuItem.Image = global::VelleRen.Properties.Resources.Save;
            this.saveAsEMLToolStripMenuItem.Name = "saveAsEMLToolStripMenuItem";
            this.saveAsEMLToolStripMenuItem.Text = "Save As EML";
            this.saveAsEMLToolStripMenuItem.Click += new System.EventHandler(this.saveAsEMLToolStripMenuItem_Click);
            // 
            // saveAsCalendaricsToolStripMenuItem
            // 
            this.saveAsCalendaricsToolStripMenuItem.Image = global::VelleRen.Properties.Resources.Save;
            this.saveAsCalendaricsToolStripMenuItem.Name = "saveAsCalendaricsToolStripMenuItem";
            this.saveAsCalendaricsToolStripMenuItem.Text = "Save As Calendar (.ics)";
            this.saveAsCalendaricsToolStripMenuItem.Click += new System.EventHandler(this.saveAsCalendaricsToolStripMenuItem_Click);
            // 
            // saveAsContactvcfToolStripMenuItem
            // 
            this.saveAsContactvcfToolStripMenuItem.Image = global::VelleRen.Properties.Resources.Save;
            this.saveAsContactvcfToolStripMenuItem.Name = "saveAsContactvcfToolStripMenuItem";
            this.saveAsContactvcfToolStripMenuItem.Text = "Save As Contact (.vcf)";
            this.saveAsContactvcfToolStripMenuItem.Click += new System.EventHandler(this.saveAsContactvcfToolStripMenuItem_Click);
            // 
            // contextMenuMail
            // 
            this.contextMenuMail.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveAsMSGToolStripMenuItem,
            this.saveAsEMLToolStripMenuItem,
            this.saveAsCalendaricsToolStripMenuItem,
            this.saveAsContactvcfToolStripMenuItem});
            this.contextMenuMail.Name = "contextMenuMail";
            this.contextMenuMail.Size = new System.Drawing.Size(200, 92);
            // 
            // imageListMail
            // 
            this.imageListMail.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageListMail.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListMail.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // checkBoxSelectAll
            // 
            this.checkBoxSelectAll.AutoSize = true;
            this.checkBoxSelectAll.Location = new System.Drawing.Point(6, 6);
            this.checkBoxSelectAll.Name = "checkBoxSelectAll";
            this.checkBoxSelectAll.Size = new System.Drawing.Size(70, 17);
            this.checkBoxSelectAll.TabIndex = 0;
            this.checkBoxSelectAll.Text = "Select All";
            this.checkBoxSelectAll.UseVisualStyleBackColor = true;
            this.checkBoxSelectAll.CheckedChanged += new System.EventHandler(this.checkBoxSelectAll_CheckedChanged);
            // 
            // mailList
            // 
            this.mailList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mailList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mailList.CheckBoxes = true;
            this.mailList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderIcon,
            this.columnHeaderFrom,
            this.columnHeaderTo,
            this.columnHeaderSubject,
            this.columnHeaderDate});
            this.mailList.ContextMenuStrip = this.contextMenuMail;
            this.mailList.FullRowSelect = true;
            this.mailList.GridLines = true;
            this.mailList.HideSelection = false;
            this.mailList.Location = new System.Drawing.Point(0, 28);
            this.mailList.MultiSelect = false;
            this.mailList.Name = "mailList";
            this.mailList.Size = new System.Drawing.Size(752, 190);
            this.mailList.SmallImageList = this.imageListMail;
            this.mailList.TabIndex = 1;
            this.mailList.UseCompatibleStateImageBehavior = false;
            this.mailList.View = System.Windows.Forms.View.Details;
            this.mailList.SelectedIndexChanged += new System.EventHandler(this.mailList_SelectedIndexChanged);
            this.mailList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.mailList_MouseDoubleClick);
            // 
            // labelSubject
            // 
            this.labelSubject.AutoSize = true;
            this.labelSubject.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSubject.Location = new System.Drawing.Point(6, 6);
            this.labelSubject.Name = "labelSubject";
            this.labelSubject.Text = "SUBJECT : ";
            // 
            // labelDate
            // 
            this.labelDate.AutoSize = true;
            this.labelDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDate.Location = new System.Drawing.Point(6, 28);
            this.labelDate.Name = "labelDate";
            this.labelDate.Text = "";
            // 
            // labelAttachments
            // 
            this.labelAttachments.AutoSize = true;
            this.labelAttachments.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelAttachments.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
            this.labelAttachments.Location = new System.Drawing.Point(600, 28);
            this.labelAttachments.Name = "labelAttachments";
            this.labelAttachments.Text = "Attachments";
            this.labelAttachments.Visible = false;
            this.labelAttachments.Click += new System.EventHandler(this.labelAttachments_Click);
            // 
            // labelMore
            // 
            this.labelMore.AutoSize = true;
            this.labelMore.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelMore.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
            this.labelMore.Location = new System.Drawing.Point(690, 28);
            this.labelMore.Name = "labelMore";
            this.labelMore.Text = "More...";
            this.labelMore.Click += new System.EventHandler(this.labelMore_Click);
            // 
            // panelTitle
            // 
            this.panelTitle.BackColor = System.Drawing.Color.White;
            this.panelTitle.Controls.Add(this.labelSubject);
            this.panelTitle.Controls.Add(this.labelDate);
            this.panelTitle.Controls.Add(this.labelAttachments);
            this.panelTitle.Controls.Add(this.labelMore);
            this.panelTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTitle.Location = new System.Drawing.Point(0, 0);
            this.panelTitle.Name = "panelTitle";
            this.panelTitle.Size = new System.Drawing.Size(752, 48);
            this.panelTitle.TabIndex = 0;
            // 
            // labelFrom
            // 
            this.labelFrom.AutoSize = true;
            this.labelFrom.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelFrom.Location = new System.Drawing.Point(6, 4);
            this.labelFrom.Name = "labelFrom";
            this.labelFrom.Text = "FROM : ";
            // 
            // labelTo
            // 
            this.labelTo.AutoSize = true;
            this.labelTo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTo.Location = new System.Drawing.Point(6, 24);
            this.labelTo.Name = "labelTo";
            this.labelTo.Text = "TO : ";
            // 
            // panelHeader
            // 
            this.panelHeader.BackColor = System.Drawing.Color.White;
            this.panelHeader.Controls.Add(this.labelFrom);
            this.panelHeader.Controls.Add(this.labelTo);
            this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHeader.Location = new System.Drawing.Point(0, 48);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(752, 46);
            this.panelHeader.TabIndex = 1;
            this.panelHeader.Visible = false;
            // 
            // labelCc
            // 
            this.labelCc.AutoSize = true;
            this.labelCc.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCc.Location = new System.Drawing.Point(6, 4);
            this.labelCc.Name = "labelCc";
            this.labelCc.Text = "Cc : ";
            // 
            // labelBcc
            // 
            this.labelBcc.AutoSize = true;
            this.labelBcc.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBcc.Location = new System.Drawing.Point(6, 24);
            this.labelBcc.Name = "labelBcc";
            this.labelBcc.Text = "Bcc : ";
            // 
            // panelMore
            // 
            this.panelMore.BackColor = System.Drawing.Color.White;
            this.panelMore.Controls.Add(this.labelCc);
            this.panelMore.Controls.Add(this.labelBcc);
            this.panelMore.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelMore.Location = new System.Drawing.Point(0, 94);
            this.panelMore.Name = "panelMore";
            this.panelMore.Size = new System.Drawing.Size(752, 46);
            this.panelMore.TabIndex = 2;
            this.panelMore.Visible = false;
            // 
            // MailViewer
            // 
            this.MailViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MailViewer.Name = "MailViewer";
            this.MailViewer.TabIndex = 0;
            // 
            // tabPageMail
            // 
            this.tabPageMail.BackColor = System.Drawing.Color.White;
            this.tabPageMail.Controls.Add(this.MailViewer);
            this.tabPageMail.Location = new System.Drawing.Point(4, 22);
            this.tabPageMail.Name = "tabPageMail";
            this.tabPageMail.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageMail.Size = new System.Drawing.Size(744, 300);
            this.tabPageMail.Text = "Mail";
            // 
            // labelLocation
            // 
            this.labelLocation.AutoSize = true;
            this.labelLocation.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLocation.Location = new System.Drawing.Point(10, 12);
            this.labelLocation.Name = "labelLocation";
            this.labelLocation.Text = "LOCATION : ";
            // 
            // labelStartDate
            // 
            this.labelStartDate.AutoSize = true;
            this.labelStartDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelStartDate.Location = new System.Drawing.Point(10, 38);
            this.labelStartDate.Name = "labelStartDate";
            this.labelStartDate.Text = "START DATE : ";
            // 
            // labelEndDate
            // 
            this.labelEndDate.AutoSize = true;
            this.labelEndDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelEndDate.Location = new System.Drawing.Point(10, 64);
            this.labelEndDate.Name = "labelEndDate";
            this.labelEndDate.Text = "END DATE : ";
            // 
            // tabPageCalendar
            // 
            this.tabPageCalendar.BackColor = System.Drawing.Color.White;
            this.tabPageCalendar.Controls.Add(this.labelLocation);
            this.tabPageCalendar.Controls.Add(this.labelStartDate);
            this.tabPageCalendar.Controls.Add(this.labelEndDate);
            this.tabPageCalendar.Location = new System.Drawing.Point(4, 22);
            this.tabPageCalendar.Name = "tabPageCalendar";
            this.tabPageCalendar.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageCalendar.Size = new System.Drawing.Size(744, 300);
            this.tabPageCalendar.Text = "Calendar";
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelName.Location = new System.Drawing.Point(10, 8);
            this.labelName.Name = "labelName";
            this.labelName.Text = " NAME : ";
            // 
            // labelPrimaryPhone
            // 
            this.labelPrimaryPhone.AutoSize = true;
            this.labelPrimaryPhone.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPrimaryPhone.Location = new System.Drawing.Point(10, 30);
            this.labelPrimaryPhone.Name = "labelPrimaryPhone";
            this.labelPrimaryPhone.Text = "PRIMARY PHONE : ";
            // 
            // labelMobilePhone
            // 
            this.labelMobilePhone.AutoSize = true;
            this.labelMobilePhone.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMobilePhone.Location = new System.Drawing.Point(10, 52);
            this.labelMobilePhone.Name = "labelMobilePhone";
            this.labelMobilePhone.Text = "MOBILE PHONE : ";
            // 
            // labelHome
            // 
            this.labelHome.AutoSize = true;
            this.labelHome.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHome.Location = new System.Drawing.Point(10, 74);
            this.labelHome.Name = "labelHome";
            this.labelHome.Text = "HOME : ";
            // 
            // labelBusiness
            // 
            this.labelBusiness.AutoSize = true;
            this.labelBusiness.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBusiness.Location = new System.Drawing.Point(10, 96);
            this.labelBusiness.Name = "labelBusiness";
            this.labelBusiness.Text = "BUSINESS : ";
            // 
            // labelHomeAddress
            // 
            this.labelHomeAddress.AutoSize = true;
            this.labelHomeAddress.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHomeAddress.Location = new System.Drawing.Point(10, 118);
            this.labelHomeAddress.Name = "labelHomeAddress";
            this.labelHomeAddress.Text = "HOME ADDRESS : ";
            // 
            // labelBusinessAddress
            // 
            this.labelBusinessAddress.AutoSize = true;
            this.labelBusinessAddress.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBusinessAddress.Location = new System.Drawing.Point(10, 140);
            this.labelBusinessAddress.Name = "labelBusinessAddress";
            this.labelBusinessAddress.Text = "BUSINESS ADDRESS : ";
            // 
            // labelOther
            // 
            this.labelOther.AutoSize = true;
            this.labelOther.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelOther.Location = new System.Drawing.Point(10, 162);
            this.labelOther.Name = "labelOther";
            this.labelOther.Text = "OTHER ADDERSS : ";
            // 
            // labelEmails
            // 
            this.labelEmails.AutoSize = true;
            this.labelEmails.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelEmails.Location = new System.Drawing.Point(10, 184);
            this.labelEmails.Name = "labelEmails";
            this.labelEmails.Text = "E-Mails : ";
            // 
            // EMails
            // 
            this.EMails.BackColor = System.Drawing.Color.White;
            this.EMails.Location = new System.Drawing.Point(420, 8);
            this.EMails.Multiline = true;
            this.EMails.Name = "EMails";
            this.EMails.ReadOnly = true;
            this.EMails.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.EMails.Size = new System.Drawing.Size(310, 120);
            this.EMails.TabIndex = 0;
            // 
            // tabPageContact
            // 
            this.tabPageContact.BackColor = System.Drawing.Color.White;
            this.tabPageContact.Controls.Add(this.labelName);
            this.tabPageContact.Controls.Add(this.labelPrimaryPhone);
            this.tabPageContact.Controls.Add(this.labelMobilePhone);
            this.tabPageContact.Controls.Add(this.labelHome);
            this.tabPageContact.Controls.Add(this.labelBusiness);
            this.tabPageContact.Controls.Add(this.labelHomeAddress);
            this.tabPageContact.Controls.Add(this.labelBusinessAddress);
            this.tabPageContact.Controls.Add(this.labelOther);
            this.tabPageContact.Controls.Add(this.labelEmails);
            this.tabPageContact.Controls.Add(this.EMails);
            this.tabPageContact.Location = new System.Drawing.Point(4, 22);
            this.tabPageContact.Name = "tabPageContact";
            this.tabPageContact.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageContact.Size = new System.Drawing.Size(744, 300);
            this.tabPageContact.Text = "Contact";
            // 
            // labelStart
            // 
            this.labelStart.AutoSize = true;
            this.labelStart.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelStart.Location = new System.Drawing.Point(10, 12);
            this.labelStart.Name = "labelStart";
            this.labelStart.Text = "START : ";
            // 
            // labelStatus
            // 
            this.labelStatus.AutoSize = true;
            this.labelStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelStatus.Location = new System.Drawing.Point(10, 38);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Text = "STATUS : ";
            // 
            // labelDueDate
            // 
            this.labelDueDate.AutoSize = true;
            this.labelDueDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDueDate.Location = new System.Drawing.Point(10, 64);
            this.labelDueDate.Name = "labelDueDate";
            this.labelDueDate.Text = "DUE DATE : ";
            // 
            // labelPriority
            // 
            this.labelPriority.AutoSize = true;
            this.labelPriority.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPriority.Location = new System.Drawing.Point(10, 90);
            this.labelPriority.Name = "labelPriority";
            this.labelPriority.Text = "PRIORITY : ";
            // 
            // labelPercentage
            // 
            this.labelPercentage.AutoSize = true;
            this.labelPercentage.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPercentage.Location = new System.Drawing.Point(10, 116);
            this.labelPercentage.Name = "labelPercentage";
            this.labelPercentage.Text = "PERCENTAGE COMPLETED : ";
            // 
            // tabPageTask
            // 
            this.tabPageTask.BackColor = System.Drawing.Color.White;
            this.tabPageTask.Controls.Add(this.labelStart);
            this.tabPageTask.Controls.Add(this.labelStatus);
            this.tabPageTask.Controls.Add(this.labelDueDate);
            this.tabPageTask.Controls.Add(this.labelPriority);
            this.tabPageTask.Controls.Add(this.labelPercentage);
            this.tabPageTask.Location = new System.Drawing.Point(4, 22);
            this.tabPageTask.Name = "tabPageTask";
            this.tabPageTask.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageTask.Size = new System.Drawing.Size(744, 300);
            this.tabPageTask.Text = "Task";
            // 
            // NotesViewer
            // 
            this.NotesViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.NotesViewer.Name = "NotesViewer";
            this.NotesViewer.TabIndex = 0;
            // 
            // tabPageNote
            // 
            this.tabPageNote.BackColor = System.Drawing.Color.White;
            this.tabPageNote.Controls.Add(this.NotesViewer);
            this.tabPageNote.Location = new System.Drawing.Point(4, 22);
            this.tabPageNote.Name = "tabPageNote";
            this.tabPageNote.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageNote.Size = new System.Drawing.Size(744, 300);
            this.tabPageNote.Text = "Note";
            // 
            // labelEntryType
            // 
            this.labelEntryType.AutoSize = true;
            this.labelEntryType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelEntryType.Location = new System.Drawing.Point(10, 12);
            this.labelEntryType.Name = "labelEntryType";
            this.labelEntryType.Text = "ENTRY TYPE : ";
            // 
            // labelStartJournal
            // 
            this.labelStartJournal.AutoSize = true;
            this.labelStartJournal.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelStartJournal.Location = new System.Drawing.Point(10, 38);
            this.labelStartJournal.Name = "labelStartJournal";
            this.labelStartJournal.Text = "START : ";
            // 
            // labelEndJournal
            // 
            this.labelEndJournal.AutoSize = true;
            this.labelEndJournal.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelEndJournal.Location = new System.Drawing.Point(10, 64);
            this.labelEndJournal.Name = "labelEndJournal";
            this.labelEndJournal.Text = "END : ";
            // 
            // labelDuration
            // 
            this.labelDuration.AutoSize = true;
            this.labelDuration.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDuration.Location = new System.Drawing.Point(10, 90);
            this.labelDuration.Name = "labelDuration";
            this.labelDuration.Text = "DURATION : ";
            // 
            // tabPageJournal
            // 
            this.tabPageJournal.BackColor = System.Drawing.Color.White;
            this.tabPageJournal.Controls.Add(this.labelEntryType);
            this.tabPageJournal.Controls.Add(this.labelStartJournal);
            this.tabPageJournal.Controls.Add(this.labelEndJournal);
            this.tabPageJournal.Controls.Add(this.labelDuration);
            this.tabPageJournal.Location = new System.Drawing.Point(4, 22);
            this.tabPageJournal.Name = "tabPageJournal";
            this.tabPageJournal.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageJournal.Size = new System.Drawing.Size(744, 300);
            this.tabPageJournal.Text = "Journal";
            // 
            // toolStripMenuItemSaveAs
            // 
            this.toolStripMenuItemSaveAs.Image = global::VelleRen.Properties.Resources.Save;
            this.toolStripMenuItemSaveAs.Name = "toolStripMenuItemSaveAs";
            this.toolStripMenuItemSaveAs.Text = "Save As";
            this.toolStripMenuItemSaveAs.Click += new System.EventHandler(this.toolStripMenuItemSaveAs_Click);
            // 
            // contextMenuAttachments
            // 
            this.contextMenuAttachments.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemSaveAs});
            this.contextMenuAttachments.Name = "contextMenuAttachments";
            this.contextMenuAttachments.Size = new System.Drawing.Size(115, 26);
            // 
            // imageListAttachments
            // 
            this.imageListAttachments.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageListAttachments.ImageSize = new System.Drawing.Size(32, 32);
            this.imageListAttachments.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // listViewAttachments
            // 
            this.listViewAttachments.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listViewAttachments.ContextMenuStrip = this.contextMenuAttachments;
            this.listViewAttachments.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewAttachments.LargeImageList = this.imageListAttachments;
            this.listViewAttachments.Name = "listViewAttachments";
            this.listViewAttachments.MultiSelect = false;
            this.listViewAttachments.TabIndex = 0;
            this.listViewAttachments.UseCompatibleStateImageBehavior = false;
            this.listViewAttachments.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewAttachments_MouseDoubleClick);
            // 
            // tabPageAttachments
            // 
            this.tabPageAttachments.BackColor = System.Drawing.Color.White;
            this.tabPageAttachments.Controls.Add(this.listViewAttachments);
            this.tabPageAttachments.Location = new System.Drawing.Point(4, 22);
            this.tabPageAttachments.Name = "tabPageAttachments";
            this.tabPageAttachments.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageAttachments.Size = new System.Drawing.Size(744, 300);
            this.tabPageAttachments.Text = "Attachments";
            // 
            // tabControlNSF
            // 
            this.tabControlNSF.Controls.Add(this.tabPageMail);
            this.tabControlNSF.Controls.Add(this.tabPageCalendar);
            this.tabControlNSF.Controls.Add(this.tabPageContact);
            this.tabControlNSF.Controls.Add(this.tabPageTask);
            this.tabControlNSF.Controls.Add(this.tabPageNote);
            this.tabControlNSF.Controls.Add(this.tabPageJournal);
            this.tabControlNSF.Controls.Add(this.tabPageAttachments);
            this.tabControlNSF.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlNSF.Location = new System.Drawing.Point(0, 140);
            this.tabControlNSF.Name = "tabControlNSF";
            this.tabControlNSF.SelectedIndex = 0;
            this.tabControlNSF.Size = new System.Drawing.Size(752, 326);
            this.tabControlNSF.TabIndex = 3;
            // 
            // splitContainerItems
            // 
            this.splitContainerItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerItems.Location = new System.Drawing.Point(0, 0);
            this.splitContainerItems.Name = "splitContainerItems";
            this.splitContainerItems.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerItems.Panel1
            // 
            this.splitContainerItems.Panel1.BackColor = System.Drawing.Color.White;
            this.splitContainerItems.Panel1.Controls.Add(this.checkBoxSelectAll);
            this.splitContainerItems.Panel1.Controls.Add(this.mailList);
            // 
            // splitContainerItems.Panel2
            // 
            this.splitContainerItems.Panel2.Controls.Add(this.tabControlNSF);
            this.splitContainerItems.Panel2.Controls.Add(this.panelMore);
            this.splitContainerItems.Panel2.Controls.Add(this.panelHeader);
            this.splitContainerItems.Panel2.Controls.Add(this.panelTitle);
            this.splitContainerItems.Size = new System.Drawing.Size(756, 571);
            this.splitContainerItems.SplitterDistance = 220;
            this.splitContainerItems.TabIndex = 0;
            // 
            // splitContainerMain
            // 
            this.splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerMain.Location = new System.Drawing.Point(0, 47);
            this.splitContainerMain.Name = "splitContainerMain";
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.Controls.Add(this.treeViewMail);
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.Controls.Add(this.splitContainerItems);
            this.splitContainerMain.Size = new System.Drawing.Size(1000, 571);
            this.splitContainerMain.SplitterDistance = 240;
            this.splitContainerMain.TabIndex = 2;
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.Title = "Save As";
            // 
            // Dashboard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1000, 640);
            this.Controls.Add(this.linkLabelWebsite);
            this.Controls.Add(this.splitContainerMain);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.toolStripMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(900, 600);
            this.Name = "Dashboard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "NSF to PST Converter";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Dashboard_FormClosing);
            this.Load += new System.EventHandler(this.Dashboard_Load);
            this.Resize += new System.EventHandler(this.Dashboard_Resize);
            this.contextMenuAttachments.ResumeLayout(false);
            this.tabPageAttachments.ResumeLayout(false);
            this.tabPageAttachments.PerformLayout();
            this.tabPageJournal.ResumeLayout(false);
            this.tabPageJournal.PerformLayout();
            this.tabPageNote.ResumeLayout(false);
            this.tabPageNote.PerformLayout();
            this.tabPageTask.ResumeLayout(false);
            this.tabPageTask.PerformLayout();
            this.tabPageContact.ResumeLayout(false);
            this.tabPageContact.PerformLayout();
            this.tabPageCalendar.ResumeLayout(false);
            this.tabPageCalendar.PerformLayout();
            this.tabPageMail.ResumeLayout(false);
            this.tabPageMail.PerformLayout();
            this.tabControlNSF.ResumeLayout(false);
            this.panelMore.ResumeLayout(false);
            this.panelMore.PerformLayout();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            this.panelTitle.ResumeLayout(false);
            this.panelTitle.PerformLayout();
            this.contextMenuMail.ResumeLayout(false);
            this.contextMenuTree.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.splitContainerItems.Panel1.ResumeLayout(false);
            this.splitContainerItems.Panel1.PerformLayout();
            this.splitContainerItems.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerItems)).EndInit();
            this.splitContainerItems.ResumeLayout(false);
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
            this.splitContainerMain.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}

/*
 * Builds a static HTML photo gallery from the .jpg files of one source folder. The Create button
 * fills the shared path fields, CreateFromAndToFolders checks and prepares the folders,
 * CreateAuxFolders makes the output subfolders, and CreateAllFiles walks the images page by page.
 * For each image it writes a thumbnail and a photo through ResizeAnImage, appends a cell to the
 * shared gsbThumbsHTML buffer and writes a per-image page; at the end of each page,
 * CreateIndexPage wraps that buffer into an index file. Settings are read through RegistryWorks on
 * Load, after MyInit has set defaults, and are written back on Closing.
 */
namespace GalleryCreator
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Resources;
	using System.Diagnostics;
	using System.IO;
	using System.Net;
	using System.Text;
	using System.Drawing.Imaging;
	using System.Drawing.Drawing2D;

	public class frmGallery : System.Windows.Forms.Form
	{

		/// <summary>
		/// Output subfolder names under the destination. The strings for thumbs and pages are also
		/// written literally in CreateHTML4aThumb, so renaming either folder needs both places
		/// changed.
		/// </summary>
		public const string gstrThumbsFolder = "thumbs";
		public const string gstrPhotosFolder = "photos";
		public const string gstrOriginalsFolder = "source";
		public const string gstrPagesFolder = "pages";
		/// <summary>
		/// Style for the "pn" class, which only the credit link in each index page's footer uses.
		/// </summary>
		private const string strpnCSS = "<style type=\"text/css\">\r\n a.pn {font: 9px arial, helvetica, sans-serif;}\r\n a.pn:LINK,a.pn:VISITED {text-decoration: none; color: #606060;}\r\n" + " a.pn:HOVER {text-decoration: underline; color: #606060;}\r\n</style>\r\n";
		/// <summary>
		/// Source and destination paths with any trailing separator removed. They are set at the
		/// start of every run and read by all the generating methods, so those methods depend on
		/// cmdGo_Click running first.
		/// </summary>
		private string gstrFrom;
		private string gstrTo;
		private string gstrToBS;
		/// <summary>
		/// Gallery title, taken from the last folder name of the destination; it appears in index
		/// titles and in the breadcrumb on every image page.
		/// </summary>
		private string gstrGalleryName;
		/// <summary>
		/// Thumbnail table rows for the index page being built. CreateAllFiles creates it for each
		/// page, CreateHTML4aThumb fills it, and CreateIndexPage writes it out and sets it back to
		/// null.
		/// </summary>
		private System.Text.StringBuilder gsbThumbsHTML;

		#region Windows.Forms
		private System.Windows.Forms.TextBox txtSourceFolder;
		private System.Windows.Forms.TextBox txtOutputFolder;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button cmdGo;
		private System.Windows.Forms.CheckBox chkOriginals;
		private System.Windows.Forms.FolderBrowserDialog fbd;
		private System.Windows.Forms.Button btnSource;
		private System.Windows.Forms.Button btnDestination;
		private System.Windows.Forms.CheckBox chkHome;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.NumericUpDown spnThumbWidth;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.GroupBox gbThumbs;
		private System.Windows.Forms.NumericUpDown spnThumbHeight;
		private System.Windows.Forms.NumericUpDown spnPhotoWidth;
		private System.Windows.Forms.NumericUpDown spnPhotoHeight;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.GroupBox gbPhotos;
		private System.Windows.Forms.LinkLabel linkLabelDefaults;
		private System.Windows.Forms.LinkLabel linkLabelCSS;
		private System.Windows.Forms.CheckBox chkHtml;
		private System.Windows.Forms.TextBox txtThumbsCSS;
		private System.Windows.Forms.TextBox txtPhotosCSS;
		private System.Windows.Forms.Button btnInfo;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.NumericUpDown spnColumns;
		private System.Windows.Forms.NumericUpDown spnRows;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		#region Constructor, main and dispose
		public frmGallery()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
					components.Dispose();
			}
			base.Dispose(disposing);
		}


		/// <summary>
		/// Windows Forms needs a single-threaded apartment for dialogs such as the
		/// FolderBrowserDialog.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new frmGallery());
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmGallery));
			this.txtSourceFolder = new System.Windows.Forms.TextBox();
			this.txtOutputFolder = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.cmdGo = new System.Windows.Forms.Button();
			this.chkOriginals = new System.Windows.Forms.CheckBox();
			this.fbd = new System.Windows.Forms.FolderBrowserDialog();
			this.btnSource = new System.Windows.Forms.Button();
			this.btnDestination = new System.Windows.Forms.Button();
			this.chkHome = new System.Windows.Forms.CheckBox();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.spnThumbWidth = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.spnThumbHeight = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.gbThumbs = new System.Windows.Forms.GroupBox();
			this.spnColumns = new System.Windows.Forms.NumericUpDown();
			this.label11 = new System.Windows.Forms.Label();
			this.spnRows = new System.Windows.Forms.NumericUpDown();
			this.label10 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.gbPhotos = new System.Windows.Forms.GroupBox();
			this.spnPhotoWidth = new System.Windows.Forms.NumericUpDown();
			this.spnPhotoHeight = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.linkLabelDefaults = new System.Windows.Forms.LinkLabel();
			this.txtThumbsCSS = new System.Windows.Forms.TextBox();
			this.linkLabelCSS = new System.Windows.Forms.LinkLabel();
			this.chkHtml = new System.Windows.Forms.CheckBox();
			this.txtPhotosCSS = new System.Windows.Forms.TextBox();
			this.btnInfo = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.spnThumbWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spnThumbHeight)).BeginInit();
			this.gbThumbs.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spnColumns)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spnRows)).BeginInit();
			this.gbPhotos.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spnPhotoWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spnPhotoHeight)).BeginInit();
			this.SuspendLayout();
			// 
			// txtSourceFolder
			// 
			this.txtSourceFolder.Location = new System.Drawing.Point(8, 24);
			this.txtSourceFolder.Name = "txtSourceFolder";
			this.txtSourceFolder.Size = new System.Drawing.Size(376, 20);
			this.txtSourceFolder.TabIndex = 1;
			this.txtSourceFolder.Text = "";
			// 
			// txtOutputFolder
			// 
			this.txtOutputFolder.Location = new System.Drawing.Point(8, 64);
			this.txtOutputFolder.Name = "txtOutputFolder";
			this.txtOutputFolder.Size = new System.Drawing.Size(376, 20);
			this.txtOutputFolder.TabIndex = 3;
			this.txtOutputFolder.Text = "";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(160, 16);
			this.label1.TabIndex = 2;
			this.label1.Text = "Source folder with *.jpg images";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(202, 16);
			this.label2.TabIndex = 3;
			this.label2.Text = "Destination folder for a new web gallery";
			// 
			// cmdGo
			// 
			this.cmdGo.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmdGo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdGo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.cmdGo.Location = new System.Drawing.Point(280, 184);
			this.cmdGo.Name = "cmdGo";
			this.cmdGo.Size = new System.Drawing.Size(128, 24);
			this.cmdGo.TabIndex = 11;
			this.cmdGo.Text = "&Create web gallery";
			this.cmdGo.Click += new System.EventHandler(this.cmdGo_Click);
			// 
			// chkOriginals
			// 
			this.chkOriginals.Location = new System.Drawing.Point(8, 40);
			this.chkOriginals.Name = "chkOriginals";
			this.chkOriginals.Size = new System.Drawing.Size(176, 32);
			this.chkOriginals.TabIndex = 2;
			this.chkOriginals.Text = "Copy source (original) images and add links to them";
			this.chkOriginals.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// btnSource
			// 
			this.btnSource.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnSource.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnSource.Image = ((System.Drawing.Image)(resources.GetObject("btnSource.Image")));
			this.btnSource.Location = new System.Drawing.Point(384, 24);
			this.btnSource.Name = "btnSource";
			this.btnSource.Size = new System.Drawing.Size(26, 20);
			this.btnSource.TabIndex = 2;
			this.btnSource.Click += new System.EventHandler(this.btnSource_Click);
			// 
			// btnDestination
			// 
			this.btnDestination.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnDestination.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnDestination.Image = ((System.Drawing.Image)(resources.GetObject("btnDestination.Image")));
			this.btnDestination.Location = new System.Drawing.Point(384, 64);
			this.btnDestination.Name = "btnDestination";
			this.btnDestination.Size = new System.Drawing.Size(26, 20);
			this.btnDestination.TabIndex = 4;
			this.btnDestination.Click += new System.EventHandler(this.btnDestination_Click);
			// 
			// chkHome
			// 
			this.chkHome.Location = new System.Drawing.Point(8, 184);
			this.chkHome.Name = "chkHome";
			this.chkHome.Size = new System.Drawing.Size(200, 16);
			this.chkHome.TabIndex = 7;
			this.chkHome.Text = "Add link to home (parent) directory";
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(8, 216);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(400, 12);
			this.progressBar.Step = 1;
			this.progressBar.TabIndex = 9;
			// 
			// spnThumbWidth
			// 
			this.spnThumbWidth.Location = new System.Drawing.Point(56, 14);
			this.spnThumbWidth.Maximum = new System.Decimal(new int[] {
																		  800,
																		  0,
																		  0,
																		  0});
			this.spnThumbWidth.Minimum = new System.Decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  0});
			this.spnThumbWidth.Name = "spnThumbWidth";
			this.spnThumbWidth.Size = new System.Drawing.Size(41, 20);
			this.spnThumbWidth.TabIndex = 0;
			this.spnThumbWidth.Value = new System.Decimal(new int[] {
																		2,
																		0,
																		0,
																		0});
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(8, 16);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(29, 16);
			this.label3.TabIndex = 15;
			this.label3.Text = "Size:";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(99, 16);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(10, 16);
			this.label4.TabIndex = 16;
			this.label4.Text = "x";
			// 
			// spnThumbHeight
			// 
			this.spnThumbHeight.Location = new System.Drawing.Point(111, 14);
			this.spnThumbHeight.Maximum = new System.Decimal(new int[] {
																		   800,
																		   0,
																		   0,
																		   0});
			this.spnThumbHeight.Minimum = new System.Decimal(new int[] {
																		   1,
																		   0,
																		   0,
																		   0});
			this.spnThumbHeight.Name = "spnThumbHeight";
			this.spnThumbHeight.Size = new System.Drawing.Size(43, 20);
			this.spnThumbHeight.TabIndex = 1;
			this.spnThumbHeight.Value = new System.Decimal(new int[] {
																		 2,
																		 0,
																		 0,
																		 0});
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(160, 16);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(33, 16);
			this.label5.TabIndex = 1;
			this.label5.Text = "pixels";
			// 
			// gbThumbs
			// 
			this.gbThumbs.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.spnColumns,
																				   this.label11,
																				   this.spnRows,
																				   this.label10,
																				   this.label12,
																				   this.spnThumbWidth,
																				   this.spnThumbHeight,
																				   this.label5,
																				   this.label3,
																				   this.label4});
			this.gbThumbs.Location = new System.Drawing.Point(8, 96);
			this.gbThumbs.Name = "gbThumbs";
			this.gbThumbs.Size = new System.Drawing.Size(200, 80);
			this.gbThumbs.TabIndex = 5;
			this.gbThumbs.TabStop = false;
			this.gbThumbs.Text = "Thumbnails";
			// 
			// spnColumns
			// 
			this.spnColumns.Location = new System.Drawing.Point(56, 48);
			this.spnColumns.Maximum = new System.Decimal(new int[] {
																	   10,
																	   0,
																	   0,
																	   0});
			this.spnColumns.Minimum = new System.Decimal(new int[] {
																	   1,
																	   0,
																	   0,
																	   0});
			this.spnColumns.Name = "spnColumns";
			this.spnColumns.Size = new System.Drawing.Size(43, 20);
			this.spnColumns.TabIndex = 2;
			this.spnColumns.Value = new System.Decimal(new int[] {
																	 2,
																	 0,
																	 0,
																	 0});
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(8, 50);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(52, 16);
			this.label11.TabIndex = 25;
			this.label11.Text = "Columns:";
			// 
			// spnRows
			// 
			this.spnRows.Location = new System.Drawing.Point(111, 48);
			this.spnRows.Name = "spnRows";
			this.spnRows.Size = new System.Drawing.Size(43, 20);
			this.spnRows.TabIndex = 22;
			this.spnRows.Value = new System.Decimal(new int[] {
																  2,
																  0,
																  0,
																  0});
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(160, 50);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(28, 16);
			this.label10.TabIndex = 21;
			this.label10.Text = "rows";
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(100, 50);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(10, 16);
			this.label12.TabIndex = 24;
			this.label12.Text = "x";
			// 
			// gbPhotos
			// 
			this.gbPhotos.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.spnPhotoWidth,
																				   this.spnPhotoHeight,
																				   this.label6,
																				   this.label7,
																				   this.label8,
																				   this.chkOriginals});
			this.gbPhotos.Location = new System.Drawing.Point(216, 96);
			this.gbPhotos.Name = "gbPhotos";
			this.gbPhotos.Size = new System.Drawing.Size(192, 80);
			this.gbPhotos.TabIndex = 6;
			this.gbPhotos.TabStop = false;
			this.gbPhotos.Text = "Photos";
			// 
			// spnPhotoWidth
			// 
			this.spnPhotoWidth.Location = new System.Drawing.Point(40, 14);
			this.spnPhotoWidth.Maximum = new System.Decimal(new int[] {
																		  2048,
																		  0,
																		  0,
																		  0});
			this.spnPhotoWidth.Minimum = new System.Decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  0});
			this.spnPhotoWidth.Name = "spnPhotoWidth";
			this.spnPhotoWidth.Size = new System.Drawing.Size(41, 20);
			this.spnPhotoWidth.TabIndex = 0;
			this.spnPhotoWidth.Value = new System.Decimal(new int[] {
																		2,
																		0,
																		0,
																		0});
			// 
			// spnPhotoHeight
			// 
			this.spnPhotoHeight.Location = new System.Drawing.Point(96, 14);
			this.spnPhotoHeight.Maximum = new System.Decimal(new int[] {
																		   2048,
																		   0,
																		   0,
																		   0});
			this.spnPhotoHeight.Minimum = new System.Decimal(new int[] {
																		   1,
																		   0,
																		   0,
																		   0});
			this.spnPhotoHeight.Name = "spnPhotoHeight";
			this.spnPhotoHeight.Size = new System.Drawing.Size(43, 20);
			this.spnPhotoHeight.TabIndex = 1;
			this.spnPhotoHeight.Value = new System.Decimal(new int[] {
																		 2,
																		 0,
																		 0,
																		 0});
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(144, 16);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(33, 16);
			this.label6.TabIndex = 1;
			this.label6.Text = "pixels";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(8, 16);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(29, 16);
			this.label7.TabIndex = 15;
			this.label7.Text = "Size:";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(83, 16);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(10, 16);
			this.label8.TabIndex = 16;
			this.label8.Text = "x";
			// 
			// linkLabelDefaults
			// 
			this.linkLabelDefaults.AutoSize = true;
			this.linkLabelDefaults.Location = new System.Drawing.Point(296, 8);
			this.linkLabelDefaults.Name = "linkLabelDefaults";
			this.linkLabelDefaults.Size = new System.Drawing.Size(88, 16);
			this.linkLabelDefaults.TabIndex = 14;
			this.linkLabelDefaults.TabStop = true;
			this.linkLabelDefaults.Text = "Restore &Defaults";
			this.linkLabelDefaults.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelDefaults_LinkClicked);
			// 
			// txtThumbsCSS
			// 
			this.txtThumbsCSS.Location = new System.Drawing.Point(8, 216);
			this.txtThumbsCSS.Multiline = true;
			this.txtThumbsCSS.Name = "txtThumbsCSS";
			this.txtThumbsCSS.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtThumbsCSS.Size = new System.Drawing.Size(192, 80);
			this.txtThumbsCSS.TabIndex = 12;
			this.txtThumbsCSS.Text = "";
			this.txtThumbsCSS.Visible = false;
			// 
			// linkLabelCSS
			// 
			this.linkLabelCSS.AutoSize = true;
			this.linkLabelCSS.Location = new System.Drawing.Point(8, 200);
			this.linkLabelCSS.Name = "linkLabelCSS";
			this.linkLabelCSS.Size = new System.Drawing.Size(50, 16);
			this.linkLabelCSS.TabIndex = 8;
			this.linkLabelCSS.TabStop = true;
			this.linkLabelCSS.Text = "Edit CSS";
			this.linkLabelCSS.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelCSS_LinkClicked);
			// 
			// chkHtml
			// 
			this.chkHtml.Location = new System.Drawing.Point(224, 176);
			this.chkHtml.Name = "chkHtml";
			this.chkHtml.Size = new System.Drawing.Size(56, 32);
			this.chkHtml.TabIndex = 10;
			this.chkHtml.Text = "HTML only";
			this.chkHtml.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// txtPhotosCSS
			// 
			this.txtPhotosCSS.Location = new System.Drawing.Point(216, 216);
			this.txtPhotosCSS.Multiline = true;
			this.txtPhotosCSS.Name = "txtPhotosCSS";
			this.txtPhotosCSS.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtPhotosCSS.Size = new System.Drawing.Size(192, 80);
			this.txtPhotosCSS.TabIndex = 13;
			this.txtPhotosCSS.Text = "";
			this.txtPhotosCSS.Visible = false;
			// 
			// btnInfo
			// 
			this.btnInfo.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnInfo.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnInfo.Image = ((System.Drawing.Image)(resources.GetObject("btnInfo.Image")));
			this.btnInfo.Location = new System.Drawing.Point(384, 0);
			this.btnInfo.Name = "btnInfo";
			this.btnInfo.Size = new System.Drawing.Size(26, 23);
			this.btnInfo.TabIndex = 15;
			this.btnInfo.Click += new System.EventHandler(this.btnInfo_Click);
			// 
			// frmGallery
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(414, 232);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.gbThumbs,
																		  this.txtPhotosCSS,
																		  this.linkLabelCSS,
																		  this.label2,
																		  this.label1,
																		  this.txtOutputFolder,
																		  this.txtSourceFolder,
																		  this.txtThumbsCSS,
																		  this.linkLabelDefaults,
																		  this.gbPhotos,
																		  this.chkHome,
																		  this.btnDestination,
																		  this.btnSource,
																		  this.cmdGo,
																		  this.chkHtml,
																		  this.progressBar,
																		  this.btnInfo});
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "frmGallery";
			this.Text = "Tortevik.NET Web Gallery Creator";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmGallery_Closing);
			this.Load += new System.EventHandler(this.frmGallery_Load);
			((System.ComponentModel.ISupportInitialize)(this.spnThumbWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spnThumbHeight)).EndInit();
			this.gbThumbs.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.spnColumns)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spnRows)).EndInit();
			this.gbPhotos.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.spnPhotoWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spnPhotoHeight)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void cmdGo_Click(object sender, System.EventArgs e)
		{
			// gstrToBS is the destination with one trailing separator. Every output path is built
			// on it.
			gstrFrom = FileWorks.RemoveBS(txtSourceFolder.Text);
			gstrTo = FileWorks.RemoveBS(txtOutputFolder.Text);
			gstrToBS = gstrTo + Path.DirectorySeparatorChar;
			gstrGalleryName = FileWorks.GetLastFolder(gstrTo);
			// The paths must be assigned before this call, because the check reads gstrFrom and
			// gstrTo.
			if (CreateFromAndToFolders())
			{
				// Short-circuit: pages are generated only if every subfolder could be created.
				if ((CreateAuxFolders()) && (CreateAllFiles()))
				{
					if (File.Exists(gstrToBS + "index.htm"))
					{
						// Hands the first index page to Process.Start so the finished gallery
						// opens.
						Process pr = new Process();
						pr.StartInfo.FileName = gstrToBS + "index.htm";
						pr.Start();
					}
					else
						MessageBox.Show("The gallery was not created!", "Error creating a gallery", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				else
				{
					MessageBox.Show("The gallery was not created!", "Error creating a gallery", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				// Resets the bar after success or failure. It is skipped when validation fails,
				// since no step has run then.
				progressBar.Value = 0;
			}
			// Drops the buffer so that a run which stopped part-way leaves nothing behind for the
			// next run.
			gsbThumbsHTML = null;
		}

		/// <summary>
		/// Pages the sorted-by-listing array of images into index pages of rows × columns cells. It
		/// returns false when there are no images or when any page write fails.
		/// </summary>
		private bool CreateAllFiles()
		{
			string[] arrFiles = Directory.GetFiles(gstrFrom, "*.jpg");
			int nCount = arrFiles.Length;
			if (nCount > 0)
			{
				int nColumns = (int)spnColumns.Value;
				int nRows = (int)spnRows.Value;
				// spnRows has no Minimum set, so 0 is allowed and means all images go on one page:
				// 37 images in 4 columns give 37/4+1 = 10 rows, or 40 cells.
				if (nRows == 0)
					nRows = nCount / nColumns + 1;
				int nImagesInAPage = nRows * nColumns;
				// Ceiling division. With 37 images and 4×4 = 16 per page, 37/16 = 2 with remainder
				// 5, so there are 3 pages, and the last holds images 32..36.
				int nPages = nCount / nImagesInAPage;
				if (nCount % nImagesInAPage != 0)
					nPages++;
				progressBar.Maximum = nCount;
				string strFile;
				for (int iPage = 0; iPage < nPages; iPage++)
				{
					gsbThumbsHTML = new StringBuilder();
					// n is the global image index. The loop stops at either the page's end or the
					// last image.
					for (int n = nImagesInAPage * iPage, nMax = n + nImagesInAPage; n < nMax && n < nCount; n++)
					{
						progressBar.PerformStep();
						strFile = arrFiles[n];
						string strFName = Path.GetFileName(strFile);
						bool blnOriginals = chkOriginals.Checked;
						if (!chkHtml.Checked)
						{
							bool blnResized = MakeImagesForAFile(strFile, strFName);
							// The original is copied and linked only when the photo was actually
							// scaled down. When the source already fits, the photo is the
							// original.
							blnOriginals = chkOriginals.Checked && blnResized;
							if (blnOriginals)
								File.Copy(strFile, gstrToBS + gstrOriginalsFolder + Path.DirectorySeparatorChar + strFName, true);
						}
						// The first cell of a page opens a row. After that, a new row starts
						// whenever the global index is a multiple of nColumns, which lines up
						// because the page size is itself a multiple of the column count (with 4
						// columns, page 2 starts at 16).
						if (n == nImagesInAPage * iPage)
							gsbThumbsHTML.Append("<tr>\r\n");
						else if (n % nColumns == 0)
							gsbThumbsHTML.Append("</tr>\r\n<tr>\r\n");
						CreateHTML4aThumb(strFName);
						// Prev and next links run across page boundaries. They are empty only for
						// the first and last image, and CreateImagePage then leaves that link out.
						string FPrev = (n == 0 ? "" : Path.GetFileName(arrFiles[n - 1]));
						string FNext = (n == nCount - 1 ? "" : Path.GetFileName(arrFiles[n + 1]));
						// Stops at the first failed write, so any later images and the current
						// index page are not produced.
						if (!CreateImagePage(strFName, iPage, n, nCount, FPrev, FNext, blnOriginals))
							return false;
					}
					// Closes the page's last row, which may be only partly filled.
					gsbThumbsHTML.Append("</tr>\r\n");
					if (!CreateIndexPage(iPage, nPages))
						return false;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Puts the factory defaults into the controls. Load also relies on these values as
		/// fallbacks for any setting that has not been stored.
		/// </summary>
		private void MyInit()
		{
			txtSourceFolder.Text = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
			txtOutputFolder.Text = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + Path.DirectorySeparatorChar + "My Web Galleries";
			spnThumbWidth.Value = 150;
			spnThumbHeight.Value = 150;
			spnColumns.Value = 4;
			spnRows.Value = 4;
			spnPhotoWidth.Value = 720;
			spnPhotoHeight.Value = 540;
			chkOriginals.Checked = false;
			chkHome.Checked = true;
			txtThumbsCSS.Text = "<style type=\"text/css\">" +
				"\r\nbody,td {\r\n background-color:#eeeeee;\r\n" +
				" font-family: Verdana, Arial, Helvetica, sans-serif;\r\n font-size: x-small;}\r\n" +
				"img {border: none;}\r\n" +
				".galleryName {font-size: 18px; color:#606060;}\r\n" +
				".wordPages {font-size: 10px;}\r\n" +
				".currentPage {\r\n font-weight: bold;\r\n background-color: #FFFFE0;\r\n font-size: 12px;}\r\n" +
				".otherPage {font-size: 12px}\r\n</style>\r\n";
			txtPhotosCSS.Text = "<style type=\"text/css\">\r\nbody,td {\r\n background-color:#eeeeee;\r\n" +
				" font-family: Verdana, Arial, Helvetica, sans-serif;\r\n font-size: x-small;}\r\n" +
				"a.nav {font-size: 11px; font-weight:bold;}\r\n" +
				"img {border: none;}\r\n</style>\r\n";
			chkHtml.Checked = false;
		}

		private void frmGallery_Load(object sender, System.EventArgs e)
		{
			// Appends only the major and minor parts of the product version to the window title.
			Version ver = new Version(Application.ProductVersion);
			Text += string.Format(" v{0}.{1}", ver.Major, ver.Minor);
			// Must run before the reads below, because each GetSetting call falls back to the
			// value the control currently holds.
			MyInit();
			Top = RegistryWorks.GetIntSetting("Top", Top);
			Left = RegistryWorks.GetIntSetting("Left", Left);
			txtSourceFolder.Text = RegistryWorks.GetSetting("SourceFolder", txtSourceFolder.Text);
			txtOutputFolder.Text = RegistryWorks.GetSetting("OutputFolder", txtOutputFolder.Text);
			// A stored number outside a control's Minimum/Maximum makes the NumericUpDown Value
			// setter throw.
			spnThumbWidth.Value = RegistryWorks.GetIntSetting("spnThumbWidth", (int)spnThumbWidth.Value);
			spnThumbHeight.Value = RegistryWorks.GetIntSetting("spnThumbHeight", (int)spnThumbHeight.Value);
			spnColumns.Value = RegistryWorks.GetIntSetting("spnColumns", (int)spnColumns.Value);
			spnRows.Value = RegistryWorks.GetIntSetting("spnRows", (int)spnRows.Value);
			spnPhotoWidth.Value = RegistryWorks.GetIntSetting("spnPhotoWidth", (int)spnPhotoWidth.Value);
			spnPhotoHeight.Value = RegistryWorks.GetIntSetting("spnPhotoHeight", (int)spnPhotoHeight.Value);
			chkOriginals.Checked = RegistryWorks.GetBoolSetting("chkOriginals", chkOriginals.Checked);
			chkHome.Checked = RegistryWorks.GetBoolSetting("chkHome", chkHome.Checked);
			txtThumbsCSS.Text = RegistryWorks.GetSetting("txtThumbsCSS", txtThumbsCSS.Text);
			txtPhotosCSS.Text = RegistryWorks.GetSetting("txtPhotosCSS", txtPhotosCSS.Text);
		}

		private void frmGallery_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Every value is stored as text under the same key that Load reads. chkHtml is not
			// stored, so it always starts unchecked.
			RegistryWorks.SaveSetting("Top", this.Top.ToString());
			RegistryWorks.SaveSetting("Left", this.Left.ToString());
			RegistryWorks.SaveSetting("SourceFolder", txtSourceFolder.Text);
			RegistryWorks.SaveSetting("OutputFolder", txtOutputFolder.Text);
			RegistryWorks.SaveSetting("spnThumbWidth", spnThumbWidth.Value.ToString());
			RegistryWorks.SaveSetting("spnThumbHeight", spnThumbHeight.Value.ToString());
			RegistryWorks.SaveSetting("spnColumns", spnColumns.Value.ToString());
			RegistryWorks.SaveSetting("spnRows", spnRows.Value.ToString());
			RegistryWorks.SaveSetting("spnPhotoWidth", spnPhotoWidth.Value.ToString());
			RegistryWorks.SaveSetting("spnPhotoHeight", spnPhotoHeight.Value.ToString());
			RegistryWorks.SaveSetting("chkOriginals", chkOriginals.Checked.ToString());
			RegistryWorks.SaveSetting("chkHome", chkHome.Checked.ToString());
			RegistryWorks.SaveSetting("txtThumbsCSS", txtThumbsCSS.Text);
			RegistryWorks.SaveSetting("txtPhotosCSS", txtPhotosCSS.Text);
		}

		private void linkLabelDefaults_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			string strMsg = "This will restore the default settings. OK?";
			// Only the controls MyInit sets are reset; the window position stays as it is.
			if (MessageBox.Show(strMsg, "Confirm the restore", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
				MyInit();
		}

		/// <summary>
		/// Checks, in order, that the source exists, that it holds .jpg files and that the
		/// destination exists or can be created. Each failure shows a message, focuses the
		/// offending box and returns false.
		/// </summary>
		public bool CreateFromAndToFolders()
		{
			if (Directory.Exists(gstrFrom))
			{
				string[] arrNames = Directory.GetFiles(gstrFrom, "*.jpg");
				if (arrNames.Length > 0)
				{
					if (Directory.Exists(gstrTo))
					{
						// In HTML-only mode, an existing destination is accepted without the
						// emptiness prompt.
						if (chkHtml.Checked)
							return true;
						if (FileWorks.DirectoryIsEmpty(gstrTo))
							return true;
						string strMessage = "The Destination folder \"" + gstrTo + "\" is not empty. Proceed anyway?";
						return MessageBox.Show(strMessage, "Folder is not empty", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) ==
							DialogResult.OK;
					}
					else
					{
						try
						{
							// Also creates any missing parent folders of the destination.
							Directory.CreateDirectory(gstrTo);
							return true;
						}
						catch
						{
							MessageBox.Show("Cannot create Destination folder \"" + gstrTo + "\"!", "Error creating folder",
								MessageBoxButtons.OK, MessageBoxIcon.Error);
							txtOutputFolder.Focus();
							return false;
						}
					}
				}
				else
				{
					MessageBox.Show("The Source folder \"" + gstrFrom + "\" has no *.jpg images!", "No images found",
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					txtSourceFolder.Focus();
					return false;
				}
			}
			else
			{
				MessageBox.Show("The Source folder \"" + gstrFrom + "\" does not exist!", "Error finding folder",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				txtSourceFolder.Focus();
				return false;
			}
		}

		private bool CreateAuxFolders()
		{
			// CreateDirectory does nothing for folders that already exist, so a repeated run into
			// the same destination succeeds. The source folder is created only when originals are
			// requested.
			try
			{
				Directory.CreateDirectory(gstrToBS + gstrPhotosFolder);
				if (chkOriginals.Checked)
					Directory.CreateDirectory(gstrToBS + gstrOriginalsFolder);
				Directory.CreateDirectory(gstrToBS + gstrThumbsFolder);
				Directory.CreateDirectory(gstrToBS + gstrPagesFolder);
				return true;
			}
			catch
			{
				MessageBox.Show("Unable to create auxilary folders in folder \"" + gstrTo + "\"!", "Error creating folders",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				txtOutputFolder.Focus();
				return false;
			}
		}

		private void btnSource_Click(object sender, System.EventArgs e)
		{
			ChooseFolder(txtSourceFolder);
		}

		private void btnDestination_Click(object sender, System.EventArgs e)
		{
			ChooseFolder(txtOutputFolder);
		}

		/// <summary>
		/// Opens the dialog at the box's current path when that path exists. Cancelling leaves the
		/// text unchanged.
		/// </summary>
		private void ChooseFolder(TextBox txt)
		{
			if (Directory.Exists(txt.Text))
				fbd.SelectedPath = txt.Text;
			if (fbd.ShowDialog() == DialogResult.OK)
				txt.Text = fbd.SelectedPath;
		}

		/// <summary>
		/// Decodes the source once and uses it for both sizes. The result reflects only the photo
		/// resize, which decides whether an original is linked.
		/// </summary>
		private bool MakeImagesForAFile(string strFile, string strFName)
		{
			Image img = Image.FromFile(strFile);
			try
			{
				string strThumbsFile = gstrToBS + gstrThumbsFolder + Path.DirectorySeparatorChar + strFName;
				string strPhotosFile = gstrToBS + gstrPhotosFolder + Path.DirectorySeparatorChar + strFName;

				Size sizeNewT = new Size((int)spnThumbWidth.Value, (int)spnThumbHeight.Value);
				ResizeAnImage(ref img, sizeNewT, strThumbsFile, strFile);

				Size sizeNewP = new Size((int)spnPhotoWidth.Value, (int)spnPhotoHeight.Value);
				return ResizeAnImage(ref img, sizeNewP, strPhotosFile, strFile);
			}
			finally
			{
				// Disposing releases the file handle that Image.FromFile keeps open on the source.
				img.Dispose();
			}
		}

		/// <summary>
		/// Scales the image to fit inside sizeNew while keeping its aspect ratio. It returns false
		/// and copies the file unchanged when the image is already smaller than the box in both
		/// dimensions. For a 640×480 source and a 720×540 box, the copy branch runs; a source of
		/// exactly 720×540 is still redrawn, because the test is strict.
		/// </summary>
		private bool ResizeAnImage(ref Image img, Size sizeNew, string strFile, string strOriginalFile)
		{
			int widthNew, heightNew;
			int widthOld = img.Width;
			int heightOld = img.Height;
			widthNew = sizeNew.Width;
			heightNew = sizeNew.Height;

			if (widthOld < widthNew && heightOld < heightNew)
			{
				File.Copy(strOriginalFile, strFile, true);
				return false;
			}

			// The side that overflows more sets the scale. For 3000×2000 (ratio 1.5) into 720×540
			// (ratio 1.33), width wins: 720/3000 = 0.24 gives 720×480. For 2000×3000, height wins:
			// 540/3000 = 0.18 gives 360×540.
			float fRatioOld = (float)widthOld / heightOld;
			float fRatioNew = (float)widthNew / heightNew;
			float fProp;
			if (fRatioOld > fRatioNew)
			{
				fProp = (float)widthNew / widthOld;
				heightNew = System.Convert.ToInt32(fProp * heightOld);
			}
			else
			{
				fProp = (float)heightNew / heightOld;
				widthNew = System.Convert.ToInt32(fProp * widthOld);
			}

			// No Graphics can be made on an indexed bitmap, which is what a grayscale JPEG loads as.
			Image imgNew = new Bitmap(widthNew, heightNew, (img.PixelFormat & PixelFormat.Indexed) != 0 ? PixelFormat.Format24bppRgb : img.PixelFormat);
			Graphics g = Graphics.FromImage(imgNew);
			g.CompositingQuality = CompositingQuality.HighQuality;
			g.SmoothingMode = SmoothingMode.HighQuality;
			g.InterpolationMode = InterpolationMode.HighQualityBicubic;
			Rectangle rec = new Rectangle(0, 0, widthNew, heightNew);
			// Draws the whole source stretched into the new rectangle. The ratio was already
			// matched above, so nothing is distorted.
			g.DrawImage(img, rec);
			g.Dispose();
			// Always saved as JPEG, whatever the source's pixel format was.
			imgNew.Save(strFile, ImageFormat.Jpeg);
			imgNew.Dispose();
			return true;
		}

		/// <summary>
		/// Links are relative to the gallery root, because index pages are written there and image
		/// pages and thumbnails sit one level below.
		/// </summary>
		private void CreateHTML4aThumb(string strFName)
		{
			string strFileWNE = Path.GetFileNameWithoutExtension(strFName);
			gsbThumbsHTML.Append("<td align='center'>");
			gsbThumbsHTML.Append("<a href='");
			gsbThumbsHTML.Append(WebUtility.HtmlEncode("pages/" + strFileWNE + ".htm"));
			gsbThumbsHTML.Append("'>");
			gsbThumbsHTML.Append("<img src='");
			gsbThumbsHTML.Append(WebUtility.HtmlEncode("thumbs/" + strFName));
			gsbThumbsHTML.Append("'>");
			gsbThumbsHTML.Append("</a>");
			gsbThumbsHTML.Append("<br>");
			gsbThumbsHTML.Append(strFileWNE);
			gsbThumbsHTML.Append("</td>\r\n");
		}

		private bool CreateImagePage(string strFName, int iPage, int intCurrent, int intCount, string strPrevFName, string strNextFName, bool blnOriginals)
		{
			string strFileWNE = Path.GetFileNameWithoutExtension(strFName);
			// A one-based position across the whole gallery; the fifth of 37 images reads "(5 of
			// 37)".
			string strCounter = "(" + (intCurrent + 1).ToString() + " of " + intCount.ToString() + ")";
			StringBuilder sb = new StringBuilder();
			sb.Append("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\">");
			sb.Append("<html>\r\n<head>\r\n<title>" + strFileWNE + " " + strCounter + "</title>\r\n");
			sb.Append(txtPhotosCSS.Text);
			sb.Append("</head>\r\n");
			sb.Append("<body>\r\n<div align='center'>\r\n");
			sb.Append("<table cellpadding=3 cellspacing=0 border=0>\r\n");
			sb.Append("<tr>\r\n<td align=\"left\">");
			if (chkHome.Checked)
				sb.Append("<a href='../../'>home</a> > ");
			sb.Append("<a href='../index.htm'>" + gstrGalleryName + "</a> > <b>" + strFileWNE + "</b> " + strCounter + "</td>\r\n");
			sb.Append("<td align=\"right\">");
			if (strPrevFName.Length > 0)
				sb.Append("<a href='" + WebUtility.HtmlEncode(Path.GetFileNameWithoutExtension(strPrevFName)) + ".htm' class=\"nav\">&lt;&lt;prev</a>&nbsp;&nbsp;");
			// "up" returns to the index page that holds this image's thumbnail, whose name
			// GetIndexFName derives from the page number.
			sb.Append("<a href='../" + GetIndexFName(iPage) + "' class=\"nav\">up^</a>&nbsp;&nbsp;");
			if (strNextFName.Length > 0)
				sb.Append("<a href='" + WebUtility.HtmlEncode(Path.GetFileNameWithoutExtension(strNextFName)) + ".htm' class=\"nav\">next&gt;&gt;</a>");

			sb.Append("</td>\r\n</tr>\r\n");
			sb.Append("<tr>\r\n<td colspan=2 align='center'><img src='../" + gstrPhotosFolder + "/" + WebUtility.HtmlEncode(strFName) + "'></td>\r\n</tr>\r\n");
			if (blnOriginals)
				sb.Append("<tr>\r\n<td colspan=2 align='right'><a href='../" + gstrOriginalsFolder + "/" + WebUtility.HtmlEncode(strFName) + "'>get original image</a></td>\r\n</tr>\r\n");
			sb.Append("</table>\r\n</div>\r\n</body>\r\n</html>");
			// The page is named after the image without its extension, which matches the link
			// CreateHTML4aThumb writes and the prev/next links.
			string strFile = gstrToBS + gstrPagesFolder + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(strFName) + ".htm";
			string strTxt = sb.ToString();
			return FileWorks.CreateFile(strFile, ref strTxt);
		}

		/// <summary>
		/// Wraps the accumulated thumbnail rows into a full page. The header is built in a separate
		/// buffer and inserted at the front, because the cells were appended first. The page is
		/// written to the gallery root, and the result of the write is returned.
		/// </summary>
		private bool CreateIndexPage(int iPage, int intPageCount)
		{
			System.Text.StringBuilder sb = new StringBuilder();
			sb.Append("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\">");
			sb.Append("<html>\r\n<head>\r\n<title>" + gstrGalleryName + "</title>\r\n");
			sb.Append(txtThumbsCSS.Text);
			sb.Append(strpnCSS);
			sb.Append("</head>\r\n");
			sb.Append("<body>\r\n<div align='center'>\r\n");
			sb.Append("<table cellpadding=3 cellspacing=0 border=0>\r\n");
			// Header cells span all columns, so they stay as wide as the thumbnail rows.
			sb.Append("<tr>\r\n<td colspan='" + (int)spnColumns.Value + "'>\r\n");
			if (chkHome.Checked)
				sb.Append("<a href='../'>home</a> > ");
			sb.Append("<b>" + gstrGalleryName + "</b></td>\r\n</tr>\r\n");
			sb.Append("<tr>\r\n<td colspan='" + (int)spnColumns.Value + "'>\r\n");

			sb.Append("<table cellpadding=0 cellspacing=0 border=0 width=\"100%\">\r\n");
			sb.Append("<tr>\r\n");
			sb.Append("<td align=\"left\" class='galleryName'>" + gstrGalleryName + "</td>\r\n");
			sb.Append("<td align=\"right\">\r\n");
			int i;
			// The pager appears only when there is more than one page. The current page is shown
			// as plain highlighted text, and the arrows are left out on the first and last page.
			if (intPageCount > 1)
			{
				sb.Append("<span class=\"wordPages\">Pages:</span>\r\n");
				if (iPage > 0)
					sb.Append(GetPageLink(GetIndexFName(iPage - 1), "&lt;&lt;"));
				for (i = 0; i < intPageCount; i++)
				{
					if (i == iPage)
						sb.Append("<span class=\"currentPage\">" + (i + 1).ToString() + "</span>\r\n");
					else
						sb.Append(GetPageLink(GetIndexFName(i), (i + 1).ToString()));
				}
				if (iPage + 1 < intPageCount)
					sb.Append(GetPageLink(GetIndexFName(iPage + 1), "&gt;&gt;"));
			}
			sb.Append("</td>\r\n");
			sb.Append("</tr>\r\n");
			sb.Append("</table>\r\n");

			sb.Append("</td>\r\n</tr>\r\n");
			gsbThumbsHTML.Insert(0, sb.ToString());
			gsbThumbsHTML.Append("<tr>\r\n<td align=\"right\" colspan='" + (int)spnColumns.Value + "'>\r\n" +
				"<br>\r\n<br>\r\n" +
				"<a class='pn' href='http://tortevik.example/WebGalleryCreator/'>" + "Created by Tortevik.NET Web Gallery Creator" + "</a>\r\n" +
				"</td>\r\n</tr>\r\n");
			gsbThumbsHTML.Append("</table>\r\n</div>\r\n</body>\r\n</html>");
			string strFile = gstrToBS + GetIndexFName(iPage);
			string strTxt = gsbThumbsHTML.ToString();
			bool ret = FileWorks.CreateFile(strFile, ref strTxt);
			// The buffer is cleared so that CreateAllFiles must create a fresh one for the next
			// page.
			gsbThumbsHTML = null;
			return ret;
		}

		private string GetPageLink(string href, string strText)
		{
			return "<a href=\"" + href + "\" class=\"otherPage\">" + strText + "</a>\r\n";
		}

		/// <summary>
		/// Page 0 maps to index.htm and page n to "index" + n, so the second page is index1.htm.
		/// cmdGo_Click checks for index.htm to judge success.
		/// </summary>
		private string GetIndexFName(int iPage)
		{
			if (iPage > 0)
				return "index" + iPage.ToString() + ".htm";
			return "index.htm";
		}

		private void linkLabelCSS_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// The CSS boxes sit where the progress bar is, so showing them grows the form by one
			// box height and moves the bar below them; hiding them reverses both moves.
			int nDiff = txtThumbsCSS.Height;
			bool blnShow = !txtThumbsCSS.Visible;
			if (blnShow)
			{
				Height += nDiff;
				progressBar.Top += nDiff;
				linkLabelCSS.Text = "Edit CSS (Thumbnails/Photos)";
				txtThumbsCSS.Focus();
			}
			else
			{
				Height -= nDiff;
				progressBar.Top -= nDiff;
				linkLabelCSS.Text = "Edit CSS";
			}
			txtThumbsCSS.Visible = blnShow;
			txtPhotosCSS.Visible = blnShow;
		}

		private void btnInfo_Click(object sender, System.EventArgs e)
		{
			// Opens the program's information web page with the system's handler.
			Process pr = new Process();
			pr.StartInfo.FileName = "http://tortevik.example/WebGalleryCreator/";
			pr.Start();
		}
	}
}

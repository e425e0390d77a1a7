using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace OEM_KS98.Views.Settings {
	public partial class SettingsMain : System.Windows.Forms.Form {
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsMain));
            this.grp_box_color_elements = new System.Windows.Forms.GroupBox();
            this.btn_reset_to_default_colors = new System.Windows.Forms.Button();
            this.combo_box_color_area = new System.Windows.Forms.ComboBox();
            this.lbl_design_color_current_name = new System.Windows.Forms.Label();
            this.btn_select_color = new System.Windows.Forms.Button();
            this.btn_design_colors_chosen = new System.Windows.Forms.Button();
            this.combo_box_color_set = new System.Windows.Forms.ComboBox();
            this.grp_box_image_preparation = new System.Windows.Forms.GroupBox();
            this.btn_prepare_transparency = new System.Windows.Forms.Button();
            this.image_preview_logo = new System.Windows.Forms.PictureBox();
            this.grp_box_design_colors = new System.Windows.Forms.GroupBox();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.loadColorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveColorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportColorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.pathlabel1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pathlabel2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pathlabel3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pathlabel4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.communicationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.readColorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.writeColorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.readAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.writeAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.resetDeviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.extrasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.languageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.germanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.englishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.frenchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.licenceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.infoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusLineBackground = new System.Windows.Forms.Panel();
            this.icon4_off = new System.Windows.Forms.PictureBox();
            this.icon3_off = new System.Windows.Forms.PictureBox();
            this.icon2_off = new System.Windows.Forms.PictureBox();
            this.icon1_off = new System.Windows.Forms.PictureBox();
            this.icon4_on = new System.Windows.Forms.PictureBox();
            this.icon3_on = new System.Windows.Forms.PictureBox();
            this.icon2_on = new System.Windows.Forms.PictureBox();
            this.icon1_on = new System.Windows.Forms.PictureBox();
            this.logo = new System.Windows.Forms.PictureBox();
            this.statusLineText = new System.Windows.Forms.Label();
            this.headerLineBackground = new System.Windows.Forms.Panel();
            this.headerLineText = new System.Windows.Forms.Label();
            this.statusLineTextBorderBottom = new System.Windows.Forms.Panel();
            this.mainAreaTextBorderTop = new System.Windows.Forms.Panel();
            this.mainAreaBackground = new System.Windows.Forms.Panel();
            this.value4 = new System.Windows.Forms.Label();
            this.value3 = new System.Windows.Forms.Label();
            this.value2 = new System.Windows.Forms.Label();
            this.value1 = new System.Windows.Forms.Label();
            this.mainAreaText = new System.Windows.Forms.Label();
            this.pictureBoxStartScreen = new System.Windows.Forms.PictureBox();
            this.panelColorMain = new System.Windows.Forms.Panel();
            this.grp_box_file_info = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.button4 = new System.Windows.Forms.Button();
            this.btn_reset_to_default = new System.Windows.Forms.Button();
            this.path_label_logo = new System.Windows.Forms.Label();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btn_select_default = new System.Windows.Forms.Button();
            this.combo_box_icon_state = new System.Windows.Forms.ComboBox();
            this.combo_box_icon = new System.Windows.Forms.ComboBox();
            this.image_preview_icon = new System.Windows.Forms.PictureBox();
            this.mode_control = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.buttonDownloadColors = new System.Windows.Forms.Button();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.buttonDownloadLogo = new System.Windows.Forms.Button();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.buttonDownloadSplash = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.button5 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.path_label_start_screen = new System.Windows.Forms.Label();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.buttonDownloadIcons = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.button6 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.path_label_icon = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.button2 = new System.Windows.Forms.Button();
            this.grp_box_icon_selection = new System.Windows.Forms.GroupBox();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.buttonDownloadVUSER = new System.Windows.Forms.Button();
            this.groupBoxVUSERBackgroundImage = new System.Windows.Forms.GroupBox();
            this.comboBoxVUSERBackgroundImage = new System.Windows.Forms.ComboBox();
            this.buttonVUSERFileManage = new System.Windows.Forms.Button();
            this.groupBoxVUSERPage = new System.Windows.Forms.GroupBox();
            this.comboBoxVUSERPage = new System.Windows.Forms.ComboBox();
            this.buttonVUSERClear = new System.Windows.Forms.Button();
            this.groupBoxVUSERElements = new System.Windows.Forms.GroupBox();
            this.dataGridViewVUSERElements = new System.Windows.Forms.DataGridView();
            this.groupBoxVUSERProperties = new System.Windows.Forms.GroupBox();
            this.radioButtonStateOFF = new System.Windows.Forms.RadioButton();
            this.radioButtonStateON = new System.Windows.Forms.RadioButton();
            this.checkBoxVUSERHideTitelBar = new System.Windows.Forms.CheckBox();
            this.checkBoxVUSERHideStatusBar = new System.Windows.Forms.CheckBox();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.listView1 = new System.Windows.Forms.ListView();
            this.contextMenuStripVUSER = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.VUSERPanel = new System.Windows.Forms.Panel();
            this.VUSERHighLightPanel = new System.Windows.Forms.Panel();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.progressBarReadWrite = new System.Windows.Forms.ProgressBar();
            this.VUSERDefaultPanel = new System.Windows.Forms.Panel();
            this.grp_box_color_elements.SuspendLayout();
            this.grp_box_image_preparation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.image_preview_logo)).BeginInit();
            this.grp_box_design_colors.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.statusLineBackground.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.icon4_off)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.icon3_off)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.icon2_off)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.icon1_off)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.icon4_on)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.icon3_on)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.icon2_on)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.icon1_on)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.logo)).BeginInit();
            this.headerLineBackground.SuspendLayout();
            this.mainAreaBackground.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStartScreen)).BeginInit();
            this.panelColorMain.SuspendLayout();
            this.grp_box_file_info.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.image_preview_icon)).BeginInit();
            this.mode_control.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.grp_box_icon_selection.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.groupBoxVUSERBackgroundImage.SuspendLayout();
            this.groupBoxVUSERPage.SuspendLayout();
            this.groupBoxVUSERElements.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewVUSERElements)).BeginInit();
            this.groupBoxVUSERProperties.SuspendLayout();
            this.VUSERPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // grp_box_color_elements
            // 
            this.grp_box_color_elements.Controls.Add(this.btn_reset_to_default_colors);
            this.grp_box_color_elements.Controls.Add(this.combo_box_color_area);
            this.grp_box_color_elements.Controls.Add(this.lbl_design_color_current_name);
            this.grp_box_color_elements.Controls.Add(this.btn_select_color);
            this.grp_box_color_elements.Controls.Add(this.btn_design_colors_chosen);
            resources.ApplyResources(this.grp_box_color_elements, "grp_box_color_elements");
            this.grp_box_color_elements.Name = "grp_box_color_elements";
            this.grp_box_color_elements.TabStop = false;
            // 
            // btn_reset_to_default_colors
            // 
            this.btn_reset_to_default_colors.BackColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.btn_reset_to_default_colors, "btn_reset_to_default_colors");
            this.btn_reset_to_default_colors.Name = "btn_reset_to_default_colors";
            this.btn_reset_to_default_colors.UseVisualStyleBackColor = false;
            this.btn_reset_to_default_colors.Click += new System.EventHandler(this.btn_reset_to_default_Click);
            // 
            // combo_box_color_area
            // 
            this.combo_box_color_area.BackColor = System.Drawing.Color.Gainsboro;
            this.combo_box_color_area.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo_box_color_area.FormattingEnabled = true;
            this.combo_box_color_area.Items.AddRange(new object[] {
            resources.GetString("combo_box_color_area.Items"),
            resources.GetString("combo_box_color_area.Items1"),
            resources.GetString("combo_box_color_area.Items2"),
            resources.GetString("combo_box_color_area.Items3"),
            resources.GetString("combo_box_color_area.Items4"),
            resources.GetString("combo_box_color_area.Items5"),
            resources.GetString("combo_box_color_area.Items6"),
            resources.GetString("combo_box_color_area.Items7"),
            resources.GetString("combo_box_color_area.Items8"),
            resources.GetString("combo_box_color_area.Items9")});
            resources.ApplyResources(this.combo_box_color_area, "combo_box_color_area");
            this.combo_box_color_area.Name = "combo_box_color_area";
            this.combo_box_color_area.SelectedIndexChanged += new System.EventHandler(this.combo_box_color_area_SelectedIndexChanged);
            // 
            // lbl_design_color_current_name
            // 
            resources.ApplyResources(this.lbl_design_color_current_name, "lbl_design_color_current_name");
            this.lbl_design_color_current_name.Name = "lbl_design_color_current_name";
            // 
            // btn_select_color
            // 
            this.btn_select_color.BackColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.btn_select_color, "btn_select_color");
            this.btn_select_color.Name = "btn_select_color";
            this.btn_select_color.UseVisualStyleBackColor = false;
            this.btn_select_color.Click += new System.EventHandler(this.btn_select_color_Click);
            // 
            // btn_design_colors_chosen
            // 
            this.btn_design_colors_chosen.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btn_design_colors_chosen, "btn_design_colors_chosen");
            this.btn_design_colors_chosen.Name = "btn_design_colors_chosen";
            this.btn_design_colors_chosen.UseVisualStyleBackColor = false;
            // 
            // combo_box_color_set
            // 
            this.combo_box_color_set.BackColor = System.Drawing.Color.Gainsboro;
            this.combo_box_color_set.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo_box_color_set.FormattingEnabled = true;
            this.combo_box_color_set.Items.AddRange(new object[] {
            resources.GetString("combo_box_color_set.Items"),
            resources.GetString("combo_box_color_set.Items1"),
            resources.GetString("combo_box_color_set.Items2"),
            resources.GetString("combo_box_color_set.Items3")});
            resources.ApplyResources(this.combo_box_color_set, "combo_box_color_set");
            this.combo_box_color_set.Name = "combo_box_color_set";
            this.combo_box_color_set.SelectedIndexChanged += new System.EventHandler(this.combo_box_color_set_SelectedIndexChanged);
            // 
            // grp_box_image_preparation
            // 
            this.grp_box_image_preparation.Controls.Add(this.btn_prepare_transparency);
            resources.ApplyResources(this.grp_box_image_preparation, "grp_box_image_preparation");
            this.grp_box_image_preparation.Name = "grp_box_image_preparation";
            this.grp_box_image_preparation.TabStop = false;
            // 
            // btn_prepare_transparency
            // 
            this.btn_prepare_transparency.BackColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.btn_prepare_transparency, "btn_prepare_transparency");
            this.btn_prepare_transparency.Name = "btn_prepare_transparency";
            this.btn_prepare_transparency.UseVisualStyleBackColor = false;
            this.btn_prepare_transparency.Click += new System.EventHandler(this.btn_prepare_transparency_Click);
            // 
            // image_preview_logo
            // 
            this.image_preview_logo.BackgroundImage = global::OEM_KS98.Properties.Resources.BackgroundForTransparentImages;
            this.image_preview_logo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.image_preview_logo.Cursor = System.Windows.Forms.Cursors.Default;
            this.image_preview_logo.Image = global::OEM_KS98.Properties.Resources.DefaultRENNEDORLogoWithTransparency;
            resources.ApplyResources(this.image_preview_logo, "image_preview_logo");
            this.image_preview_logo.Name = "image_preview_logo";
            this.image_preview_logo.TabStop = false;
            // 
            // grp_box_design_colors
            // 
            this.grp_box_design_colors.BackColor = System.Drawing.Color.Transparent;
            this.grp_box_design_colors.Controls.Add(this.combo_box_color_set);
            resources.ApplyResources(this.grp_box_design_colors, "grp_box_design_colors");
            this.grp_box_design_colors.Name = "grp_box_design_colors";
            this.grp_box_design_colors.TabStop = false;
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.Color.LightGray;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.communicationToolStripMenuItem,
            this.extrasToolStripMenuItem,
            this.aboutToolStripMenuItem});
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Name = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.loadAllToolStripMenuItem,
            this.saveAllToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.toolStripSeparator1,
            this.loadColorsToolStripMenuItem,
            this.saveColorsToolStripMenuItem,
            this.exportColorsToolStripMenuItem,
            this.toolStripSeparator4,
            this.pathlabel1ToolStripMenuItem,
            this.pathlabel2ToolStripMenuItem,
            this.pathlabel3ToolStripMenuItem,
            this.pathlabel4ToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            resources.ApplyResources(this.newToolStripMenuItem, "newToolStripMenuItem");
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // loadAllToolStripMenuItem
            // 
            this.loadAllToolStripMenuItem.Name = "loadAllToolStripMenuItem";
            resources.ApplyResources(this.loadAllToolStripMenuItem, "loadAllToolStripMenuItem");
            this.loadAllToolStripMenuItem.Click += new System.EventHandler(this.loadAllToolStripMenuItem_Click);
            // 
            // saveAllToolStripMenuItem
            // 
            this.saveAllToolStripMenuItem.Name = "saveAllToolStripMenuItem";
            resources.ApplyResources(this.saveAllToolStripMenuItem, "saveAllToolStripMenuItem");
            this.saveAllToolStripMenuItem.Click += new System.EventHandler(this.saveAllToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            resources.ApplyResources(this.saveAsToolStripMenuItem, "saveAsToolStripMenuItem");
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // loadColorsToolStripMenuItem
            // 
            this.loadColorsToolStripMenuItem.Name = "loadColorsToolStripMenuItem";
            resources.ApplyResources(this.loadColorsToolStripMenuItem, "loadColorsToolStripMenuItem");
            this.loadColorsToolStripMenuItem.Click += new System.EventHandler(this.loadColorsToolStripMenuItem_Click);
            // 
            // saveColorsToolStripMenuItem
            // 
            this.saveColorsToolStripMenuItem.Name = "saveColorsToolStripMenuItem";
            resources.ApplyResources(this.saveColorsToolStripMenuItem, "saveColorsToolStripMenuItem");
            this.saveColorsToolStripMenuItem.Click += new System.EventHandler(this.saveColorsToolStripMenuItem_Click);
            // 
            // exportColorsToolStripMenuItem
            // 
            this.exportColorsToolStripMenuItem.Name = "exportColorsToolStripMenuItem";
            resources.ApplyResources(this.exportColorsToolStripMenuItem, "exportColorsToolStripMenuItem");
            this.exportColorsToolStripMenuItem.Click += new System.EventHandler(this.exportColorsToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // pathlabel1ToolStripMenuItem
            // 
            this.pathlabel1ToolStripMenuItem.Name = "pathlabel1ToolStripMenuItem";
            resources.ApplyResources(this.pathlabel1ToolStripMenuItem, "pathlabel1ToolStripMenuItem");
            this.pathlabel1ToolStripMenuItem.Click += new System.EventHandler(this.OpenRecentProject);
            // 
            // pathlabel2ToolStripMenuItem
            // 
            this.pathlabel2ToolStripMenuItem.Name = "pathlabel2ToolStripMenuItem";
            resources.ApplyResources(this.pathlabel2ToolStripMenuItem, "pathlabel2ToolStripMenuItem");
            this.pathlabel2ToolStripMenuItem.Click += new System.EventHandler(this.OpenRecentProject);
            // 
            // pathlabel3ToolStripMenuItem
            // 
            this.pathlabel3ToolStripMenuItem.Name = "pathlabel3ToolStripMenuItem";
            resources.ApplyResources(this.pathlabel3ToolStripMenuItem, "pathlabel3ToolStripMenuItem");
            this.pathlabel3ToolStripMenuItem.Click += new System.EventHandler(this.OpenRecentProject);
            // 
            // pathlabel4ToolStripMenuItem
            // 
            this.pathlabel4ToolStripMenuItem.Name = "pathlabel4ToolStripMenuItem";
            resources.ApplyResources(this.pathlabel4ToolStripMenuItem, "pathlabel4ToolStripMenuItem");
            this.pathlabel4ToolStripMenuItem.Click += new System.EventHandler(this.OpenRecentProject);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // communicationToolStripMenuItem
            // 
            this.communicationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.readColorsToolStripMenuItem,
            this.writeColorsToolStripMenuItem,
            this.toolStripSeparator2,
            this.readAllToolStripMenuItem,
            this.writeAllToolStripMenuItem,
            this.toolStripSeparator3,
            this.resetDeviceToolStripMenuItem});
            this.communicationToolStripMenuItem.Name = "communicationToolStripMenuItem";
            resources.ApplyResources(this.communicationToolStripMenuItem, "communicationToolStripMenuItem");
            // 
            // readColorsToolStripMenuItem
            // 
            this.readColorsToolStripMenuItem.Name = "readColorsToolStripMenuItem";
            resources.ApplyResources(this.readColorsToolStripMenuItem, "readColorsToolStripMenuItem");
            this.readColorsToolStripMenuItem.Click += new System.EventHandler(this.readDeviceToolStripMenuItem_Click);
            // 
            // writeColorsToolStripMenuItem
            // 
            this.writeColorsToolStripMenuItem.Name = "writeColorsToolStripMenuItem";
            resources.ApplyResources(this.writeColorsToolStripMenuItem, "writeColorsToolStripMenuItem");
            this.writeColorsToolStripMenuItem.Click += new System.EventHandler(this.writeDeviceToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // readAllToolStripMenuItem
            // 
            this.readAllToolStripMenuItem.Name = "readAllToolStripMenuItem";
            resources.ApplyResources(this.readAllToolStripMenuItem, "readAllToolStripMenuItem");
            this.readAllToolStripMenuItem.Click += new System.EventHandler(this.readAllToolStripMenuItem_Click);
            // 
            // writeAllToolStripMenuItem
            // 
            this.writeAllToolStripMenuItem.Name = "writeAllToolStripMenuItem";
            resources.ApplyResources(this.writeAllToolStripMenuItem, "writeAllToolStripMenuItem");
            this.writeAllToolStripMenuItem.Click += new System.EventHandler(this.writeAllToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // resetDeviceToolStripMenuItem
            // 
            this.resetDeviceToolStripMenuItem.Name = "resetDeviceToolStripMenuItem";
            resources.ApplyResources(this.resetDeviceToolStripMenuItem, "resetDeviceToolStripMenuItem");
            this.resetDeviceToolStripMenuItem.Click += new System.EventHandler(this.resetDeviceToolStripMenuItem_Click);
            // 
            // extrasToolStripMenuItem
            // 
            this.extrasToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.languageToolStripMenuItem});
            this.extrasToolStripMenuItem.Name = "extrasToolStripMenuItem";
            resources.ApplyResources(this.extrasToolStripMenuItem, "extrasToolStripMenuItem");
            // 
            // languageToolStripMenuItem
            // 
            this.languageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.germanToolStripMenuItem,
            this.englishToolStripMenuItem,
            this.frenchToolStripMenuItem});
            this.languageToolStripMenuItem.Name = "languageToolStripMenuItem";
            resources.ApplyResources(this.languageToolStripMenuItem, "languageToolStripMenuItem");
            // 
            // germanToolStripMenuItem
            // 
            this.germanToolStripMenuItem.Name = "germanToolStripMenuItem";
            resources.ApplyResources(this.germanToolStripMenuItem, "germanToolStripMenuItem");
            this.germanToolStripMenuItem.Click += new System.EventHandler(this.germanToolStripMenuItem_Click);
            // 
            // englishToolStripMenuItem
            // 
            this.englishToolStripMenuItem.Name = "englishToolStripMenuItem";
            resources.ApplyResources(this.englishToolStripMenuItem, "englishToolStripMenuItem");
            this.englishToolStripMenuItem.Click += new System.EventHandler(this.englishToolStripMenuItem_Click);
            // 
            // frenchToolStripMenuItem
            // 
            this.frenchToolStripMenuItem.Name = "frenchToolStripMenuItem";
            resources.ApplyResources(this.frenchToolStripMenuItem, "frenchToolStripMenuItem");
            this.frenchToolStripMenuItem.Click += new System.EventHandler(this.frenchToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.licenceToolStripMenuItem,
            this.infoToolStripMenuItem});
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            // 
            // licenceToolStripMenuItem
            // 
            this.licenceToolStripMenuItem.Name = "licenceToolStripMenuItem";
            resources.ApplyResources(this.licenceToolStripMenuItem, "licenceToolStripMenuItem");
            this.licenceToolStripMenuItem.Click += new System.EventHandler(this.licenceToolStripMenuItem_Click);
            // 
            // infoToolStripMenuItem
            // 
            this.infoToolStripMenuItem.Name = "infoToolStripMenuItem";
            resources.ApplyResources(this.infoToolStripMenuItem, "infoToolStripMenuItem");
            this.infoToolStripMenuItem.Click += new System.EventHandler(this.infoToolStripMenuItem_Click);
            // 
            // statusLineBackground
            // 
            this.statusLineBackground.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.statusLineBackground.Controls.Add(this.icon4_off);
            this.statusLineBackground.Controls.Add(this.icon3_off);
            this.statusLineBackground.Controls.Add(this.icon2_off);
            this.statusLineBackground.Controls.Add(this.icon1_off);
            this.statusLineBackground.Controls.Add(this.icon4_on);
            this.statusLineBackground.Controls.Add(this.icon3_on);
            this.statusLineBackground.Controls.Add(this.icon2_on);
            this.statusLineBackground.Controls.Add(this.icon1_on);
            this.statusLineBackground.Controls.Add(this.logo);
            this.statusLineBackground.Controls.Add(this.statusLineText);
            resources.ApplyResources(this.statusLineBackground, "statusLineBackground");
            this.statusLineBackground.Name = "statusLineBackground";
            this.statusLineBackground.Click += new System.EventHandler(this.statusLineBackground_Click);
            // 
            // icon4_off
            // 
            this.icon4_off.BackColor = System.Drawing.Color.Transparent;
            this.icon4_off.Image = global::OEM_KS98.Properties.Resources.IconOff;
            resources.ApplyResources(this.icon4_off, "icon4_off");
            this.icon4_off.Name = "icon4_off";
            this.icon4_off.TabStop = false;
            this.icon4_off.Click += new System.EventHandler(this.icon4_Click);
            // 
            // icon3_off
            // 
            this.icon3_off.BackColor = System.Drawing.Color.Transparent;
            this.icon3_off.Image = global::OEM_KS98.Properties.Resources.IconOff;
            resources.ApplyResources(this.icon3_off, "icon3_off");
            this.icon3_off.Name = "icon3_off";
            this.icon3_off.TabStop = false;
            this.icon3_off.Click += new System.EventHandler(this.icon3_Click);
            // 
            // icon2_off
            // 
            this.icon2_off.BackColor = System.Drawing.Color.Transparent;
            this.icon2_off.Image = global::OEM_KS98.Properties.Resources.IconOff;
            resources.ApplyResources(this.icon2_off, "icon2_off");
            this.icon2_off.Name = "icon2_off";
            this.icon2_off.TabStop = false;
            this.icon2_off.Click += new System.EventHandler(this.icon2_Click);
            // 
            // icon1_off
            // 
            this.icon1_off.BackColor = System.Drawing.Color.Transparent;
            this.icon1_off.Image = global::OEM_KS98.Properties.Resources.IconOff;
            resources.ApplyResources(this.icon1_off, "icon1_off");
            this.icon1_off.Name = "icon1_off";
            this.icon1_off.TabStop = false;
            this.icon1_off.Click += new System.EventHandler(this.icon1_Click);
            // 
            // icon4_on
            // 
            this.icon4_on.BackColor = System.Drawing.Color.Transparent;
            this.icon4_on.Image = global::OEM_KS98.Properties.Resources.LED4On;
            resources.ApplyResources(this.icon4_on, "icon4_on");
            this.icon4_on.Name = "icon4_on";
            this.icon4_on.TabStop = false;
            this.icon4_on.Click += new System.EventHandler(this.icon4_Click);
            // 
            // icon3_on
            // 
            this.icon3_on.BackColor = System.Drawing.Color.Transparent;
            this.icon3_on.Image = global::OEM_KS98.Properties.Resources.LED3On;
            resources.ApplyResources(this.icon3_on, "icon3_on");
            this.icon3_on.Name = "icon3_on";
            this.icon3_on.TabStop = false;
            this.icon3_on.Click += new System.EventHandler(this.icon3_Click);
            // 
            // icon2_on
            // 
            this.icon2_on.BackColor = System.Drawing.Color.Transparent;
            this.icon2_on.Image = global::OEM_KS98.Properties.Resources.LED2On;
            resources.ApplyResources(this.icon2_on, "icon2_on");
            this.icon2_on.Name = "icon2_on";
            this.icon2_on.TabStop = false;
            this.icon2_on.Click += new System.EventHandler(this.icon2_Click);
            // 
            // icon1_on
            // 
            this.icon1_on.BackColor = System.Drawing.Color.Transparent;
            this.icon1_on.Image = global::OEM_KS98.Properties.Resources.LED1On;
            resources.ApplyResources(this.icon1_on, "icon1_on");
            this.icon1_on.Name = "icon1_on";
            this.icon1_on.TabStop = false;
            this.icon1_on.Click += new System.EventHandler(this.icon1_Click);
            // 
            // logo
            // 
            this.logo.BackColor = System.Drawing.Color.Transparent;
            this.logo.Image = global::OEM_KS98.Properties.Resources.DefaultRENNEDORLogoWithTransparency;
            resources.ApplyResources(this.logo, "logo");
            this.logo.Name = "logo";
            this.logo.TabStop = false;
            this.logo.Click += new System.EventHandler(this.logo_Click);
            // 
            // statusLineText
            // 
            resources.ApplyResources(this.statusLineText, "statusLineText");
            this.statusLineText.ForeColor = System.Drawing.Color.Blue;
            this.statusLineText.Name = "statusLineText";
            this.statusLineText.Click += new System.EventHandler(this.statusLineText_Click);
            // 
            // headerLineBackground
            // 
            this.headerLineBackground.BackColor = System.Drawing.Color.Lime;
            this.headerLineBackground.Controls.Add(this.headerLineText);
            resources.ApplyResources(this.headerLineBackground, "headerLineBackground");
            this.headerLineBackground.Name = "headerLineBackground";
            this.headerLineBackground.Click += new System.EventHandler(this.headerLineBackground_Click);
            // 
            // headerLineText
            // 
            resources.ApplyResources(this.headerLineText, "headerLineText");
            this.headerLineText.ForeColor = System.Drawing.Color.Red;
            this.headerLineText.Name = "headerLineText";
            this.headerLineText.Click += new System.EventHandler(this.headerLineText_Click);
            // 
            // statusLineTextBorderBottom
            // 
            this.statusLineTextBorderBottom.BackColor = System.Drawing.Color.Red;
            this.statusLineTextBorderBottom.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.statusLineTextBorderBottom, "statusLineTextBorderBottom");
            this.statusLineTextBorderBottom.Name = "statusLineTextBorderBottom";
            // 
            // mainAreaTextBorderTop
            // 
            this.mainAreaTextBorderTop.BackColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.mainAreaTextBorderTop, "mainAreaTextBorderTop");
            this.mainAreaTextBorderTop.Name = "mainAreaTextBorderTop";
            // 
            // mainAreaBackground
            // 
            this.mainAreaBackground.BackColor = System.Drawing.Color.CornflowerBlue;
            this.mainAreaBackground.Controls.Add(this.value4);
            this.mainAreaBackground.Controls.Add(this.value3);
            this.mainAreaBackground.Controls.Add(this.value2);
            this.mainAreaBackground.Controls.Add(this.value1);
            this.mainAreaBackground.Controls.Add(this.mainAreaText);
            resources.ApplyResources(this.mainAreaBackground, "mainAreaBackground");
            this.mainAreaBackground.ForeColor = System.Drawing.Color.Red;
            this.mainAreaBackground.Name = "mainAreaBackground";
            this.mainAreaBackground.Click += new System.EventHandler(this.mainAreaBackground_Click);
            // 
            // value4
            // 
            resources.ApplyResources(this.value4, "value4");
            this.value4.ForeColor = System.Drawing.Color.DarkGreen;
            this.value4.Name = "value4";
            this.value4.Click += new System.EventHandler(this.value4_Click);
            // 
            // value3
            // 
            resources.ApplyResources(this.value3, "value3");
            this.value3.ForeColor = System.Drawing.Color.Cyan;
            this.value3.Name = "value3";
            this.value3.Click += new System.EventHandler(this.value3_Click);
            // 
            // value2
            // 
            resources.ApplyResources(this.value2, "value2");
            this.value2.ForeColor = System.Drawing.Color.Brown;
            this.value2.Name = "value2";
            this.value2.Click += new System.EventHandler(this.value2_Click);
            // 
            // value1
            // 
            resources.ApplyResources(this.value1, "value1");
            this.value1.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.value1.Name = "value1";
            this.value1.Click += new System.EventHandler(this.value1_Click);
            // 
            // mainAreaText
            // 
            resources.ApplyResources(this.mainAreaText, "mainAreaText");
            this.mainAreaText.ForeColor = System.Drawing.Color.White;
            this.mainAreaText.Name = "mainAreaText";
            this.mainAreaText.Click += new System.EventHandler(this.mainAreaText_Click);
            // 
            // pictureBoxStartScreen
            // 
            this.pictureBoxStartScreen.Image = global::OEM_KS98.Properties.Resources.Rennedor_Logo_320x240;
            resources.ApplyResources(this.pictureBoxStartScreen, "pictureBoxStartScreen");
            this.pictureBoxStartScreen.Name = "pictureBoxStartScreen";
            this.pictureBoxStartScreen.TabStop = false;
            // 
            // panelColorMain
            // 
            this.panelColorMain.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.panelColorMain.Controls.Add(this.mainAreaTextBorderTop);
            this.panelColorMain.Controls.Add(this.statusLineTextBorderBottom);
            this.panelColorMain.Controls.Add(this.statusLineBackground);
            this.panelColorMain.Controls.Add(this.headerLineBackground);
            this.panelColorMain.Controls.Add(this.mainAreaBackground);
            resources.ApplyResources(this.panelColorMain, "panelColorMain");
            this.panelColorMain.Name = "panelColorMain";
            // 
            // grp_box_file_info
            // 
            this.grp_box_file_info.Controls.Add(this.label2);
            this.grp_box_file_info.Controls.Add(this.button4);
            this.grp_box_file_info.Controls.Add(this.image_preview_logo);
            this.grp_box_file_info.Controls.Add(this.btn_reset_to_default);
            this.grp_box_file_info.Controls.Add(this.path_label_logo);
            resources.ApplyResources(this.grp_box_file_info, "grp_box_file_info");
            this.grp_box_file_info.Name = "grp_box_file_info";
            this.grp_box_file_info.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // button4
            // 
            this.button4.BackColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.button4, "button4");
            this.button4.Name = "button4";
            this.button4.UseVisualStyleBackColor = false;
            this.button4.Click += new System.EventHandler(this.loadColorsToolStripMenuItem_Click);
            // 
            // btn_reset_to_default
            // 
            this.btn_reset_to_default.BackColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.btn_reset_to_default, "btn_reset_to_default");
            this.btn_reset_to_default.Name = "btn_reset_to_default";
            this.btn_reset_to_default.UseVisualStyleBackColor = false;
            this.btn_reset_to_default.Click += new System.EventHandler(this.btn_reset_to_default_Click);
            // 
            // path_label_logo
            // 
            resources.ApplyResources(this.path_label_logo, "path_label_logo");
            this.path_label_logo.Name = "path_label_logo";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // btn_select_default
            // 
            this.btn_select_default.BackColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.btn_select_default, "btn_select_default");
            this.btn_select_default.Name = "btn_select_default";
            this.btn_select_default.UseVisualStyleBackColor = false;
            this.btn_select_default.Click += new System.EventHandler(this.btn_select_default_Click);
            // 
            // combo_box_icon_state
            // 
            this.combo_box_icon_state.BackColor = System.Drawing.Color.Gainsboro;
            this.combo_box_icon_state.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo_box_icon_state.FormattingEnabled = true;
            this.combo_box_icon_state.Items.AddRange(new object[] {
            resources.GetString("combo_box_icon_state.Items"),
            resources.GetString("combo_box_icon_state.Items1")});
            resources.ApplyResources(this.combo_box_icon_state, "combo_box_icon_state");
            this.combo_box_icon_state.Name = "combo_box_icon_state";
            this.combo_box_icon_state.SelectedIndexChanged += new System.EventHandler(this.combo_box_icon_state_SelectedIndexChanged);
            // 
            // combo_box_icon
            // 
            this.combo_box_icon.BackColor = System.Drawing.Color.Gainsboro;
            this.combo_box_icon.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo_box_icon.FormattingEnabled = true;
            this.combo_box_icon.Items.AddRange(new object[] {
            resources.GetString("combo_box_icon.Items"),
            resources.GetString("combo_box_icon.Items1"),
            resources.GetString("combo_box_icon.Items2"),
            resources.GetString("combo_box_icon.Items3")});
            resources.ApplyResources(this.combo_box_icon, "combo_box_icon");
            this.combo_box_icon.Name = "combo_box_icon";
            this.combo_box_icon.SelectedIndexChanged += new System.EventHandler(this.combo_box_icon_SelectedIndexChanged);
            // 
            // image_preview_icon
            // 
            this.image_preview_icon.BackgroundImage = global::OEM_KS98.Properties.Resources.BackgroundForTransparentImages;
            this.image_preview_icon.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.image_preview_icon.Image = global::OEM_KS98.Properties.Resources.LED1On;
            resources.ApplyResources(this.image_preview_icon, "image_preview_icon");
            this.image_preview_icon.Name = "image_preview_icon";
            this.image_preview_icon.TabStop = false;
            // 
            // mode_control
            // 
            this.mode_control.Controls.Add(this.tabPage1);
            this.mode_control.Controls.Add(this.tabPage2);
            this.mode_control.Controls.Add(this.tabPage3);
            this.mode_control.Controls.Add(this.tabPage4);
            this.mode_control.Controls.Add(this.tabPage5);
            resources.ApplyResources(this.mode_control, "mode_control");
            this.mode_control.Name = "mode_control";
            this.mode_control.SelectedIndex = 0;
            this.mode_control.SelectedIndexChanged += new System.EventHandler(this.mode_control_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.buttonDownloadColors);
            this.tabPage1.Controls.Add(this.grp_box_design_colors);
            this.tabPage1.Controls.Add(this.grp_box_color_elements);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // buttonDownloadColors
            // 
            resources.ApplyResources(this.buttonDownloadColors, "buttonDownloadColors");
            this.buttonDownloadColors.Name = "buttonDownloadColors";
            this.buttonDownloadColors.UseVisualStyleBackColor = true;
            this.buttonDownloadColors.Click += new System.EventHandler(this.writeDeviceToolStripMenuItem_Click);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.buttonDownloadLogo);
            this.tabPage2.Controls.Add(this.grp_box_image_preparation);
            this.tabPage2.Controls.Add(this.grp_box_file_info);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // buttonDownloadLogo
            // 
            resources.ApplyResources(this.buttonDownloadLogo, "buttonDownloadLogo");
            this.buttonDownloadLogo.Name = "buttonDownloadLogo";
            this.buttonDownloadLogo.UseVisualStyleBackColor = true;
            this.buttonDownloadLogo.Click += new System.EventHandler(this.writeDeviceToolStripMenuItem_Click);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.buttonDownloadSplash);
            this.tabPage3.Controls.Add(this.groupBox1);
            resources.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // buttonDownloadSplash
            // 
            resources.ApplyResources(this.buttonDownloadSplash, "buttonDownloadSplash");
            this.buttonDownloadSplash.Name = "buttonDownloadSplash";
            this.buttonDownloadSplash.UseVisualStyleBackColor = true;
            this.buttonDownloadSplash.Click += new System.EventHandler(this.writeDeviceToolStripMenuItem_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.button5);
            this.groupBox1.Controls.Add(this.button1);
            this.groupBox1.Controls.Add(this.path_label_start_screen);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // button5
            // 
            this.button5.BackColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.button5, "button5");
            this.button5.Name = "button5";
            this.button5.UseVisualStyleBackColor = false;
            this.button5.Click += new System.EventHandler(this.loadColorsToolStripMenuItem_Click);
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(this.btn_reset_to_default_Click);
            // 
            // path_label_start_screen
            // 
            resources.ApplyResources(this.path_label_start_screen, "path_label_start_screen");
            this.path_label_start_screen.Name = "path_label_start_screen";
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.buttonDownloadIcons);
            this.tabPage4.Controls.Add(this.groupBox3);
            this.tabPage4.Controls.Add(this.groupBox2);
            this.tabPage4.Controls.Add(this.grp_box_icon_selection);
            resources.ApplyResources(this.tabPage4, "tabPage4");
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // buttonDownloadIcons
            // 
            resources.ApplyResources(this.buttonDownloadIcons, "buttonDownloadIcons");
            this.buttonDownloadIcons.Name = "buttonDownloadIcons";
            this.buttonDownloadIcons.UseVisualStyleBackColor = true;
            this.buttonDownloadIcons.Click += new System.EventHandler(this.writeDeviceToolStripMenuItem_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.button6);
            this.groupBox3.Controls.Add(this.image_preview_icon);
            this.groupBox3.Controls.Add(this.combo_box_icon);
            this.groupBox3.Controls.Add(this.btn_select_default);
            this.groupBox3.Controls.Add(this.button3);
            this.groupBox3.Controls.Add(this.path_label_icon);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // button6
            // 
            this.button6.BackColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.button6, "button6");
            this.button6.Name = "button6";
            this.button6.UseVisualStyleBackColor = false;
            this.button6.Click += new System.EventHandler(this.loadColorsToolStripMenuItem_Click);
            // 
            // button3
            // 
            this.button3.BackColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.button3, "button3");
            this.button3.Name = "button3";
            this.button3.UseVisualStyleBackColor = false;
            this.button3.Click += new System.EventHandler(this.btn_reset_to_default_Click);
            // 
            // path_label_icon
            // 
            resources.ApplyResources(this.path_label_icon, "path_label_icon");
            this.path_label_icon.Name = "path_label_icon";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.button2);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // button2
            // 
            this.button2.BackColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Click += new System.EventHandler(this.btn_prepare_transparency_Click);
            // 
            // grp_box_icon_selection
            // 
            this.grp_box_icon_selection.Controls.Add(this.combo_box_icon_state);
            resources.ApplyResources(this.grp_box_icon_selection, "grp_box_icon_selection");
            this.grp_box_icon_selection.Name = "grp_box_icon_selection";
            this.grp_box_icon_selection.TabStop = false;
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.buttonDownloadVUSER);
            this.tabPage5.Controls.Add(this.groupBoxVUSERBackgroundImage);
            this.tabPage5.Controls.Add(this.buttonVUSERFileManage);
            this.tabPage5.Controls.Add(this.groupBoxVUSERPage);
            this.tabPage5.Controls.Add(this.buttonVUSERClear);
            this.tabPage5.Controls.Add(this.groupBoxVUSERElements);
            this.tabPage5.Controls.Add(this.groupBoxVUSERProperties);
            resources.ApplyResources(this.tabPage5, "tabPage5");
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // buttonDownloadVUSER
            // 
            resources.ApplyResources(this.buttonDownloadVUSER, "buttonDownloadVUSER");
            this.buttonDownloadVUSER.Name = "buttonDownloadVUSER";
            this.buttonDownloadVUSER.UseVisualStyleBackColor = true;
            this.buttonDownloadVUSER.Click += new System.EventHandler(this.writeDeviceToolStripMenuItem_Click);
            // 
            // groupBoxVUSERBackgroundImage
            // 
            this.groupBoxVUSERBackgroundImage.Controls.Add(this.comboBoxVUSERBackgroundImage);
            resources.ApplyResources(this.groupBoxVUSERBackgroundImage, "groupBoxVUSERBackgroundImage");
            this.groupBoxVUSERBackgroundImage.Name = "groupBoxVUSERBackgroundImage";
            this.groupBoxVUSERBackgroundImage.TabStop = false;
            // 
            // comboBoxVUSERBackgroundImage
            // 
            this.comboBoxVUSERBackgroundImage.BackColor = System.Drawing.Color.Gainsboro;
            this.comboBoxVUSERBackgroundImage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVUSERBackgroundImage.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxVUSERBackgroundImage, "comboBoxVUSERBackgroundImage");
            this.comboBoxVUSERBackgroundImage.Name = "comboBoxVUSERBackgroundImage";
            this.comboBoxVUSERBackgroundImage.SelectedIndexChanged += new System.EventHandler(this.comboBoxVUSERBackgroundImage_SelectedIndexChanged);
            // 
            // buttonVUSERFileManage
            // 
            resources.ApplyResources(this.buttonVUSERFileManage, "buttonVUSERFileManage");
            this.buttonVUSERFileManage.Name = "buttonVUSERFileManage";
            this.buttonVUSERFileManage.UseVisualStyleBackColor = true;
            this.buttonVUSERFileManage.Click += new System.EventHandler(this.buttonVUSERFileManage_Click);
            // 
            // groupBoxVUSERPage
            // 
            this.groupBoxVUSERPage.Controls.Add(this.comboBoxVUSERPage);
            resources.ApplyResources(this.groupBoxVUSERPage, "groupBoxVUSERPage");
            this.groupBoxVUSERPage.Name = "groupBoxVUSERPage";
            this.groupBoxVUSERPage.TabStop = false;
            // 
            // comboBoxVUSERPage
            // 
            this.comboBoxVUSERPage.BackColor = System.Drawing.Color.Gainsboro;
            this.comboBoxVUSERPage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVUSERPage.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxVUSERPage, "comboBoxVUSERPage");
            this.comboBoxVUSERPage.Name = "comboBoxVUSERPage";
            this.comboBoxVUSERPage.SelectedIndexChanged += new System.EventHandler(this.comboBoxVUSERPage_SelectedIndexChanged);
            // 
            // buttonVUSERClear
            // 
            this.buttonVUSERClear.BackColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.buttonVUSERClear, "buttonVUSERClear");
            this.buttonVUSERClear.Name = "buttonVUSERClear";
            this.buttonVUSERClear.UseVisualStyleBackColor = false;
            this.buttonVUSERClear.Click += new System.EventHandler(this.buttonVUSERClear_Click);
            // 
            // groupBoxVUSERElements
            // 
            this.groupBoxVUSERElements.Controls.Add(this.dataGridViewVUSERElements);
            resources.ApplyResources(this.groupBoxVUSERElements, "groupBoxVUSERElements");
            this.groupBoxVUSERElements.Name = "groupBoxVUSERElements";
            this.groupBoxVUSERElements.TabStop = false;
            // 
            // dataGridViewVUSERElements
            // 
            this.dataGridViewVUSERElements.AllowUserToAddRows = false;
            this.dataGridViewVUSERElements.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewVUSERElements.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            resources.ApplyResources(this.dataGridViewVUSERElements, "dataGridViewVUSERElements");
            this.dataGridViewVUSERElements.Name = "dataGridViewVUSERElements";
            this.dataGridViewVUSERElements.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewVUSERElements_CellClick);
            // 
            // groupBoxVUSERProperties
            // 
            this.groupBoxVUSERProperties.Controls.Add(this.radioButtonStateOFF);
            this.groupBoxVUSERProperties.Controls.Add(this.radioButtonStateON);
            this.groupBoxVUSERProperties.Controls.Add(this.checkBoxVUSERHideTitelBar);
            this.groupBoxVUSERProperties.Controls.Add(this.checkBoxVUSERHideStatusBar);
            resources.ApplyResources(this.groupBoxVUSERProperties, "groupBoxVUSERProperties");
            this.groupBoxVUSERProperties.Name = "groupBoxVUSERProperties";
            this.groupBoxVUSERProperties.TabStop = false;
            // 
            // radioButtonStateOFF
            // 
            resources.ApplyResources(this.radioButtonStateOFF, "radioButtonStateOFF");
            this.radioButtonStateOFF.Name = "radioButtonStateOFF";
            this.radioButtonStateOFF.TabStop = true;
            this.radioButtonStateOFF.UseVisualStyleBackColor = true;
            this.radioButtonStateOFF.Click += new System.EventHandler(this.radioButtonStateOFF_Click);
            // 
            // radioButtonStateON
            // 
            resources.ApplyResources(this.radioButtonStateON, "radioButtonStateON");
            this.radioButtonStateON.Name = "radioButtonStateON";
            this.radioButtonStateON.TabStop = true;
            this.radioButtonStateON.UseVisualStyleBackColor = true;
            this.radioButtonStateON.Click += new System.EventHandler(this.radioButtonStateON_Click);
            // 
            // checkBoxVUSERHideTitelBar
            // 
            resources.ApplyResources(this.checkBoxVUSERHideTitelBar, "checkBoxVUSERHideTitelBar");
            this.checkBoxVUSERHideTitelBar.Name = "checkBoxVUSERHideTitelBar";
            this.checkBoxVUSERHideTitelBar.UseVisualStyleBackColor = true;
            this.checkBoxVUSERHideTitelBar.Click += new System.EventHandler(this.checkBoxVUSERPropertiesTitelBar_Click);
            // 
            // checkBoxVUSERHideStatusBar
            // 
            resources.ApplyResources(this.checkBoxVUSERHideStatusBar, "checkBoxVUSERHideStatusBar");
            this.checkBoxVUSERHideStatusBar.Name = "checkBoxVUSERHideStatusBar";
            this.checkBoxVUSERHideStatusBar.UseVisualStyleBackColor = true;
            this.checkBoxVUSERHideStatusBar.Click += new System.EventHandler(this.checkBoxVUSERPropertiesStatusBar_Click);
            // 
            // comboBox1
            // 
            this.comboBox1.FormattingEnabled = true;
            resources.ApplyResources(this.comboBox1, "comboBox1");
            this.comboBox1.Name = "comboBox1";
            // 
            // checkBox1
            // 
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // checkBox2
            // 
            resources.ApplyResources(this.checkBox2, "checkBox2");
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.UseVisualStyleBackColor = true;
            // 
            // listView1
            // 
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.Name = "listView1";
            this.listView1.UseCompatibleStateImageBehavior = false;
            // 
            // contextMenuStripVUSER
            // 
            this.contextMenuStripVUSER.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStripVUSER, "contextMenuStripVUSER");
            // 
            // VUSERPanel
            // 
            this.VUSERPanel.Controls.Add(this.VUSERHighLightPanel);
            resources.ApplyResources(this.VUSERPanel, "VUSERPanel");
            this.VUSERPanel.Name = "VUSERPanel";
            this.VUSERPanel.Click += new System.EventHandler(this.VUSERPanel_Click);
            this.VUSERPanel.MouseLeave += new System.EventHandler(this.panelVUSER_MouseLeave);
            // 
            // VUSERHighLightPanel
            // 
            this.VUSERHighLightPanel.BackColor = System.Drawing.Color.LimeGreen;
            this.VUSERHighLightPanel.ForeColor = System.Drawing.Color.Lime;
            resources.ApplyResources(this.VUSERHighLightPanel, "VUSERHighLightPanel");
            this.VUSERHighLightPanel.Name = "VUSERHighLightPanel";
            // 
            // statusStrip
            // 
            resources.ApplyResources(this.statusStrip, "statusStrip");
            this.statusStrip.Name = "statusStrip";
            // 
            // progressBarReadWrite
            // 
            resources.ApplyResources(this.progressBarReadWrite, "progressBarReadWrite");
            this.progressBarReadWrite.Name = "progressBarReadWrite";
            // 
            // VUSERDefaultPanel
            // 
            resources.ApplyResources(this.VUSERDefaultPanel, "VUSERDefaultPanel");
            this.VUSERDefaultPanel.Name = "VUSERDefaultPanel";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.VUSERDefaultPanel);
            this.Controls.Add(this.progressBarReadWrite);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.VUSERPanel);
            this.Controls.Add(this.mode_control);
            this.Controls.Add(this.pictureBoxStartScreen);
            this.Controls.Add(this.panelColorMain);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "SettingsMain";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SettingsMain_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SettingsMain_KeyDown);
            this.grp_box_color_elements.ResumeLayout(false);
            this.grp_box_color_elements.PerformLayout();
            this.grp_box_image_preparation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.image_preview_logo)).EndInit();
            this.grp_box_design_colors.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusLineBackground.ResumeLayout(false);
            this.statusLineBackground.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.icon4_off)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.icon3_off)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.icon2_off)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.icon1_off)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.icon4_on)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.icon3_on)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.icon2_on)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.icon1_on)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.logo)).EndInit();
            this.headerLineBackground.ResumeLayout(false);
            this.headerLineBackground.PerformLayout();
            this.mainAreaBackground.ResumeLayout(false);
            this.mainAreaBackground.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStartScreen)).EndInit();
            this.panelColorMain.ResumeLayout(false);
            this.grp_box_file_info.ResumeLayout(false);
            this.grp_box_file_info.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.image_preview_icon)).EndInit();
            this.mode_control.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.grp_box_icon_selection.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.groupBoxVUSERBackgroundImage.ResumeLayout(false);
            this.groupBoxVUSERPage.ResumeLayout(false);
            this.groupBoxVUSERElements.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewVUSERElements)).EndInit();
            this.groupBoxVUSERProperties.ResumeLayout(false);
            this.groupBoxVUSERProperties.PerformLayout();
            this.VUSERPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

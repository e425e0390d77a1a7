/*
 * Drives a settings window that edits display colour sets, a logo, a start screen, four on/off
 * icons and VUSER pages, and shows a live preview of the result. Construction runs Init, which
 * resets the selection state, allocates the colour and icon tables and fills their defaults. It
 * then checks the licence, creates the communication and file controllers, and rebuilds every
 * control through RefreshControls. The preview labels and panels read from the colour table
 * through updateAreas, and the VUSER grid is rebuilt from the VUSER pages by UpdateVUSERAreas.
 * Init must finish before any refresh, because the refresh methods index the arrays it allocates.
 */
namespace OEM_KS98.Views.Settings
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.IO;
  using System.Reflection;
  using System.Windows.Forms;
  using Data;
  using Items;
  using OEM_KS98.src.Model.Data;

  public partial class SettingsMain : Form
  {
    #region Design Variables
    private PictureBox pictureBox1;
    private GroupBox grp_box_color_elements;
    private ComboBox combo_box_color_area;
    private ComboBox combo_box_color_set;
    private GroupBox grp_box_design_colors;
    private Label lbl_design_color_current_name;
    private Button btn_design_colors_chosen;
    private MenuStrip menuStrip1;
    private ToolStripMenuItem extrasToolStripMenuItem;
    private ToolStripMenuItem languageToolStripMenuItem;
    private Panel statusLineBackground;
    private Label statusLineText;
    private Panel headerLineBackground;
    private Label headerLineText;
    private Panel mainAreaBackground;
    private Label value4;
    private Label value3;
    private Label value2;
    private Label value1;
    private Label mainAreaText;
    private Panel statusLineTextBorderBottom;
    private Panel mainAreaTextBorderTop;
    private PictureBox logo;
    private PictureBox pictureBoxStartScreen;
    private Panel panelColorMain;
    private ToolStripMenuItem communicationToolStripMenuItem;
    private GroupBox grp_box_file_info;
    private Label path_label_logo;
    private GroupBox grp_box_image_preparation;
    private Button btn_prepare_transparency;
    public ColorDialog colorDialog1;
    private Button btn_select_color;
    private PictureBox icon4_on;
    private PictureBox icon3_on;
    private PictureBox icon2_on;
    private PictureBox icon1_on;
    private ComboBox combo_box_icon;
    private ComboBox combo_box_icon_state;
    private PictureBox icon4_off;
    private PictureBox icon3_off;
    private PictureBox icon2_off;
    private PictureBox icon1_off;
    private ToolStripMenuItem fileToolStripMenuItem;
    private ToolStripMenuItem saveAllToolStripMenuItem;
    private ToolStripMenuItem loadAllToolStripMenuItem;
    private ToolStripMenuItem aboutToolStripMenuItem;
    private ToolStripMenuItem licenceToolStripMenuItem;
    private Button btn_select_default;
    private Button btn_reset_to_default;
    private ToolStripMenuItem readColorsToolStripMenuItem;
    private ToolStripMenuItem writeColorsToolStripMenuItem;
    private ToolStripMenuItem germanToolStripMenuItem;
    private ToolStripMenuItem englishToolStripMenuItem;
    private ToolStripMenuItem saveColorsToolStripMenuItem;
    private ToolStripMenuItem loadColorsToolStripMenuItem;
    private ToolStripMenuItem frenchToolStripMenuItem;
    private PictureBox image_preview_logo;
    private PictureBox image_preview_icon;
    private TabControl mode_control;
    private TabPage tabPage1;
    private TabPage tabPage2;
    private TabPage tabPage3;
    private TabPage tabPage4;
    private GroupBox groupBox1;
    private Button button1;
    private Label path_label_start_screen;
    private GroupBox groupBox2;
    private Button button2;
    private GroupBox groupBox3;
    private Button button3;
    private Label path_label_icon;
    private GroupBox grp_box_icon_selection;
    private ToolStripMenuItem infoToolStripMenuItem;
    private ToolStripMenuItem exitToolStripMenuItem;
    private Button button4;
    private Button button5;
    private Button button6;
    private ToolStripMenuItem exportColorsToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator1;
    private Button btn_reset_to_default_colors;
    private Label label1;
    private Label label2;
    private Label label3;
    private ToolStripSeparator toolStripSeparator2;
    private ToolStripMenuItem resetDeviceToolStripMenuItem;
    private ToolStripMenuItem readAllToolStripMenuItem;
    private ToolStripMenuItem writeAllToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator3;
    private TabPage tabPage5;
    private Button buttonVUSERClear;
    private GroupBox groupBoxVUSERElements;
    private GroupBox groupBoxVUSERProperties;
    private ComboBox comboBox1;
    private CheckBox checkBox1;
    private CheckBox checkBox2;
    private ListView listView1;
    private CheckBox checkBoxVUSERHideTitelBar;
    private CheckBox checkBoxVUSERHideStatusBar;
    private GroupBox groupBoxVUSERPage;
    private ComboBox comboBoxVUSERPage;
    private Button buttonVUSERFileManage;
    private ContextMenuStrip contextMenuStripVUSER;
    private DataGridView dataGridViewVUSERElements;
    private Panel VUSERPanel;
    private GroupBox groupBoxVUSERBackgroundImage;
    private ComboBox comboBoxVUSERBackgroundImage;
    private RadioButton radioButtonStateOFF;
    private RadioButton radioButtonStateON;
    private StatusStrip statusStrip;
    private ProgressBar progressBarReadWrite;
    private Button buttonDownloadLogo;
    private Button buttonDownloadSplash;
    private Button buttonDownloadIcons;
    private Button buttonDownloadVUSER;
    private Button buttonDownloadColors;
    private ToolStripMenuItem newToolStripMenuItem;
    private ToolStripMenuItem saveAsToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator4;
    private ToolStripMenuItem pathlabel1ToolStripMenuItem;
    private ToolStripMenuItem pathlabel2ToolStripMenuItem;
    private ToolStripMenuItem pathlabel3ToolStripMenuItem;
    private ToolStripMenuItem pathlabel4ToolStripMenuItem;
    private Panel VUSERHighLightPanel;
    private Panel VUSERDefaultPanel;

    private IContainer components;
    #endregion

    /// <summary>
    /// Holds the licence code.
    /// Can be used as an identifier for optional functionalities.
    /// </summary>
    private const int licenceCode = 7;

    /// <summary>
    /// Starts in demo mode and is cleared only by InitLicence, when the licence check returns a
    /// value from 0 to 3.
    /// </summary>
    private bool bDemoLicence = true;

    private string CurrentProgressText = string.Empty;

    #region Configuration Variables
    /// <summary>
    /// Mode variable of the settings window.
    /// </summary>
    public const int MODE_COLORS = 0;
    public const int MODE_LOGO = 1;
    public const int MODE_START_SCREEN = 2;
    public const int MODE_ICONS = 3;
    public const int MODE_VUSER = 4;

    /// <summary>
    /// Init resets this to false, so a freshly initialised or reinitialised window starts with no
    /// pending changes.
    /// </summary>
    private bool ConfigurationStateChanged;

    /// <summary>
    /// Init fills this with the directory of the running assembly, converted from its CodeBase URI
    /// to a local file path.
    /// </summary>
    private string executionPath;

    private bool FormShouldBeClosed;
    #endregion

    #region Init Functions
    /// <summary>
    /// The constructor only calls Init. All state setup and control creation happen there,
    /// including the RefreshControls call that builds the controls.
    /// </summary>
    public SettingsMain()
    {
      this.Init();
    }

    /// <summary>
    /// Checks if the licence stated in the settings file is valid.
    /// </summary>
    private void InitLicence()
    {
      string szExpiration;
      string szMessage;
      // The returned functionality level decides the demo flag and which message is shown; the
      // expiration text is appended only for levels 2, 3 and 4.
      int nFunctionality = OEM_KS98.Views.License.GetFunctionality(SettingsMain.licenceCode, out szExpiration, out szMessage);

      // Levels 0 to 3 count as a real licence; 4, negatives and anything higher keep the demo flag
      // set.
      if ((nFunctionality >= 0) && (nFunctionality < 4))
      {
        bDemoLicence = false;
      }
      // Level 0 is the only result that shows no message box. For example, a result of 2 clears
      // the demo flag and still warns with the limited text plus the expiration.
      if (nFunctionality != 0)
      {
        string szCaption = string.Format(Resource1.IDS_LicenceHeader);
        string szText;
        MessageBoxIcon nIcon = MessageBoxIcon.Warning;
        switch (nFunctionality)
        {
          case 1:
            szText = string.Format(Resource1.IDS_LicenceUnlicenced);
            nIcon = MessageBoxIcon.None;
            break;
          case 2:
          case 3:
            szText = string.Format(Resource1.IDS_LicenceLimited) + string.Format(" {0}", szExpiration);
            break;
          case 4:
            szText = string.Format(Resource1.IDS_LicenceExpired) + string.Format(" {0}", szExpiration);
            break;
          // Any level not listed above (negative values or above 4) falls through to the demo text
          // with a warning icon.
          default:
            szText = string.Format(Resource1.IDS_LicenceDemo);
            break;
        }
        MessageBox.Show(szText, szCaption, MessageBoxButtons.OK, nIcon);
      }

    }

    /// <summary>
    /// Initializes the SettingsMain window without reinitializing specific settings.
    /// </summary>
    private void Init()
    {
      this.Init(false);
    }

    /// <summary>
    /// Initializes the SettingsMain window and the corresponding settings.
    /// </summary>
    /// <param name="reinitialize">If reinitialize is true specific settings will be overwritten.</param>
    private void Init(bool reinitialize)
    {
      // The same directory is computed again in InitImagePaths, which builds the resource image
      // paths from it.
      this.executionPath = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
      this.m_tCom = new CCommunication(this);
      // The selection indices all start at 0, and RefreshControls writes them back into the combo
      // boxes after rebuilding the controls.
      this.m_currentSelectedColorSet = 0;
      this.m_currentSelectedColorArea = 0;
      this.m_selectedIcon = 0;
      this.m_selectedIconState = 0;

      this.m_mode = MODE_COLORS;
      // The colour tables are indexed [colour set 0..3, area 0..9], and the icon tables [state,
      // icon 0..3]; the state index comes from casting StateIcon. Each icon cell of m_iconsData
      // holds its own byte array.
      this.m_colors = new Color[4, 10];
      this.m_defaultColors = new Color[4, 10];
      this.m_userChangesColors = new bool[4, 10];
      this.m_iconPaths = new string[2, 4];
      this.m_defaultIconPaths = new string[2, 4];
      this.m_defaultIcons = new Image[2, 4];
      this.m_userChangesIcons = new bool[2, 4];
      this.m_iconsData = new byte[2, 4][];
      // Defaults are written straight after allocation, so m_colors and m_defaultColors never hold
      // empty colours when the controls are refreshed.
      this.setColorsDefault();

      // On reinitialisation the VUSER grid is only scrolled back to its first row. The licence
      // check, the file controller and command-line loading are kept for the first run only, so a
      // reset does not repeat them.
      if (true == reinitialize)
      {
        this.dataGridViewVUSERElements.FirstDisplayedScrollingRowIndex = 0;
      }
      else
      {
        this.InitLicence();
        this.m_FileController = new FileController(this);
        this.m_FileController.Init();
      }
      //Language
      SetProgressBarValue(0f);
      // This is cleared before the language change and control rebuild, which start from defaults,
      // so the window begins in an unchanged state.
      this.ConfigurationStateChanged = false;
      this.ChangeLanguageTo(OEM_KS98.Properties.Settings.Default.SelectedLanguage);
      this.m_logoData = Statics.imageToByteArray(this.logo.Image);

      // InitImagePaths must run before InitLogoData, because LoadLogo reads m_logoPath, which is
      // set there.
      this.InitImagePaths();
      this.InitLogoData();
      this.RefreshControls();
      // Icon data is captured after RefreshControls, so it is taken from the picture boxes of the
      // freshly built controls.
      this.InitIconData();
      this.InitVUSERPage();
      this.RegisterEventHandlers();
      // The command-line project is loaded last, so its contents overwrite the defaults set up
      // above rather than being overwritten by them.
      if (false == reinitialize)
      {
        this.ReadCommandLineArgs();
      }
    }

    private void ReadCommandLineArgs()
    {
      // Element 0 is the program path, so the first user argument is at index 1, and any further
      // arguments are ignored.
      var args = Environment.GetCommandLineArgs();

      if (args.Length > 1)
      {
        var path = args[1];
        // The test looks for ".O98" anywhere in the argument, ignoring case. For example, both
        // "C:\p\a.o98" and "C:\x.O98\a.txt" pass, and the file-existence check below still filters
        // out missing files.
        if (path.IndexOf(".O98", StringComparison.OrdinalIgnoreCase) >= 0)
        {
          if (File.Exists(path))
          {
            m_FileController.SetProjectFilePath(path);
            loadAll(false, true);
          }
        }
      }
    }

    private void InitLogoData()
    {
      this.LoadLogo(m_logoPath);
    }

    private void InitVUSERPage()
    {
      // A new VUSER object replaces any earlier one, so reinitialising drops all page content
      // before the default pages are rebuilt.
      m_VUSER = new Data.VUSER();
      m_VUSER.SetCurrentPage(0);
      this.UpdateVUSERAreas();
      // The preview positions are taken from the default panel: the default position is the panel
      // location itself. The status and title positions keep its X and add the VUSER offsets to
      // its Y.
      m_VUSER.PreviewDefaultShow = new Point(this.VUSERDefaultPanel.Location.X , this.VUSERDefaultPanel.Location.Y);

      var location = this.VUSERDefaultPanel.Location.Y + VUSER.PreviewStatusOffset;
      m_VUSER.PreviewStatusShow = new Point(this.VUSERDefaultPanel.Location.X, location); 

      location = this.VUSERDefaultPanel.Location.Y + VUSER.PreviewTitelOffset;
      m_VUSER.PreviewTitelShow = new Point(this.VUSERDefaultPanel.Location.X, location); 
      this.comboBoxVUSERPage.SelectedIndex = 0;
      this.RefreshVUSER();
    }


    /// <summary>
    /// Ensures every page index below VUSER.PageSize exists, fills each one with default elements,
    /// and lists it in the page combo box. It then rebuilds the element grid columns from scratch;
    /// the method does nothing but refresh when m_VUSER is null.
    /// </summary>
    private void UpdateVUSERAreas()
    {
      if (m_VUSER != null)
      {
        this.comboBoxVUSERPage.Items.Clear();
        for(int template = 0; template < VUSER.PageSize; template++)
        {
          if (!m_VUSER.PageExists(template))
          {
            m_VUSER.AddPage(template);
          }
          //fill default template
          for (int element = 0; element < Page.ImageTableMaxRow; element++)
          {
            // The default element is produced by the current page for each row index and then
            // added to the page being filled, `template`.
            var el = m_VUSER.GetCurrentPage().SetAsDefaultElement(element);
            m_VUSER.AddElementToPage(template, el);
          }
          ComboboxItem item = new ComboboxItem();
          // Page labels are 1-based while values stay 0-based. For example, template 0 is shown as
          // the IDS_PAGE text followed by "1" and carries Value 0.
          item.Text = string.Format("{0} {1}", Resource1.IDS_PAGE, template + 1);
          item.Value = template;
          this.comboBoxVUSERPage.Items.Add(item);
        }

        // Columns and rows are cleared before they are added again, so calling this repeatedly
        // does not stack duplicate columns.
        this.dataGridViewVUSERElements.Columns.Clear();
        this.dataGridViewVUSERElements.Rows.Clear();
        this.comboBoxVUSERPage.SelectedIndex = 0;

        this.dataGridViewVUSERElements.Columns.Add(Element.ColItem, "Item");
        // In Fill mode a FillWeight of 40 makes the item, X and Y columns narrower than the two
        // state columns, which keep the default weight of 100.
        this.dataGridViewVUSERElements.Columns[Element.IndexInternID].FillWeight = 40;
        this.dataGridViewVUSERElements.Columns[Element.IndexInternID].ReadOnly = true;

        this.dataGridViewVUSERElements.Columns.Add(Element.ColStateOff, Resource1.IDS_STATEOFF);
        this.dataGridViewVUSERElements.Columns.Add(Element.ColStateOn, Resource1.IDS_STATEON);

        this.dataGridViewVUSERElements.Columns.Add(Element.ColPosX, "X");
        this.dataGridViewVUSERElements.Columns[Element.IndexPosX].FillWeight = 40;
        this.dataGridViewVUSERElements.Columns.Add(Element.ColPosY, "Y");
        this.dataGridViewVUSERElements.Columns[Element.IndexPosY].FillWeight = 40;
        this.dataGridViewVUSERElements.MultiSelect = false;

        // The radio buttons take the state column names as their Name, so each one carries the
        // same key as its matching column.
        this.radioButtonStateON.Name = Element.ColStateOn;
        this.radioButtonStateOFF.Name = Element.ColStateOff;

        // Sorting is disabled on every column, so the row order stays the element order and does
        // not change when a header is clicked.
        foreach(DataGridViewColumn col in this.dataGridViewVUSERElements.Columns)
        {
          col.SortMode = DataGridViewColumnSortMode.NotSortable;
        }

        this.dataGridViewVUSERElements.RowHeadersVisible = false;
        this.dataGridViewVUSERElements.BackgroundColor = Color.White;
        this.dataGridViewVUSERElements.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        this.dataGridViewVUSERElements.AllowUserToResizeColumns = false;
        this.dataGridViewVUSERElements.AllowUserToResizeRows = false;
        this.dataGridViewVUSERElements.CellValueChanged += new DataGridViewCellEventHandler(this.dataGridViewVUSERElements_ComboboxCellValueChanged);
        this.dataGridViewVUSERElements.CellEnter += new DataGridViewCellEventHandler(this.dataGridViewVUSERElements_CellValueChangedOnEnter);
        this.dataGridViewVUSERElements.CurrentCellDirtyStateChanged += new EventHandler(this.dataGridViewVUSERElements_CurrentCellStateChanged);
      }
      this.RefreshVUSER();
    }

    /// <summary>
    /// Builds the file-name list for the VUSER image choices from the file manager and also empties
    /// the context menu. When at least one file exists, an empty entry is added; no files yields an
    /// empty array.
    /// </summary>
    string[] UpdatePossibleVUSERDropdownImageOptions()
    {
      this.contextMenuStripVUSER.Items.Clear();

      List<string> fileNames = new List<string>();
      foreach(var fileSpecs in m_VUSER.fileManager.GetFiles)
      {
        fileNames.Add(fileSpecs.Value.Name);
      }

      if (fileNames.Count> 0)
      {
        fileNames.Insert(0, string.Empty);
      }

      // Sorting after the insert still leaves the empty entry first, because an empty string sorts
      // before any name. For example, files b.gif and a.gif give "", a.gif, b.gif.
      fileNames.Sort();

      return fileNames.ToArray();
    }

    /// <summary>
    /// Takes each icon picture box's current image as both the serialised data and the default
    /// image. The column index 0..3 follows icon1..icon4. It also records the logo and start-screen
    /// images as defaults.
    /// </summary>
    private void InitIconData()
    {
      this.m_iconsData[(int)StateIcon.STATE_OFF, 0] = Statics.imageToByteArray(this.icon1_off.Image);
      this.m_iconsData[(int)StateIcon.STATE_OFF, 1] = Statics.imageToByteArray(this.icon2_off.Image);
      this.m_iconsData[(int)StateIcon.STATE_OFF, 2] = Statics.imageToByteArray(this.icon3_off.Image);
      this.m_iconsData[(int)StateIcon.STATE_OFF, 3] = Statics.imageToByteArray(this.icon4_off.Image);
      this.m_iconsData[(int)StateIcon.STATE_ON, 0] = Statics.imageToByteArray(this.icon1_on.Image);
      this.m_iconsData[(int)StateIcon.STATE_ON, 1] = Statics.imageToByteArray(this.icon2_on.Image);
      this.m_iconsData[(int)StateIcon.STATE_ON, 2] = Statics.imageToByteArray(this.icon3_on.Image);
      this.m_iconsData[(int)StateIcon.STATE_ON, 3] = Statics.imageToByteArray(this.icon4_on.Image);
      this.m_defaultIcons[(int)StateIcon.STATE_OFF, 0] = this.icon1_off.Image;
      this.m_defaultIcons[(int)StateIcon.STATE_OFF, 1] = this.icon2_off.Image;
      this.m_defaultIcons[(int)StateIcon.STATE_OFF, 2] = this.icon3_off.Image;
      this.m_defaultIcons[(int)StateIcon.STATE_OFF, 3] = this.icon4_off.Image;
      this.m_defaultIcons[(int)StateIcon.STATE_ON, 0] = this.icon1_on.Image;
      this.m_defaultIcons[(int)StateIcon.STATE_ON, 1] = this.icon2_on.Image;
      this.m_defaultIcons[(int)StateIcon.STATE_ON, 2] = this.icon3_on.Image;
      this.m_defaultIcons[(int)StateIcon.STATE_ON, 3] = this.icon4_on.Image;
      this.m_defaultLogo = logo.Image;
      this.m_defaultStartScreen = pictureBoxStartScreen.Image;
    }

    /// <summary>
    /// Restores a single cell from the default table. The set must be 0..3 and the area 0..9,
    /// otherwise the array access throws.
    /// </summary>
    private void setColorsDefault(int colorSet, int colorArea)
    {
      this.m_colors[colorSet, colorArea] = this.m_defaultColors[colorSet, colorArea];
    }

    /// <summary>
    /// Writes each default colour to both tables in one chained assignment. Areas map as
    /// updateAreas uses them: 0 status text and border, 1 status background, 2 header text, 3
    /// header background, 4 main text and border, 5 main background, 6 to 9 values 1 to 4.
    /// </summary>
    private void setColorsDefault()
    {
      this.m_colors[0, 0] = this.m_defaultColors[0, 0] = Statics.COLOR_BLACK;
      this.m_colors[0, 1] = this.m_defaultColors[0, 1] = Statics.COLOR_WHITE;
      this.m_colors[0, 2] = this.m_defaultColors[0, 2] = Statics.COLOR_BLACK;
      this.m_colors[0, 3] = this.m_defaultColors[0, 3] = Statics.COLOR_WHITE;
      this.m_colors[0, 4] = this.m_defaultColors[0, 4] = Statics.COLOR_BLACK;
      this.m_colors[0, 5] = this.m_defaultColors[0, 5] = Statics.COLOR_WHITE;
      this.m_colors[0, 6] = this.m_defaultColors[0, 6] = Statics.COLOR_RED;
      this.m_colors[0, 7] = this.m_defaultColors[0, 7] = Statics.COLOR_DARK_MAGENTA;
      this.m_colors[0, 8] = this.m_defaultColors[0, 8] = Statics.COLOR_DARK_GREEN;
      this.m_colors[0, 9] = this.m_defaultColors[0, 9] = Statics.COLOR_DARK_BLUE;
      
      // Set 1 keeps the status line of set 0 but inverts the header and main area to white text on
      // black.
      this.m_colors[1, 0] = this.m_defaultColors[1, 0] = Statics.COLOR_BLACK;
      this.m_colors[1, 1] = this.m_defaultColors[1, 1] = Statics.COLOR_WHITE;
      this.m_colors[1, 2] = this.m_defaultColors[1, 2] = Statics.COLOR_WHITE;
      this.m_colors[1, 3] = this.m_defaultColors[1, 3] = Statics.COLOR_BLACK;
      this.m_colors[1, 4] = this.m_defaultColors[1, 4] = Statics.COLOR_WHITE;
      this.m_colors[1, 5] = this.m_defaultColors[1, 5] = Statics.COLOR_BLACK;
      this.m_colors[1, 6] = this.m_defaultColors[1, 6] = Statics.COLOR_RED;
      this.m_colors[1, 7] = this.m_defaultColors[1, 7] = Statics.COLOR_DARK_MAGENTA;
      this.m_colors[1, 8] = this.m_defaultColors[1, 8] = Statics.COLOR_DARK_GREEN;
      this.m_colors[1, 9] = this.m_defaultColors[1, 9] = Statics.COLOR_DARK_BLUE;
      
      // Sets 2 and 3 swap in red for some text or backgrounds and use light grey for the first
      // value in place of red.
      this.m_colors[2, 0] = this.m_defaultColors[2, 0] = Statics.COLOR_BLACK;
      this.m_colors[2, 1] = this.m_defaultColors[2, 1] = Statics.COLOR_WHITE;
      this.m_colors[2, 2] = this.m_defaultColors[2, 2] = Statics.COLOR_BLACK;
      this.m_colors[2, 3] = this.m_defaultColors[2, 3] = Statics.COLOR_RED;
      this.m_colors[2, 4] = this.m_defaultColors[2, 4] = Statics.COLOR_BLACK;
      this.m_colors[2, 5] = this.m_defaultColors[2, 5] = Statics.COLOR_RED;
      this.m_colors[2, 6] = this.m_defaultColors[2, 6] = Statics.COLOR_LIGHT_GRAY;
      this.m_colors[2, 7] = this.m_defaultColors[2, 7] = Statics.COLOR_DARK_MAGENTA;
      this.m_colors[2, 8] = this.m_defaultColors[2, 8] = Statics.COLOR_DARK_GREEN;
      this.m_colors[2, 9] = this.m_defaultColors[2, 9] = Statics.COLOR_DARK_BLUE;
      
      this.m_colors[3, 0] = this.m_defaultColors[3, 0] = Statics.COLOR_BLACK;
      this.m_colors[3, 1] = this.m_defaultColors[3, 1] = Statics.COLOR_WHITE;
      this.m_colors[3, 2] = this.m_defaultColors[3, 2] = Statics.COLOR_RED;
      this.m_colors[3, 3] = this.m_defaultColors[3, 3] = Statics.COLOR_BLACK;
      this.m_colors[3, 4] = this.m_defaultColors[3, 4] = Statics.COLOR_RED;
      this.m_colors[3, 5] = this.m_defaultColors[3, 5] = Statics.COLOR_BLACK;
      this.m_colors[3, 6] = this.m_defaultColors[3, 6] = Statics.COLOR_LIGHT_GRAY;
      this.m_colors[3, 7] = this.m_defaultColors[3, 7] = Statics.COLOR_DARK_MAGENTA;
      this.m_colors[3, 8] = this.m_defaultColors[3, 8] = Statics.COLOR_DARK_GREEN;
      this.m_colors[3, 9] = this.m_defaultColors[3, 9] = Statics.COLOR_DARK_BLUE;
    }

    /// <summary>
    /// Sets the default paths of the the images to the specific resource folder.
    /// </summary>
    private void InitImagePaths()
    {
      // All paths are absolute files under a Resources folder beside the executable. Each path is
      // written to the current and the default table at once, so resetting an icon can copy back
      // from m_defaultIconPaths.
      string path = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
      this.m_logoPath = path + @"\Resources\DefaultRENNEDORLogoWithTransparency.gif";
      this.m_startScreenPath = path + @"\Resources\Rennedor_Logo_320x240.jpg";

      // All four off-state icons share one image file, while each on-state icon has its own file.
      this.m_iconPaths[(int)StateIcon.STATE_OFF, 0] = this.m_defaultIconPaths[(int)StateIcon.STATE_OFF, 0] = path + @"\Resources\IconOff.gif";
      this.m_iconPaths[(int)StateIcon.STATE_OFF, 1] = this.m_defaultIconPaths[(int)StateIcon.STATE_OFF, 1] = path + @"\Resources\IconOff.gif";
      this.m_iconPaths[(int)StateIcon.STATE_OFF, 2] = this.m_defaultIconPaths[(int)StateIcon.STATE_OFF, 2] = path + @"\Resources\IconOff.gif";
      this.m_iconPaths[(int)StateIcon.STATE_OFF, 3] = this.m_defaultIconPaths[(int)StateIcon.STATE_OFF, 3] = path + @"\Resources\IconOff.gif";

      this.m_iconPaths[(int)StateIcon.STATE_ON, 0] = this.m_defaultIconPaths[(int)StateIcon.STATE_ON, 0] = path + @"\Resources\LED1On.gif";
      this.m_iconPaths[(int)StateIcon.STATE_ON, 1] = this.m_defaultIconPaths[(int)StateIcon.STATE_ON, 1] = path + @"\Resources\LED2On.gif";
      this.m_iconPaths[(int)StateIcon.STATE_ON, 2] = this.m_defaultIconPaths[(int)StateIcon.STATE_ON, 2] = path + @"\Resources\LED3On.gif";
      this.m_iconPaths[(int)StateIcon.STATE_ON, 3] = this.m_defaultIconPaths[(int)StateIcon.STATE_ON, 3] = path + @"\Resources\LED4On.gif";
    }
    #endregion

    #region GUI Methods
    /// <summary>
    /// Refreshes all the controls of the configuartion window.
    /// </summary>
    public void RefreshControls()
    {
      // Every control is discarded and InitializeComponent builds new ones, so any state held only
      // in a control is lost. That is why the stored selection indices and colours are applied
      // again below.
      this.Controls.Clear();
      // Removing a handler that is not attached does nothing. Removing it before
      // InitializeComponent means that, if InitializeComponent subscribes it again, the form keeps
      // a single subscription instead of one per refresh.
      this.FormClosing -= new FormClosingEventHandler(this.SettingsMain_FormClosing);
      this.InitializeComponent();
      this.changeStatusSaveMenuEntries();
      // The new combo boxes start without a selection, so the stored indices are written back to
      // show the same colour set, area, icon and state as before the rebuild.
      this.combo_box_color_area.SelectedIndex = m_currentSelectedColorArea;
      this.combo_box_color_set.SelectedIndex = m_currentSelectedColorSet;
      this.combo_box_icon_state.SelectedIndex = m_selectedIconState;
      this.combo_box_icon.SelectedIndex = m_selectedIcon;
      this.progressBarReadWrite.Hide();
      this.updateAreas();
      this.UpdateVUSERAreas();
      UpdateRecentPathsMenu();
      this.updateIcons();
      // The colour-name label shows the colour of the selected set and area, which is read from
      // m_colors rather than from a control.
      this.changeColorName(this.m_colors[this.m_currentSelectedColorSet, this.m_currentSelectedColorArea]);
      this.ChangeMode();
    }

    /// <summary>
    /// Updates the areas of the RENNEDOR starting page with the assigned values.
    /// </summary>
    private void updateAreas()
    {
      // Every control reads from the currently selected set, so changing m_currentSelectedColorSet
      // and calling this updates the whole preview. For example, in set 1, area 3 is black, which
      // makes the header background black.
      this.statusLineText.ForeColor = this.m_colors[this.m_currentSelectedColorSet, 0];
      this.statusLineTextBorderBottom.BackColor = this.m_colors[this.m_currentSelectedColorSet, 0];
      this.statusLineBackground.BackColor = this.m_colors[this.m_currentSelectedColorSet, 1];
      this.headerLineText.ForeColor = this.m_colors[this.m_currentSelectedColorSet, 2];
      this.headerLineBackground.BackColor = this.m_colors[this.m_currentSelectedColorSet, 3];
      this.mainAreaText.ForeColor = this.m_colors[this.m_currentSelectedColorSet, 4];
      // Area 0 colours both the status text and its bottom border, and area 4 colours both the
      // main text and its top border, so each text and its border line always share a colour.
      this.mainAreaTextBorderTop.BackColor = this.m_colors[this.m_currentSelectedColorSet, 4];
      this.mainAreaBackground.BackColor = this.m_colors[this.m_currentSelectedColorSet, 5];
      this.value1.ForeColor = this.m_colors[this.m_currentSelectedColorSet, 6];
      this.value2.ForeColor = this.m_colors[this.m_currentSelectedColorSet, 7];
      this.value3.ForeColor = this.m_colors[this.m_currentSelectedColorSet, 8];
      this.value4.ForeColor = this.m_colors[this.m_currentSelectedColorSet, 9];
    }

    #endregion
  }
}

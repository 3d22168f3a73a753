using System;
using System.IO;
using System.Drawing;
using System.Drawing.Text;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using Microsoft.Win32;

namespace BRATEZA.UTIL
{
  /// <summary>
  /// Message box window that replaces the standard .NET MessageBox.
  /// </summary>
  public class CMessageBox : Form
  {

    /*
    This windows instance replaces the .NET MessageBox. It allows the user
    to specify the caption, icon and commands for any buttons. This class will grow the height and width
    of its Window appropriately to accommodate the displayed message.

    This class also allows for alternate resource files to be used to replace the button text. The resource file
    is specified in the registry key:

    HKEY_LOCAL_MACHINE\Software\Ixdalin\VALMEMEX\Setup:MessageBoxResource="mypath/sBRATEZAMessageBoxResource.resx"

    Language specific resources are read from a sub directory of the resource file's directory that is named
    after the current UI culture, such as DE.
    */

    #region member variables

    internal System.Windows.Forms.Button m_oCmdButton1;
    internal System.Windows.Forms.Button m_oCmdButton2;
    internal System.Windows.Forms.Button m_oCmdButton3;
    private System.Windows.Forms.Form m_oOwner;
    private System.Windows.Forms.Label m_oLabel;
    private System.Windows.Forms.PictureBox m_oPictureBox;
    private System.Windows.Forms.GroupBox m_oGroupBox;
    private int m_iMaximumLineWidth = 400;
    private int m_iMinimumLineWidth = 100;
    private System.Windows.Forms.MessageBoxIcon m_oMessageBoxIcon;
    private int m_iMessageBoxIconNumber;
    private System.Windows.Forms.IWin32Window m_oIWin32Window;
    private string m_sCaption;
    private bool m_bDefaultButtonSet;
    private System.Windows.Forms.MessageBoxDefaultButton m_oMessageBoxDefaultButton;
    private bool m_bMessageBoxDefaultOptionsSet;
    private System.Windows.Forms.MessageBoxOptions m_oMessageBoxDefaultOptions;
    private System.Windows.Forms.DialogResult m_oButton1Type;
    private System.Windows.Forms.DialogResult m_oButton2Type;
    private System.Windows.Forms.DialogResult m_oButton3Type;
    /// <summary>
    /// These caches are static and shared by every instance. m_sUIResourcesLoaded holds the
    /// upper-cased name of the culture under which a resource file was loaded.
    /// </summary>
    internal static SortedList m_oResources;
    internal static ResourceManager m_oResourceManager;
    internal static string m_sUIResourcesLoaded;
    private ImageList m_oImageList;
    private System.ComponentModel.IContainer components;
    private bool m_bDoNotReadUISpecific;
    /// <summary>
    /// Values are indexes into m_oImageList. Alias names share an index the same way MessageBoxIcon
    /// aliases share a value.
    /// </summary>
    private enum IconNumbers
    {
      Asterisk = 0,
      Error = 1,
      Exclamation = 2,
      Hand = 1,
      Information = 0,
      Question = 3,
      Stop = 4,
      Warning = 2
    }

    #endregion member variables

    #region Public member variables

    /// <summary>
    /// Used to set the parent form for this messagebox.  This will cause this messagebox instance
    /// to be centered based on the parent form regardless of what method of this class is called.
    /// </summary>
    public static Form OwnerForm;
    #endregion Public member variables

    #region Public properties

    /// <summary>
    /// Used to set the parent iwin32window for this messagebox.  Setting it centers the messagebox on the parent;
    /// setting it to null centers the messagebox on the screen.
    /// </summary>
    public IWin32Window WindowPointer
    {
      get
      {
        return m_oIWin32Window;
      }
      set
      {
        m_oIWin32Window = value;
        
        if (m_oIWin32Window == null)
        {
          this.StartPosition = FormStartPosition.CenterScreen;
        }
        else
        {
          this.StartPosition = FormStartPosition.CenterParent;
        }
      }
    }

    #endregion Public properties


    #region Class Initialization

    /// <summary>
    /// Create an instance of the messagebox
    /// </summary>
    public CMessageBox()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      // Set the member variables to the defaults
      m_oIWin32Window = null;
      m_bDefaultButtonSet = false;
      m_bMessageBoxDefaultOptionsSet = false;
      m_sCaption = "";
      m_oMessageBoxIcon = MessageBoxIcon.Asterisk;
      m_oButton1Type = DialogResult.None;
      m_oButton2Type = DialogResult.None;
      m_oButton3Type = DialogResult.None;
      m_oOwner = null;
      m_bDoNotReadUISpecific = false;

      // Read resource file for languages
      ReadResources();
    }


    /// <summary>
    /// This constructor allows for this form to be put into English only mode which
    /// does not read language specific resources.
    /// </summary>
    /// <param name="bEnglishOnly">true forces this form to be put into English only mode</param>
    public CMessageBox(bool bEnglishOnly)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      // Set the member variables to the defaults
      m_oIWin32Window = null;
      m_bDefaultButtonSet = false;
      m_bMessageBoxDefaultOptionsSet = false;
      m_sCaption = "";
      m_oMessageBoxIcon = MessageBoxIcon.Asterisk;
      m_oButton1Type = DialogResult.None;
      m_oButton2Type = DialogResult.None;
      m_oButton3Type = DialogResult.None;
      m_oOwner = null;
      // English-only mode matters only when ReadResources actually loads. If the shared caches are
      // already filled, a language overlay loaded earlier stays in use, which is why
      // SetToDefaultLanguage clears them before constructing.
      m_bDoNotReadUISpecific = bEnglishOnly;

      // Read resource file for languages
      ReadResources();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }
   
    #endregion Class Initialization

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CMessageBox));
      this.m_oCmdButton1 = new System.Windows.Forms.Button();
      this.m_oCmdButton2 = new System.Windows.Forms.Button();
      this.m_oCmdButton3 = new System.Windows.Forms.Button();
      this.m_oLabel = new System.Windows.Forms.Label();
      this.m_oPictureBox = new System.Windows.Forms.PictureBox();
      this.m_oGroupBox = new System.Windows.Forms.GroupBox();
      this.m_oImageList = new System.Windows.Forms.ImageList(this.components);
      this.m_oGroupBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_oCmdButton1
      // 
      this.m_oCmdButton1.AccessibleDescription = resources.GetString("m_oCmdButton1.AccessibleDescription");
      this.m_oCmdButton1.AccessibleName = resources.GetString("m_oCmdButton1.AccessibleName");
      this.m_oCmdButton1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_oCmdButton1.Anchor")));
      this.m_oCmdButton1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_oCmdButton1.BackgroundImage")));
      this.m_oCmdButton1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_oCmdButton1.Dock")));
      this.m_oCmdButton1.Enabled = ((bool)(resources.GetObject("m_oCmdButton1.Enabled")));
      this.m_oCmdButton1.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_oCmdButton1.FlatStyle")));
      this.m_oCmdButton1.Font = ((System.Drawing.Font)(resources.GetObject("m_oCmdButton1.Font")));
      this.m_oCmdButton1.Image = ((System.Drawing.Image)(resources.GetObject("m_oCmdButton1.Image")));
      this.m_oCmdButton1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_oCmdButton1.ImageAlign")));
      this.m_oCmdButton1.ImageIndex = ((int)(resources.GetObject("m_oCmdButton1.ImageIndex")));
      this.m_oCmdButton1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_oCmdButton1.ImeMode")));
      this.m_oCmdButton1.Location = ((System.Drawing.Point)(resources.GetObject("m_oCmdButton1.Location")));
      this.m_oCmdButton1.Name = "m_oCmdButton1";
      this.m_oCmdButton1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_oCmdButton1.RightToLeft")));
      this.m_oCmdButton1.Size = ((System.Drawing.Size)(resources.GetObject("m_oCmdButton1.Size")));
      this.m_oCmdButton1.TabIndex = ((int)(resources.GetObject("m_oCmdButton1.TabIndex")));
      this.m_oCmdButton1.Text = resources.GetString("m_oCmdButton1.Text");
      this.m_oCmdButton1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_oCmdButton1.TextAlign")));
      this.m_oCmdButton1.Visible = ((bool)(resources.GetObject("m_oCmdButton1.Visible")));
      // 
      // m_oCmdButton2
      // 
      this.m_oCmdButton2.AccessibleDescription = resources.GetString("m_oCmdButton2.AccessibleDescription");
      this.m_oCmdButton2.AccessibleName = resources.GetString("m_oCmdButton2.AccessibleName");
      this.m_oCmdButton2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_oCmdButton2.Anchor")));
      this.m_oCmdButton2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_oCmdButton2.BackgroundImage")));
      this.m_oCmdButton2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_oCmdButton2.Dock")));
      this.m_oCmdButton2.Enabled = ((bool)(resources.GetObject("m_oCmdButton2.Enabled")));
      this.m_oCmdButton2.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_oCmdButton2.FlatStyle")));
      this.m_oCmdButton2.Font = ((System.Drawing.Font)(resources.GetObject("m_oCmdButton2.Font")));
      this.m_oCmdButton2.Image = ((System.Drawing.Image)(resources.GetObject("m_oCmdButton2.Image")));
      this.m_oCmdButton2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_oCmdButton2.ImageAlign")));
      this.m_oCmdButton2.ImageIndex = ((int)(resources.GetObject("m_oCmdButton2.ImageIndex")));
      this.m_oCmdButton2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_oCmdButton2.ImeMode")));
      this.m_oCmdButton2.Location = ((System.Drawing.Point)(resources.GetObject("m_oCmdButton2.Location")));
      this.m_oCmdButton2.Name = "m_oCmdButton2";
      this.m_oCmdButton2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_oCmdButton2.RightToLeft")));
      this.m_oCmdButton2.Size = ((System.Drawing.Size)(resources.GetObject("m_oCmdButton2.Size")));
      this.m_oCmdButton2.TabIndex = ((int)(resources.GetObject("m_oCmdButton2.TabIndex")));
      this.m_oCmdButton2.Text = resources.GetString("m_oCmdButton2.Text");
      this.m_oCmdButton2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_oCmdButton2.TextAlign")));
      this.m_oCmdButton2.Visible = ((bool)(resources.GetObject("m_oCmdButton2.Visible")));
      // 
      // m_oCmdButton3
      // 
      this.m_oCmdButton3.AccessibleDescription = resources.GetString("m_oCmdButton3.AccessibleDescription");
      this.m_oCmdButton3.AccessibleName = resources.GetString("m_oCmdButton3.AccessibleName");
      this.m_oCmdButton3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_oCmdButton3.Anchor")));
      this.m_oCmdButton3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_oCmdButton3.BackgroundImage")));
      this.m_oCmdButton3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_oCmdButton3.Dock")));
      this.m_oCmdButton3.Enabled = ((bool)(resources.GetObject("m_oCmdButton3.Enabled")));
      this.m_oCmdButton3.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_oCmdButton3.FlatStyle")));
      this.m_oCmdButton3.Font = ((System.Drawing.Font)(resources.GetObject("m_oCmdButton3.Font")));
      this.m_oCmdButton3.Image = ((System.Drawing.Image)(resources.GetObject("m_oCmdButton3.Image")));
      this.m_oCmdButton3.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_oCmdButton3.ImageAlign")));
      this.m_oCmdButton3.ImageIndex = ((int)(resources.GetObject("m_oCmdButton3.ImageIndex")));
      this.m_oCmdButton3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_oCmdButton3.ImeMode")));
      this.m_oCmdButton3.Location = ((System.Drawing.Point)(resources.GetObject("m_oCmdButton3.Location")));
      this.m_oCmdButton3.Name = "m_oCmdButton3";
      this.m_oCmdButton3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_oCmdButton3.RightToLeft")));
      this.m_oCmdButton3.Size = ((System.Drawing.Size)(resources.GetObject("m_oCmdButton3.Size")));
      this.m_oCmdButton3.TabIndex = ((int)(resources.GetObject("m_oCmdButton3.TabIndex")));
      this.m_oCmdButton3.Text = resources.GetString("m_oCmdButton3.Text");
      this.m_oCmdButton3.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_oCmdButton3.TextAlign")));
      this.m_oCmdButton3.Visible = ((bool)(resources.GetObject("m_oCmdButton3.Visible")));
      // 
      // m_oLabel
      // 
      this.m_oLabel.AccessibleDescription = resources.GetString("m_oLabel.AccessibleDescription");
      this.m_oLabel.AccessibleName = resources.GetString("m_oLabel.AccessibleName");
      this.m_oLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_oLabel.Anchor")));
      this.m_oLabel.AutoSize = ((bool)(resources.GetObject("m_oLabel.AutoSize")));
      this.m_oLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_oLabel.Dock")));
      this.m_oLabel.Enabled = ((bool)(resources.GetObject("m_oLabel.Enabled")));
      this.m_oLabel.Font = ((System.Drawing.Font)(resources.GetObject("m_oLabel.Font")));
      this.m_oLabel.Image = ((System.Drawing.Image)(resources.GetObject("m_oLabel.Image")));
      this.m_oLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_oLabel.ImageAlign")));
      this.m_oLabel.ImageIndex = ((int)(resources.GetObject("m_oLabel.ImageIndex")));
      this.m_oLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_oLabel.ImeMode")));
      this.m_oLabel.Location = ((System.Drawing.Point)(resources.GetObject("m_oLabel.Location")));
      this.m_oLabel.Name = "m_oLabel";
      this.m_oLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_oLabel.RightToLeft")));
      this.m_oLabel.Size = ((System.Drawing.Size)(resources.GetObject("m_oLabel.Size")));
      this.m_oLabel.TabIndex = ((int)(resources.GetObject("m_oLabel.TabIndex")));
      this.m_oLabel.Text = resources.GetString("m_oLabel.Text");
      this.m_oLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_oLabel.TextAlign")));
      this.m_oLabel.Visible = ((bool)(resources.GetObject("m_oLabel.Visible")));
      // 
      // m_oPictureBox
      // 
      this.m_oPictureBox.AccessibleDescription = resources.GetString("m_oPictureBox.AccessibleDescription");
      this.m_oPictureBox.AccessibleName = resources.GetString("m_oPictureBox.AccessibleName");
      this.m_oPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_oPictureBox.Anchor")));
      this.m_oPictureBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_oPictureBox.BackgroundImage")));
      this.m_oPictureBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_oPictureBox.Dock")));
      this.m_oPictureBox.Enabled = ((bool)(resources.GetObject("m_oPictureBox.Enabled")));
      this.m_oPictureBox.Font = ((System.Drawing.Font)(resources.GetObject("m_oPictureBox.Font")));
      this.m_oPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("m_oPictureBox.Image")));
      this.m_oPictureBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_oPictureBox.ImeMode")));
      this.m_oPictureBox.Location = ((System.Drawing.Point)(resources.GetObject("m_oPictureBox.Location")));
      this.m_oPictureBox.Name = "m_oPictureBox";
      this.m_oPictureBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_oPictureBox.RightToLeft")));
      this.m_oPictureBox.Size = ((System.Drawing.Size)(resources.GetObject("m_oPictureBox.Size")));
      this.m_oPictureBox.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("m_oPictureBox.SizeMode")));
      this.m_oPictureBox.TabIndex = ((int)(resources.GetObject("m_oPictureBox.TabIndex")));
      this.m_oPictureBox.TabStop = false;
      this.m_oPictureBox.Text = resources.GetString("m_oPictureBox.Text");
      this.m_oPictureBox.Visible = ((bool)(resources.GetObject("m_oPictureBox.Visible")));
      // 
      // m_oGroupBox
      // 
      this.m_oGroupBox.AccessibleDescription = resources.GetString("m_oGroupBox.AccessibleDescription");
      this.m_oGroupBox.AccessibleName = resources.GetString("m_oGroupBox.AccessibleName");
      this.m_oGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_oGroupBox.Anchor")));
      this.m_oGroupBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_oGroupBox.BackgroundImage")));
      this.m_oGroupBox.Controls.Add(this.m_oLabel);
      this.m_oGroupBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_oGroupBox.Dock")));
      this.m_oGroupBox.Enabled = ((bool)(resources.GetObject("m_oGroupBox.Enabled")));
      this.m_oGroupBox.Font = ((System.Drawing.Font)(resources.GetObject("m_oGroupBox.Font")));
      this.m_oGroupBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_oGroupBox.ImeMode")));
      this.m_oGroupBox.Location = ((System.Drawing.Point)(resources.GetObject("m_oGroupBox.Location")));
      this.m_oGroupBox.Name = "m_oGroupBox";
      this.m_oGroupBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_oGroupBox.RightToLeft")));
      this.m_oGroupBox.Size = ((System.Drawing.Size)(resources.GetObject("m_oGroupBox.Size")));
      this.m_oGroupBox.TabIndex = ((int)(resources.GetObject("m_oGroupBox.TabIndex")));
      this.m_oGroupBox.TabStop = false;
      this.m_oGroupBox.Text = resources.GetString("m_oGroupBox.Text");
      this.m_oGroupBox.Visible = ((bool)(resources.GetObject("m_oGroupBox.Visible")));
      // 
      // m_oImageList
      // 
      this.m_oImageList.ImageSize = ((System.Drawing.Size)(resources.GetObject("m_oImageList.ImageSize")));
      this.m_oImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_oImageList.ImageStream")));
      this.m_oImageList.TransparentColor = System.Drawing.Color.White;
      // 
      // CMessageBox
      // 
      this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
      this.AccessibleName = resources.GetString("$this.AccessibleName");
      this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
      this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
      this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
      this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
      this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
      this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
      this.Controls.Add(this.m_oGroupBox);
      this.Controls.Add(this.m_oPictureBox);
      this.Controls.Add(this.m_oCmdButton3);
      this.Controls.Add(this.m_oCmdButton2);
      this.Controls.Add(this.m_oCmdButton1);
      this.AutoSize = true;
      this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
      this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
      this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
      this.MaximizeBox = false;
      this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
      this.MinimizeBox = false;
      this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
      this.Name = "CMessageBox";
      this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
      this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
      this.Text = resources.GetString("$this.Text");
      this.TopMost = true;
      this.Closing += new System.ComponentModel.CancelEventHandler(this.CMessageBox_Closing);
      this.Load += new System.EventHandler(this.CMessageBox_Load);
      this.m_oGroupBox.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion Windows Form Designer generated code

    #region Private methods

    /// <summary>
    /// Used to read resources from the resource files for each operation.
    /// </summary>
    /// <param name="sResourceName">string - name of resource</param>
    /// <returns>string associated with the name from the resource file</returns>
    private string GetResource(string sResourceName)
    {
      string sResource = "";

      // If the resource source is NULL read the resources
      if ((m_oResources == null) && (m_oResourceManager == null))
      {
        ReadResources();
      }

      // See if this messagebox is still using the correct language
      if (m_sUIResourcesLoaded !=
        System.Threading.Thread.CurrentThread.CurrentUICulture.Name.ToUpper())
      {
        // If the current culture is not what it was when the resources were loaded update the language
        UpdateLanguage();
      }

      // Did we read a sBRATEZAMessageBoxResources file
      if (m_oResources != null)
      {
        // We read a file so try to find the named resource
        if (m_oResources.Contains(sResourceName))
        {
          // When a resource file was read, a key missing from it gives an empty label. The
          // embedded resources are consulted only when no file was loaded.
          sResource = m_oResources[sResourceName].ToString();
        }
      }
      // We did not read a sBRATEZAMessageBoxResources file so use the embedded resource
      else if (m_oResourceManager != null)
      {
        // GetString returns null for a key the resources lack, and the next step turns that into
        // an empty label.
        sResource = m_oResourceManager.GetString(sResourceName);
      }

      // If NULL resource is retrieved set resource to a blank
      if (sResource == null)
      {
        sResource = "";
      }

      // Trim the resource string associated with the named resource
      if (sResource != "")
      {
        sResource = sResource.Trim();
      }

      return sResource;
    }

    
    /// <summary>
    /// Sets the icon based on the member variable value for messageboxicons
    /// </summary>
    private void ChoseIcon()
    {
      Bitmap oBitmap;
      Size oSize = new System.Drawing.Size(32, 32);


      if (m_oMessageBoxIcon == MessageBoxIcon.Asterisk)
      {
        m_iMessageBoxIconNumber = (int)IconNumbers.Information;
      }
      else if (m_oMessageBoxIcon == MessageBoxIcon.Information)
      {
        m_iMessageBoxIconNumber = (int)IconNumbers.Information;
      }
      else if (m_oMessageBoxIcon == MessageBoxIcon.Warning)
      {
        m_iMessageBoxIconNumber = (int)IconNumbers.Warning;
      }
      else if (m_oMessageBoxIcon == MessageBoxIcon.Error)
      {
        m_iMessageBoxIconNumber = (int)IconNumbers.Error;
      }
      else if (m_oMessageBoxIcon == MessageBoxIcon.Hand)
      {
        m_iMessageBoxIconNumber = (int)IconNumbers.Hand;
      }
      else if (m_oMessageBoxIcon == MessageBoxIcon.Exclamation)
      {
        m_iMessageBoxIconNumber = (int)IconNumbers.Exclamation;
      }
      else if (m_oMessageBoxIcon == MessageBoxIcon.Question)
      {
        m_iMessageBoxIconNumber = (int)IconNumbers.Question;
      }
      else if (m_oMessageBoxIcon == MessageBoxIcon.Stop)
      {
        m_iMessageBoxIconNumber = (int)IconNumbers.Stop;
      }
      else
      {
        // MessageBoxIcon.None and any other unmatched value still show the information image.
        m_iMessageBoxIconNumber = (int)IconNumbers.Information;
      }

      // The image is scaled to 32 by 32 whatever the image list size. White pixels become
      // transparent, matching the list's TransparentColor.
      oBitmap = new Bitmap(m_oImageList.Images[m_iMessageBoxIconNumber], oSize);
      oBitmap.MakeTransparent(System.Drawing.Color.White);
      m_oPictureBox.Image = oBitmap;
    }
    
    
    /// <summary>
    /// Sets the buttons based on the class buttons values chosen for buttons passed in to static methods
    /// </summary>
    /// <param name="oButtons">MessageBoxButtons</param>
    internal void ChoseButtons(MessageBoxButtons oButtons)
    {
      // OPTIONS ARE: AbortRetryIgnore, OK, OKCancel, RetryCancel, YesNo, and YesNoCancel

      // LABEL AND BUTTON ORDERINGS 

      // options correspond to 1=Right,2=Middle,3=Left in each instance
      // i.e. OptionsAbortRetryIgnore denotes that 
      // Options (Left = Abort, Middle = Retry, Right = Ignore)
      switch (oButtons)
      {
        // Button 1 sits at the right edge and button 3 furthest left, so each case lists results
        // from right to left. AbortRetryIgnore therefore reads Abort, Retry, Ignore on screen from
        // left to right.
        case MessageBoxButtons.AbortRetryIgnore:
          m_oButton1Type = DialogResult.Ignore;
          m_oButton2Type = DialogResult.Retry;
          m_oButton3Type = DialogResult.Abort;
          break;

        case MessageBoxButtons.OK:
          m_oButton1Type = DialogResult.OK;
          m_oButton2Type = DialogResult.None;
          m_oButton3Type = DialogResult.None;
          break;

        case MessageBoxButtons.OKCancel:
          m_oButton1Type = DialogResult.Cancel;
          m_oButton2Type = DialogResult.OK;
          m_oButton3Type = DialogResult.None;
          break;

        case MessageBoxButtons.RetryCancel:
          m_oButton1Type = DialogResult.Cancel;
          m_oButton2Type = DialogResult.Retry;
          m_oButton3Type = DialogResult.None;
          break;

        case MessageBoxButtons.YesNo:
          m_oButton1Type = DialogResult.No;
          m_oButton2Type = DialogResult.Yes;
          m_oButton3Type = DialogResult.None;
          break;

        case MessageBoxButtons.YesNoCancel:
          m_oButton1Type = DialogResult.Cancel;
          m_oButton2Type = DialogResult.No;
          m_oButton3Type = DialogResult.Yes;
          break;

        // Values outside the enumeration fall back to a single OK button.
        default:
          m_oButton1Type = DialogResult.OK;
          m_oButton2Type = DialogResult.None;
          m_oButton3Type = DialogResult.None;
          break;
      }
    }


    /// <summary>
    /// Used to determine the buttons of the messagebox based on member variables, the size of the label, and the number of
    /// button to be displayed.  
    /// Note that the class currently supports 1,2, and 3 buttons this is not a limitation for the design of this
    /// method its just that no more than 3 button configurations currently exist for a MessageBox
    /// </summary>
    private void ReSizeFormBasedOnText()
    {
      int iIndex;
      int iLines;
      int iWidth = 0;
      int iHeight = 15;
      int TOP_EDGE_BUFFER1 = 8;
      int BUTTON_EDGE_BUFFER = 8;
      int RIGHT_EDGE_BUFFER = 16;
      int iDeltaWidth;
      int iDeltaHeight;
      float fWidth;
      float fHeight;
      string[] sLabelLines;
      Graphics g = CreateGraphics();
      Font drawFont = m_oLabel.Font;


      // Enable or disable each button for the MessageBox
      if (m_oButton3Type == DialogResult.None)
      {
        // Button will be disabled
        m_oCmdButton3.Enabled = false;
        m_oCmdButton3.Visible = false;
      }
      else
      {
        // Button will be used
        m_oCmdButton3.Enabled = true;
        m_oCmdButton3.Visible = true;
        m_oCmdButton3.DialogResult = m_oButton3Type;
        // The resource key is the DialogResult name, such as OK, Cancel, Yes or No, so a resource
        // file must use those keys. The leading ampersand makes the first character of the label
        // the keyboard mnemonic.
        m_oCmdButton3.Text = "&" + GetResource(m_oButton3Type.ToString());
      }

      if (m_oButton2Type == DialogResult.None)
      {
        // Button will be disabled
        m_oCmdButton2.Enabled = false;
        m_oCmdButton2.Visible = false;
      }
      else
      {
        // Button will be used
        m_oCmdButton2.Enabled = true;
        m_oCmdButton2.Visible = true;
        m_oCmdButton2.DialogResult = m_oButton2Type;
        m_oCmdButton2.Text = "&" + GetResource(m_oButton2Type.ToString());
      }

      if (m_oButton1Type == DialogResult.None)
      {
        // Button will be disabled
        m_oCmdButton1.Enabled = false;
        m_oCmdButton1.Visible = false;
      }
      else
      {
        // Button will be used
        m_oCmdButton1.Enabled = true;
        m_oCmdButton1.Visible = true;
        m_oCmdButton1.DialogResult = m_oButton1Type;
        m_oCmdButton1.Text = "&" + GetResource(m_oButton1Type.ToString());
      }

      //if this is the OK button then reduce the minimum text size
      if ((m_oCmdButton1.Enabled) &&
        (!m_oCmdButton2.Enabled) &&
        (!m_oCmdButton3.Enabled))
      {
        // The lowered minimum belongs to this instance only; with three buttons it stays at 100.
        // Each static Show creates a fresh instance, so the lowered value does not carry over.
        m_iMinimumLineWidth = 20;
      }

      // if this is the OK and Cancel button then reduce the minimum text size
      if ((m_oCmdButton1.Enabled) &&
        (m_oCmdButton2.Enabled) &&
        (!m_oCmdButton3.Enabled))
      {
        m_iMinimumLineWidth = 30;
      }

      // Count the number of label lines
      sLabelLines = m_oLabel.Text.Split('\n');
      iLines = sLabelLines.Length;
      for (iIndex = 0; iIndex < sLabelLines.Length; iIndex++)
      {
        int iMeasuredWidth = (int)g.MeasureString(sLabelLines[iIndex], drawFont).Width;
        int iMeasuredHeight = (int)g.MeasureString(sLabelLines[iIndex], drawFont).Height;

        //try to find the maximum height of a line
        if (iMeasuredHeight > iHeight)
          iHeight = iMeasuredHeight;

        // try to find the maximum width of the lines paying attention to minimums and maximums
        if (iMeasuredWidth > iWidth)
        {
          iWidth = iMeasuredWidth;
          // The minimum is applied only when a line sets a new widest value, so it widens narrow
          // messages but never shrinks wider ones.
          if (iWidth < m_iMinimumLineWidth)
          {
            iWidth = m_iMinimumLineWidth;
          }

        }

        // If the label width exceeds the maximum label width increase the number of lines by chopping up the label at specified edge
        if (iMeasuredWidth > m_iMaximumLineWidth)
        {
          // Each full maximum width removed adds one wrapped line. A line measuring 950 against
          // the maximum of 400 goes 950, 550, 150, which adds two lines, and the width is capped
          // at 400.
          while (iMeasuredWidth > m_iMaximumLineWidth)
          {
            iMeasuredWidth -= m_iMaximumLineWidth;
            iLines = iLines + 1;
          }
          iWidth = m_iMaximumLineWidth;
        }

      }

      g.Dispose();

      // Use at least two lines
      if (iLines <= 1)
      {
        // A single line still gets the height of two. An empty message also splits into one line
        // and ends up here.
        iLines = iLines + 1;
      }

      // Defining prompt window
      iDeltaWidth = Size.Width - m_oGroupBox.Size.Width;
      // Both margins are taken from the sizes before the label and group box are resized, so the
      // form keeps the same border around the group box. Computed after the resize, they would
      // leave the form size unchanged.
      iDeltaHeight = Size.Height - m_oGroupBox.Size.Height;
      // Example: three lines with a tallest line height of 15 and a width of 400 give a 420 by 45
      // label and a 436 by 69 group box. The form is larger than that by the margins taken above.
      fWidth = iWidth + 20;
      fHeight = iLines * iHeight;
      m_oLabel.Size = new System.Drawing.Size((int)fWidth, (int)(fHeight));
      m_oGroupBox.Size = new System.Drawing.Size((int)fWidth + 16, (int)fHeight + 24);
      Size = new System.Drawing.Size(
        m_oGroupBox.Size.Width + iDeltaWidth, m_oGroupBox.Size.Height + iDeltaHeight);

      // Set buttons for the MessageBox
      m_oCmdButton1.Location = new System.Drawing.Point(
        Size.Width - RIGHT_EDGE_BUFFER - m_oCmdButton1.Width,
        m_oGroupBox.Size.Height + TOP_EDGE_BUFFER1);

      m_oCmdButton2.Location = new System.Drawing.Point(
        m_oCmdButton1.Location.X - BUTTON_EDGE_BUFFER - m_oCmdButton2.Width,
        m_oGroupBox.Size.Height + TOP_EDGE_BUFFER1);

      m_oCmdButton3.Location = new System.Drawing.Point(
        m_oCmdButton2.Location.X - BUTTON_EDGE_BUFFER - m_oCmdButton3.Width,
        m_oGroupBox.Size.Height + TOP_EDGE_BUFFER1);
    }

    #endregion Private methods

    #region Public methods

    /// <summary>
    /// Used to reset the class to default English language mode.  If this method is called language specific
    /// resource files will no longer be used.
    /// </summary>
    public static void SetToDefaultLanguage()
    {
      if (m_oResources != null)
      {
        m_oResources.Clear();
        m_oResources = null;
      }
      m_oResourceManager = null;

      // The English-only instance is never shown. Its constructor reloads only the neutral file or
      // the embedded resources into the cleared caches.
      new BRATEZA.UTIL.CMessageBox(true);
    }


    /// <summary>
    /// Used to reload language specific information for the message box.  Use this method to reload
    /// language specific resources based on the current culture.
    /// </summary>
    public static void UpdateLanguage()
    {
      if (m_oResources != null)
      {
        m_oResources.Clear();
        m_oResources = null;
      }
      m_oResourceManager = null;

      // The new instance is never shown. Its constructor runs ReadResources, which refills the
      // shared caches for the current UI culture now that they are cleared.
      new BRATEZA.UTIL.CMessageBox();
    }


    /// <summary>
    /// Read language specific resources.
    /// </summary>
    /// <param name="sLanguageDirectory">string - language name such as DE or EN</param>
    /// <param name="sNeutralFile">string - file name of neutral resource file, in other words the full
    /// path to the resource file</param>
    private void ReadLanguageSpecific(string sLanguageDirectory, string sNeutralFile)
    {
      // This method allows language specific resources to be loaded from a resource file with the same name
      // as the neutral resource file, located in the language named sub directory such as DE
      string sLanguageDirectoryName;
      string sLanguageFileName;
      string sLanguageFile;

      // Parse the string for the directory name
      sLanguageDirectoryName = System.IO.Path.GetDirectoryName(sNeutralFile);

      // Parse the string for the file name
      sLanguageFileName = System.IO.Path.GetFileName(sNeutralFile);

      // Create a language specific file name
      sLanguageFile = sLanguageDirectoryName;
      // For a file in a drive root, GetDirectoryName already ends with a separator, so none is
      // added.
      if (!sLanguageFile.EndsWith("\\"))
        sLanguageFile += "\\";
      // Example: a neutral file C:\res\msg.resx under culture de-DE resolves to
      // C:\res\DE-DE\msg.resx. The sub directory uses the full upper-cased culture name, not just
      // the language part.
      sLanguageFile += sLanguageDirectory + "\\" + sLanguageFileName;

      // Check to see if this file exists
      if ((sLanguageFile != null) && (System.IO.File.Exists(sLanguageFile)))
      {
        // Read from resource directory
        try
        {
          ResXResourceReader oResourceReader = new ResXResourceReader(sLanguageFile);
          IDictionaryEnumerator oResourceEnumerator = oResourceReader.GetEnumerator();
          oResourceEnumerator.Reset();

          if (m_oResources == null)
          {
            m_oResources = new SortedList();
          }

          while (oResourceEnumerator.MoveNext())
          {
            // Entries from the language file replace neutral ones with the same key and add any
            // keys the neutral file lacks.
            if (m_oResources.Contains(oResourceEnumerator.Key.ToString()))
            {
              m_oResources[oResourceEnumerator.Key.ToString()] = oResourceEnumerator.Value.ToString();
            }
            else
            {
              m_oResources.Add(
                oResourceEnumerator.Key.ToString(), oResourceEnumerator.Value.ToString());
            }
          }
        }
        catch (System.Exception)
        {
          // If we could not load this resource then the neutral or default resource
          // is going to be used.
        }

      }
    }

   
    /// <summary>
    /// This method is the workhorse method of this class that reads the registry key:
    /// HKEY_LOCAL_MACHINE\Software\Ixdalin\VALMEMEX\Setup:MessageBoxResource="mypath/sBRATEZAMessageBoxResource.resx"
    /// and then reads the resource based on the language of the culture.
    /// If the class is set to English only language mode or if the resource path is to the .net embedded
    /// resource then don't read language specific resources.
    /// </summary>
    private void ReadResources()
    {

      string sResourcePath;

      // Read the registry key for the message box resources
      RegistryKey oRegistryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Ixdalin\\VALMEMEX\\Setup");
      // A missing registry key or value surfaces as an exception at the GetValue call and falls
      // through to the catch. That catch loads a different embedded resource set from the one used
      // when the registered file does not exist. Once either cache is filled, nothing here runs
      // again until UpdateLanguage or SetToDefaultLanguage clears them.
      try
      {
        // is m_oResources hash null
        if (m_oResources == null)
        {
          // Is m_oResourceManager NULL
          if (m_oResourceManager == null)
          {
            // Has the setup placed a resources path into the registry key
            sResourcePath = oRegistryKey.GetValue("MessageBoxResource").ToString();
            // Is the resource path a valid path on the hard drive
            if (System.IO.File.Exists(sResourcePath))
            {
              // Read from resource directory
              ResXResourceReader oResourceReader = new ResXResourceReader(sResourcePath);
              IDictionaryEnumerator oResourceEnumerator = oResourceReader.GetEnumerator();
              oResourceEnumerator.Reset();
              // The neutral file is loaded before the language overlay so that same-named entries
              // in the overlay replace it. Only the exact name "en" and the invariant culture skip
              // the overlay; a culture such as en-US still looks for an EN-US sub directory.
              m_oResources = new SortedList();
              while (oResourceEnumerator.MoveNext())
              {
                m_oResources.Add(
                  oResourceEnumerator.Key.ToString(), oResourceEnumerator.Value.ToString());
              }

              // Read If current thread culture is not English and not the invariant culture
              if ((System.Threading.Thread.CurrentThread.CurrentUICulture.Name != "en") &&
                (System.Threading.Thread.CurrentThread.CurrentUICulture.Name != "") && (!m_bDoNotReadUISpecific))
              {
                // Read the language specific resource
                ReadLanguageSpecific(
                  System.Threading.Thread.CurrentThread.CurrentUICulture.Name.ToUpper(), sResourcePath);

                // Tell any new instances of the messagebox what languages are loaded
                m_sUIResourcesLoaded =
                  System.Threading.Thread.CurrentThread.CurrentUICulture.Name.ToUpper();
              }
              else
              {
                // No overlay is read, but the caches are current for this culture, so GetResource
                // does not reload them until the culture changes
                m_sUIResourcesLoaded =
                  System.Threading.Thread.CurrentThread.CurrentUICulture.Name.ToUpper();
              }
            }
            else
            {
              // Use the default resource file
              m_oResourceManager = new System.Resources.ResourceManager(
                "UTIL.sMessageBoxResources", Assembly.GetExecutingAssembly());
              m_oResources = null;
            }
          }
        }
      }
      catch (System.Exception)
      {
        // Use the default resource file
        m_oResourceManager = new System.Resources.ResourceManager(
          "Common.BRATEZAResources", Assembly.GetExecutingAssembly());
        m_oResources = null;
      }

      if (oRegistryKey != null)
      {
        oRegistryKey.Close();
      }
    }
    
    
    /// <summary>
    /// Use the member variable for the messagebox icon, caption, and button type to create
    /// a message box based on the text only.
    /// </summary>
    /// <param name="sText">string - text of the message box</param>
    /// <returns></returns>
    public DialogResult ShowMessageBox(string sText)
    {
      m_oLabel.Text = sText;

      if (OwnerForm != null)
      {
        // If the parent form is set, the messagebox will center itself in the parent form
        WindowPointer = OwnerForm;
      }
      ResizeForm();
      return ShowDialog(m_oIWin32Window);
    }
    
    /// <summary>
    /// Use the member variable for the messagebox icon and buttons to create
    /// a message box based on the text and caption only.
    /// </summary>
    /// <param name="sText">string - text of the message box</param>
    /// <param name="sCaption">string - caption of the message box</param>
    /// <returns></returns>
    public DialogResult ShowMessageBox(string sText, string sCaption)
    {
      m_sCaption = sCaption;
      return ShowMessageBox(sText);
    }
    
    
    /// <summary>
    /// Use the member variable for the messagebox icon and buttons to create
    /// a message box based on the text, caption, and default button only.
    /// </summary>
    /// <param name="sText">string - text of the message box</param>
    /// <param name="sCaption">string - caption of the message box</param>
    /// <param name="oMessageBoxDefaultButton">MessageBoxDefaultButton - default button for the messagebox</param>
    /// <returns></returns>
    public DialogResult ShowMessageBox(string sText, string sCaption, MessageBoxDefaultButton oMessageBoxDefaultButton)
    {
      m_sCaption = sCaption;
      m_bDefaultButtonSet = true;
      m_oMessageBoxDefaultButton = oMessageBoxDefaultButton;
      return ShowMessageBox(sText);
    }
    
    
    /// <summary>
    /// Use the member variable for the messagebox icon and buttons to create
    /// a message box based on the text, caption, and default button and default options
    /// only.
    /// </summary>
    /// <param name="sText">string - text of the message box</param>
    /// <param name="sCaption">string - caption of the message box</param>
    /// <param name="oMessageBoxDefaultButton">MessageBoxDefaultButton - default button for the messagebox</param>
    /// <param name="oMessageBoxDefaultOptions">MessageBoxOptions - options for the messagebox</param>
    /// <returns></returns>
    public DialogResult ShowMessageBox(string sText, string sCaption, MessageBoxDefaultButton oMessageBoxDefaultButton, MessageBoxOptions oMessageBoxDefaultOptions)
    {
      m_sCaption = sCaption;
      m_bDefaultButtonSet = true;
      m_oMessageBoxDefaultButton = oMessageBoxDefaultButton;
      m_bMessageBoxDefaultOptionsSet = true;
      m_oMessageBoxDefaultOptions = oMessageBoxDefaultOptions;
      return ShowMessageBox(sText);
    }

    /// <summary>
    /// Use the OK button with the default icon to create the messagebox.
    /// </summary>
    /// <param name="sText">string - text of the message box</param>
    /// <returns>DiaglogResult</returns>
    public static DialogResult Show(string sText)
    {
      CMessageBox oMessageBox = new CMessageBox();
      oMessageBox.ChoseButtons(MessageBoxButtons.OK);
      // Setting null also switches StartPosition to CenterScreen, replacing the designer value.
      oMessageBox.WindowPointer = null;
      DialogResult oResult = oMessageBox.ShowMessageBox(sText);
      oMessageBox.Dispose();
      return oResult;
    }
    
    /// <summary>
    /// Use the OK button with the default icon to create the messagebox.
    /// </summary>
    /// <param name="sText">string - text of the message box</param>
    /// <param name="sCaption">string - caption of the message box</param>
    /// <returns></returns>
    public static DialogResult Show(string sText, string sCaption)
    {
      CMessageBox oMessageBox = new CMessageBox();
      oMessageBox.ChoseButtons(MessageBoxButtons.OK);
      oMessageBox.WindowPointer = null;
      DialogResult oResult = oMessageBox.ShowMessageBox(sText, sCaption);
      oMessageBox.Dispose();
      return oResult;
    }
    
    /// <summary>
    /// Use the buttons based on a MessageBoxButton with the default icon to create the messagebox.
    /// </summary>
    /// <param name="sText">string - text of the message box</param>
    /// <param name="sCaption">string - caption of the message box</param>
    /// <param name="oButtons">MessageBoxButtons - buttons to use for the message box</param>
    /// <returns></returns>
    public static DialogResult Show(string sText, string sCaption, MessageBoxButtons oButtons)
    {
      CMessageBox oMessageBox = new CMessageBox();
      oMessageBox.ChoseButtons(oButtons);
      oMessageBox.WindowPointer = null;
      DialogResult oResult = oMessageBox.ShowMessageBox(sText, sCaption);
      oMessageBox.Dispose();
      return oResult;
    }
    
    /// <summary>
    /// Use the buttons based on a MessageBoxButtons with the specified Icon based on
    /// the MessageBoxIcon to create the messagebox.
    /// </summary>
    /// <param name="sText">string - text of the message box</param>
    /// <param name="sCaption">string - caption of the message box</param>
    /// <param name="oButtons">MessageBoxButtons - buttons to use for the messagebox</param>
    /// <param name="oIcon">MessageBoxIcon - icon for the messagebox</param>
    /// <returns></returns>
    public static DialogResult Show(string sText, string sCaption, MessageBoxButtons oButtons, MessageBoxIcon oIcon)
    {
      CMessageBox oMessageBox = new CMessageBox();
      // The icon must be set before ShowMessageBox, because ChoseIcon reads it while the form is
      // resized.
      oMessageBox.m_oMessageBoxIcon = oIcon;
      oMessageBox.ChoseButtons(oButtons);
      oMessageBox.WindowPointer = null;
      DialogResult oResult = oMessageBox.ShowMessageBox(sText, sCaption);
      oMessageBox.Dispose();
      return oResult;
    }
    
    /// <summary>
    /// Use the buttons based on a MessageBoxButtons with the specified Icon based on
    /// the MessageBoxIcon with MessageBoxDefaultButton to create the messagebox.
    /// </summary>
    /// <param name="sText">string - text of the message box</param>
    /// <param name="sCaption">string - caption of the message box</param>
    /// <param name="oButtons">MessageBoxButtons - buttons to use for the messagebox</param>
    /// <param name="oIcon">MessageBoxIcon - icon for the messagebox</param>
    /// <param name="oMessageBoxDefaultButton">MessageBoxDefaultButton - default button for the messagebox</param>
    /// <returns></returns>
    public static DialogResult Show(string sText, string sCaption, MessageBoxButtons oButtons, MessageBoxIcon oIcon, MessageBoxDefaultButton oMessageBoxDefaultButton)
    {
      CMessageBox oMessageBox = new CMessageBox();
      oMessageBox.m_oMessageBoxIcon = oIcon;
      oMessageBox.ChoseButtons(oButtons);
      oMessageBox.WindowPointer = null;
      DialogResult oResult = oMessageBox.ShowMessageBox(sText, sCaption, oMessageBoxDefaultButton);
      oMessageBox.Dispose();
      return oResult;
    }
    
    /// <summary>
    /// Use the buttons based on a MessageBoxButtons with the specified Icon based on
    /// the MessageBoxIcon with MessageBoxDefaultButton with MessageBoxOptions to create the messagebox.
    /// </summary>
    /// <param name="sText">string - text of the message box</param>
    /// <param name="sCaption">string - caption of the message box</param>
    /// <param name="oButtons">MessageBoxButtons - buttons to use for the messagebox</param>
    /// <param name="oIcon">MessageBoxIcon - icon for the messagebox</param>
    /// <param name="oMessageBoxDefaultButton">MessageBoxDefaultButton - default button for the messagebox</param>
    /// <param name="oMessageBoxDefaultOptions">MessageBoxOptions - options for the messagebox</param>
    /// <returns></returns>
    public static DialogResult Show(string sText, string sCaption, MessageBoxButtons oButtons, MessageBoxIcon oIcon, MessageBoxDefaultButton oMessageBoxDefaultButton, MessageBoxOptions oMessageBoxDefaultOptions)
    {
      CMessageBox oMessageBox = new CMessageBox();
      oMessageBox.m_oMessageBoxIcon = oIcon;
      oMessageBox.ChoseButtons(oButtons);
      oMessageBox.WindowPointer = null;
      DialogResult oResult = oMessageBox.ShowMessageBox(sText, sCaption, oMessageBoxDefaultButton, oMessageBoxDefaultOptions);
      oMessageBox.Dispose();
      return oResult;
    }

    #endregion Public methods

    #region Pervasive controls

    private void CMessageBox_Load(object sender, System.EventArgs e)
    {

    }

    /// <summary>
    /// Used to resize the form based on the size of caption and buttons.
    /// </summary>
    private void ResizeForm()
    {
      // Trim caption in case it is NULL
      try
      {
        // A null caption throws here and is replaced by an empty string, which selects the entry
        // assembly name below.
        m_sCaption = m_sCaption.Trim();
      }
      catch (System.Exception)
      {
        m_sCaption = "";
      }

      // assign captions
      if (m_sCaption != "")
      {
        Text = m_sCaption;
      }
      else
      {
        Text = Assembly.GetEntryAssembly().GetName().Name;
      }

      // Size form based on the class's Text and the number of member button variables for the class
      ReSizeFormBasedOnText();

      // Change the icon associated with the MessageBox
      ChoseIcon();

      // Chose the Accept button and Sets the path order based on the number of buttons
      if (m_bDefaultButtonSet)
      {
        // Determine the buttons based on a default button selection
        switch (m_oMessageBoxDefaultButton)
        {
          // MessageBoxDefaultButton counts visible buttons from the left, while the m_oCmdButton
          // fields count from the right. Button1 picks m_oCmdButton3 when three buttons show,
          // m_oCmdButton2 when two show, and m_oCmdButton1 when one shows. The Enabled tests rely
          // on ReSizeFormBasedOnText having already enabled only the buttons in use.
          case MessageBoxDefaultButton.Button1:
            {
              if (m_oCmdButton3.Enabled)
              {
                m_oCmdButton3.TabIndex = 0;
                m_oCmdButton2.TabIndex = 1;
                m_oCmdButton1.TabIndex = 2;
                AcceptButton = m_oCmdButton3;
                m_oCmdButton3.Focus();
              }
              else if (m_oCmdButton2.Enabled)
              {
                m_oCmdButton2.TabIndex = 0;
                m_oCmdButton1.TabIndex = 1;
                AcceptButton = m_oCmdButton2;
                m_oCmdButton2.Focus();
              }
              else if (m_oCmdButton1.Enabled)
              {
                m_oCmdButton1.TabIndex = 0;
                AcceptButton = m_oCmdButton1;
                m_oCmdButton1.Focus();
              }
              break;
            }

          // With two buttons, the second from the left is the rightmost one, m_oCmdButton1, so for
          // YesNo the No button becomes the accept button. With one button neither branch runs,
          // and the single-button block below assigns the accept button.
          case MessageBoxDefaultButton.Button2:
            {
              if (m_oCmdButton3.Enabled)
              {
                m_oCmdButton3.TabIndex = 2;
                m_oCmdButton2.TabIndex = 0;
                m_oCmdButton1.TabIndex = 1;
                AcceptButton = m_oCmdButton2;
                m_oCmdButton2.Focus();
              }
              else if (m_oCmdButton2.Enabled)
              {
                m_oCmdButton2.TabIndex = 1;
                m_oCmdButton1.TabIndex = 0;
                AcceptButton = m_oCmdButton1;
                m_oCmdButton1.Focus();
              }
              break;
            }

          case MessageBoxDefaultButton.Button3:
            {
              // Button3 always selects the rightmost button, even when fewer than three buttons
              // are shown.
              AcceptButton = m_oCmdButton1;
              m_oCmdButton1.TabIndex = 0;
              m_oCmdButton1.Focus();

              if (m_oCmdButton3.Enabled)
              {
                m_oCmdButton3.TabIndex = 1;
                if (m_oCmdButton2.Enabled)
                {
                  m_oCmdButton2.TabIndex = 2;
                }
              }
              else if (m_oCmdButton2.Enabled)
              {
                m_oCmdButton2.TabIndex = 1;
              }
              break;
            }
        }
      }
      else
      {
        // Determine the buttons based on the button types from left to right
        int iButton = 0;
        Boolean bFocusSet = false;

        // Without a requested default, tab order runs from left to right starting at the leftmost
        // visible button. AcceptButton is assigned here only when m_oCmdButton1 is the sole
        // button.
        if (m_oCmdButton3.Enabled)
        {
          m_oCmdButton3.TabIndex = iButton;
          m_oCmdButton3.Focus();
          bFocusSet = true;
          iButton = iButton + 1;
        }

        if (m_oCmdButton2.Enabled)
        {
          m_oCmdButton2.TabIndex = iButton;
          if (!bFocusSet)
          {
            m_oCmdButton2.Focus();
            bFocusSet = true;
          }
          iButton = iButton + 1;
        }

        if (m_oCmdButton1.Enabled)
        {
          m_oCmdButton1.TabIndex = iButton;
          if (!bFocusSet)
          {
            AcceptButton = m_oCmdButton1;
            m_oCmdButton1.Focus();
            bFocusSet = true;
          }
          iButton = iButton + 1;
        }
      }

      // Set the Cancel button for the messagebox
      if (
        (m_oCmdButton1.Enabled) &&
        (!m_oCmdButton2.Enabled) &&
        (!m_oCmdButton3.Enabled))
      {
        // Handle the OK only button case by setting the cancel and accept button.
        CancelButton = m_oCmdButton1;
        // A single button serves as both the accept and the cancel button. Otherwise the button
        // carrying Cancel becomes the cancel button, and YesNo gets none.
        AcceptButton = m_oCmdButton1;
      }
      else if (m_oButton1Type == DialogResult.Cancel)
      {
        // First button is the cancel button
        CancelButton = m_oCmdButton1;
      }
      else if (m_oButton2Type == DialogResult.Cancel)
      {
        // Second button is the cancel button
        CancelButton = m_oCmdButton2;
      }
      else if (m_oButton3Type == DialogResult.Cancel)
      {
        // Third button is the cancel button
        CancelButton = m_oCmdButton3;
      }

      // If message box default options are chosen, set the parameters for the option
      if (m_bMessageBoxDefaultOptionsSet)
      {
        // MessageBoxOptions is a flags value, so a combination such as RightAlign with RtlReading
        // matches neither case and leaves the label unchanged. The other option flags have no
        // effect here.
        switch (m_oMessageBoxDefaultOptions)
        {
          case MessageBoxOptions.RightAlign:
            {
              m_oLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
              break;
            }

          case MessageBoxOptions.RtlReading:
            {
              m_oLabel.RightToLeft = RightToLeft.Yes;
              break;
            }
        }
      }

      // If a parent form is set for the class, the messagebox will center itself in the parent form
      if (OwnerForm != null)
      {
        // Shut down the owner form before launching the messagebox
        m_oOwner = OwnerForm;
        // The owner stays disabled while this box is open, and CMessageBox_Closing enables it
        // again. OwnerForm is cleared afterwards, so it applies to the next message box only.
        m_oOwner.Enabled = false;

        // Set the form back to null
        OwnerForm = null;
      }

      // Centering follows WindowPointer, which ShowMessageBox sets to OwnerForm when one is given.
      // Otherwise the static Show methods set WindowPointer to null and so center on the screen.
      if (m_oIWin32Window == null)
      {
        CenterToScreen();
      }
      else
      {
        CenterToParent();
      }

      // Refresh the form and all child controls
      Refresh();
    }


    /// <summary>
    /// When this messagebox is being shutdown reenable the owner form in case it is the form that called it.
    /// </summary>
    private void CMessageBox_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      if (m_oOwner != null)
      {
        m_oOwner.Enabled = true;
        m_oOwner = null;
      }
    }


    /// <summary>
    /// The processcmdkey will allow the user to press the escape key to close this form. 
    /// </summary>
    /// <param name="msg">Windows Message</param>
    /// <param name="keyData">Keys associated with the message</param>
    /// <returns>Boolean where false the checks will be performed and true the keys will be consumed</returns>
    protected override Boolean ProcessCmdKey(ref Message msg, Keys keyData)
    {
      // If the user presses escape close the form
      if (keyData == Keys.Escape)
      {
        // Closing a modal form whose DialogResult is still None makes ShowDialog return Cancel, so
        // Escape yields Cancel for every button set, including YesNo and a single OK.
        // ProcessCmdKey runs before dialog-key handling, so this happens ahead of any CancelButton
        // click.
        Close();
        return true;
      }

      return base.ProcessCmdKey(ref msg, keyData);
    }


    #endregion Pervasive controls
  }
}

/*
 * Hosts the editing user interface of one effect plugin held by a VstHost. On load it takes one of
 * two paths. If the plugin has no editor of its own, it docks a VstEffectEditor control in the
 * panel. Otherwise it asks the host to open its editor in the panel's window, sizes the form from
 * EditorRect, and starts a 20 ms timer that calls DoEditIdle. The toolbar check box mirrors the
 * host's Bypass flag, and a drop-down menu lists the host's programs. The host must be assigned
 * before the form is shown, because OnLoad reads it only once.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

namespace VellaNia.BrireRen.Audio.Vst.VstGui
{
  /// <summary>
  /// EffectEditorControl を使用した EffectEdotor ウィンドウです。
  /// </summary>
  public class VstEffectEdotorWindow : Form
  {
    public VstEffectEdotorWindow()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Created only when the host reports no editor of its own, so it stays null for plugins that
    /// draw their own editor.
    /// </summary>
    private VstEffectEditor vstEffectEditor;

    private VstHost vstHost;
    /// <summary>
    /// VSTi ホストを設定／取得します。
    /// </summary>
    [DefaultValue(null)]
    public VstHost VstHost
    {
      // The setter only stores the reference; it rebuilds nothing, so a host assigned after OnLoad
      // changes neither the title, the program menu nor the editor.
      set
      {
        if (value != this.vstHost)
        {
          this.vstHost = value;
        }
      }
      get { return this.vstHost; }
    }

    /// <summary>
    /// Rebuilds the program menu from the host. With three programs, items 0 to 2 get names 0 to 2.
    /// Program 0 is selected and its name put on the button, so opening the window resets the
    /// plugin to its first program. With no host or zero programs the menu stays empty and the
    /// button keeps its text.
    /// </summary>
    void UpdateVstPrograms()
    {
      // Clearing first keeps each item's position in Items equal to its program number, which the
      // click handler relies on.
      contextMenuStrip_programs.Items.Clear();

      if (this.vstHost != null)
      {
        int numProgram = this.vstHost.NumProgram;
        if (numProgram > 0)
        {
          ToolStripMenuItem[] menus = new ToolStripMenuItem[numProgram];
          for (int i = 0; i < numProgram; i++)
          {
            string programName = this.vstHost.GetProgramName(i);
            
            menus[i] = new ToolStripMenuItem(programName);
            menus[i].Click += new EventHandler(selectProgramToolStripMenuItem_Click);
          }
          contextMenuStrip_programs.Items.AddRange(menus);
          button_programs.Text = menus[0].Text;
          this.vstHost.SetProgram(0);
        }
      }
    }

    private void button_programs_Click(object sender, EventArgs e)
    {
      Control ctrl = (Control)sender;
      contextMenuStrip_programs.Show(ctrl, 0, ctrl.Height);
    }

    void selectProgramToolStripMenuItem_Click(object sender, EventArgs e)
    {
      ToolStripMenuItem menu = (ToolStripMenuItem)sender;

      // The item's position is used as the program number (see UpdateVstPrograms).
      int index = this.contextMenuStrip_programs.Items.IndexOf(menu);
      
      this.button_programs.Text = menu.Text;
      this.vstHost.SetProgram(index);

      if (this.vstEffectEditor != null)
      {
        // Only the docked control needs refreshing after a program change; a plugin's own editor
        // is left to the plugin.
        this.vstEffectEditor.UpdatePramList();
      }
    }


    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      if (this.vstHost != null)
      {
        this.Text = this.vstHost.EffectName;

        // A zero handle means no plugin is loaded, so only the title is set and the rest of the
        // toolbar keeps its designer state.
        if (this.vstHost.Handle != IntPtr.Zero)
        {
          if (!this.vstHost.HasEditor)
          {
            vstEffectEditor = new VstEffectEditor();
            vstEffectEditor.VstHost = this.VstHost;
            vstEffectEditor.Dock = DockStyle.Fill;
            panel_editorBase.Controls.Add(vstEffectEditor);
          }
          else
          {
            vstHost.OpenEditor(panel_editorBase.Handle);
            // サイズを調整
            System.Drawing.Rectangle rect = this.vstHost.EditorRect;
            // An empty rectangle leaves the designer size of 540 x 418. Otherwise each side is
            // raised to at least 100. For example, a 300 x 80 editor gives 300 x 100, and the form
            // becomes 308 x 160; the extra 8 and 60 pixels are added around the editor area.
            if (!System.Drawing.Rectangle.Empty.Equals(rect))
            {
              // 最小サイズは 100x100
              if (rect.Width < 100)
              {
                rect.Width = 100;

              }
              if (rect.Height < 100)
              {
                rect.Height = 100;
              }
              this.Width = rect.Width + 8;
              this.Height = rect.Height + 60;
            }
            // The idle timer runs only for plugins with their own editor.
            this.timer_editor.Enabled = true;
          }


          // Setting Checked may raise CheckedChanged, but that handler writes nothing when the
          // value already equals the host's Bypass.
          this.checkBox_bypass.Checked = this.vstHost.Bypass;

          this.UpdateVstPrograms();
        }

      }
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
      // The timer is stopped before the editor is closed, so DoEditIdle is not called on a closed
      // editor.
      this.timer_editor.Enabled = false;

      if (this.vstHost != null && this.vstHost.HasEditor)
      {
        this.vstHost.CloseEditor();
      }


      base.OnFormClosed(e);
    }

    private void timer_editor_Tick(object sender, EventArgs e)
    {
      if (this.vstHost != null)
      {
        if (this.vstHost.Handle != IntPtr.Zero)
        {
          this.vstHost.DoEditIdle();
        }
      }
    }

    private void checkBox_bypass_CheckedChanged(object sender, EventArgs e)
    {
      CheckBox chk = (CheckBox)sender;
      if (this.vstHost != null)
      {
        if (this.vstHost.Handle != IntPtr.Zero)
        {
          // Skipping equal values avoids writing Bypass back to the host when OnLoad copies it
          // into the check box.
          if (chk.Checked != this.vstHost.Bypass)
          {
            this.vstHost.Bypass = chk.Checked;
          }
        }
      }
    }

    private void button_option_Click(object sender, EventArgs e)
    {
      Control ctrl=(Control)sender;
      this.contextMenuStrip_plugin.Show(ctrl, 0, ctrl.Height);
    }

    private void infoToolStripMenuItem_Click(object sender, EventArgs e)
    {
      AboutVstEffect dialog = new AboutVstEffect();
      dialog.VstHost = this.VstHost;
      dialog.ShowDialog();
    }

    private void pluginDialogToolStripMenuItem_Click(object sender, EventArgs e)
    {

    }

    private void parameterDialogToolStripMenuItem_Click(object sender, EventArgs e)
    {

    }



    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }


    #region Windows フォーム デザイナで生成されたコード

    /// <summary>
    /// デザイナ サポートに必要なメソッドです。
    /// このメソッドの内容を
    /// コード エディタで変更しないでください。
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.timer_editor = new System.Windows.Forms.Timer(this.components);
      this.contextMenuStrip_programs = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.panel_toolBar = new System.Windows.Forms.Panel();
      this.checkBox_bypass = new System.Windows.Forms.CheckBox();
      this.button_programs = new System.Windows.Forms.Button();
      this.button_option = new System.Windows.Forms.Button();
      this.toolStrip_default = new System.Windows.Forms.ToolStrip();
      this.toolStripButton_bypass = new System.Windows.Forms.ToolStripButton();
      this.toolStripLabel_space1 = new System.Windows.Forms.ToolStripLabel();
      this.toolStripButton_programs = new System.Windows.Forms.ToolStripButton();
      this.panel_editorBase = new System.Windows.Forms.Panel();
      this.contextMenuStrip_plugin = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.pluginDialogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.parameterDialogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.infoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.panel_toolBar.SuspendLayout();
      this.toolStrip_default.SuspendLayout();
      this.contextMenuStrip_plugin.SuspendLayout();
      this.SuspendLayout();
      // 
      // timer_editor
      // 
      this.timer_editor.Interval = 20;
      this.timer_editor.Tick += new System.EventHandler(this.timer_editor_Tick);
      // 
      // contextMenuStrip_programs
      // 
      this.contextMenuStrip_programs.Name = "contextMenuStrip_programs";
      this.contextMenuStrip_programs.Size = new System.Drawing.Size(61, 4);
      // 
      // panel_toolBar
      // 
      this.panel_toolBar.BackColor = System.Drawing.Color.Black;
      this.panel_toolBar.Controls.Add(this.checkBox_bypass);
      this.panel_toolBar.Controls.Add(this.button_programs);
      this.panel_toolBar.Controls.Add(this.button_option);
      this.panel_toolBar.Dock = System.Windows.Forms.DockStyle.Top;
      this.panel_toolBar.Location = new System.Drawing.Point(0, 0);
      this.panel_toolBar.Name = "panel_toolBar";
      this.panel_toolBar.Size = new System.Drawing.Size(540, 25);
      this.panel_toolBar.TabIndex = 1;
      // 
      // checkBox_bypass
      // 
      this.checkBox_bypass.Appearance = System.Windows.Forms.Appearance.Button;
      this.checkBox_bypass.AutoSize = true;
      this.checkBox_bypass.BackColor = System.Drawing.Color.DimGray;
      this.checkBox_bypass.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.checkBox_bypass.ForeColor = System.Drawing.Color.White;
      this.checkBox_bypass.Location = new System.Drawing.Point(4, 0);
      this.checkBox_bypass.Name = "checkBox_bypass";
      this.checkBox_bypass.Size = new System.Drawing.Size(53, 22);
      this.checkBox_bypass.TabIndex = 3;
      this.checkBox_bypass.Text = "Bypass";
      this.checkBox_bypass.UseVisualStyleBackColor = false;
      this.checkBox_bypass.CheckedChanged += new System.EventHandler(this.checkBox_bypass_CheckedChanged);
      // 
      // button_programs
      // 
      this.button_programs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.button_programs.BackColor = System.Drawing.Color.DimGray;
      this.button_programs.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.button_programs.ForeColor = System.Drawing.Color.White;
      this.button_programs.Location = new System.Drawing.Point(63, 0);
      this.button_programs.Name = "button_programs";
      this.button_programs.Size = new System.Drawing.Size(395, 23);
      this.button_programs.TabIndex = 1;
      this.button_programs.Text = "Programs";
      this.button_programs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.button_programs.UseVisualStyleBackColor = false;
      this.button_programs.Click += new System.EventHandler(this.button_programs_Click);
      // 
      // button_option
      // 
      this.button_option.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.button_option.BackColor = System.Drawing.Color.DimGray;
      this.button_option.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.button_option.ForeColor = System.Drawing.Color.White;
      this.button_option.Location = new System.Drawing.Point(464, 0);
      this.button_option.Name = "button_option";
      this.button_option.Size = new System.Drawing.Size(75, 23);
      this.button_option.TabIndex = 2;
      this.button_option.Text = "Option";
      this.button_option.UseVisualStyleBackColor = false;
      this.button_option.Click += new System.EventHandler(this.button_option_Click);
      // 
      // toolStrip_default
      // 
      this.toolStrip_default.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton_bypass,
            this.toolStripLabel_space1,
            this.toolStripButton_programs});
      this.toolStrip_default.Location = new System.Drawing.Point(0, 0);
      this.toolStrip_default.Name = "toolStrip_default";
      this.toolStrip_default.Size = new System.Drawing.Size(540, 25);
      this.toolStrip_default.Stretch = true;
      this.toolStrip_default.TabIndex = 2;
      this.toolStrip_default.Text = "toolStrip1";
      this.toolStrip_default.Visible = false;
      // 
      // toolStripButton_bypass
      // 
      this.toolStripButton_bypass.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
      this.toolStripButton_bypass.CheckOnClick = true;
      this.toolStripButton_bypass.Name = "toolStripButton_bypass";
      this.toolStripButton_bypass.Size = new System.Drawing.Size(47, 22);
      this.toolStripButton_bypass.Text = "Bypass";
      // 
      // toolStripLabel_space1
      // 
      this.toolStripLabel_space1.AutoSize = false;
      this.toolStripLabel_space1.Name = "toolStripLabel_space1";
      this.toolStripLabel_space1.Size = new System.Drawing.Size(10, 22);
      // 
      // toolStripButton_programs
      // 
      this.toolStripButton_programs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButton_programs.Name = "toolStripButton_programs";
      this.toolStripButton_programs.Size = new System.Drawing.Size(23, 22);
      this.toolStripButton_programs.Text = "toolStripButton1";
      // 
      // panel_editorBase
      // 
      this.panel_editorBase.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel_editorBase.Location = new System.Drawing.Point(0, 25);
      this.panel_editorBase.Name = "panel_editorBase";
      this.panel_editorBase.Size = new System.Drawing.Size(540, 393);
      this.panel_editorBase.TabIndex = 3;
      // 
      // contextMenuStrip_plugin
      // 
      this.contextMenuStrip_plugin.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pluginDialogToolStripMenuItem,
            this.parameterDialogToolStripMenuItem,
            this.toolStripSeparator1,
            this.infoToolStripMenuItem});
      this.contextMenuStrip_plugin.Name = "contextMenuStrip_plugin";
      this.contextMenuStrip_plugin.Size = new System.Drawing.Size(159, 76);
      // 
      // pluginDialogToolStripMenuItem
      // 
      this.pluginDialogToolStripMenuItem.Name = "pluginDialogToolStripMenuItem";
      this.pluginDialogToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
      this.pluginDialogToolStripMenuItem.Text = "Plugin Dialog";
      this.pluginDialogToolStripMenuItem.Click += new System.EventHandler(this.pluginDialogToolStripMenuItem_Click);
      // 
      // parameterDialogToolStripMenuItem
      // 
      this.parameterDialogToolStripMenuItem.Name = "parameterDialogToolStripMenuItem";
      this.parameterDialogToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
      this.parameterDialogToolStripMenuItem.Text = "Parameter Dialog";
      this.parameterDialogToolStripMenuItem.Click += new System.EventHandler(this.parameterDialogToolStripMenuItem_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(155, 6);
      // 
      // infoToolStripMenuItem
      // 
      this.infoToolStripMenuItem.Name = "infoToolStripMenuItem";
      this.infoToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
      this.infoToolStripMenuItem.Text = "Info";
      this.infoToolStripMenuItem.Click += new System.EventHandler(this.infoToolStripMenuItem_Click);
      // 
      // VstEffectEdotorWindow
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.DimGray;
      this.ClientSize = new System.Drawing.Size(540, 418);
      this.Controls.Add(this.panel_editorBase);
      this.Controls.Add(this.panel_toolBar);
      this.Controls.Add(this.toolStrip_default);
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "VstEffectEdotorWindow";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "EffectEdotor";
      this.TopMost = true;
      this.panel_toolBar.ResumeLayout(false);
      this.panel_toolBar.PerformLayout();
      this.toolStrip_default.ResumeLayout(false);
      this.toolStrip_default.PerformLayout();
      this.contextMenuStrip_plugin.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    private IContainer components;
    private Timer timer_editor;
    private ContextMenuStrip contextMenuStrip_programs;
    private Panel panel_toolBar;
    private CheckBox checkBox_bypass;
    private Button button_programs;
    private Button button_option;
    private ToolStrip toolStrip_default;
    private ToolStripButton toolStripButton_bypass;
    private ToolStripLabel toolStripLabel_space1;
    private ToolStripButton toolStripButton_programs;
    private Panel panel_editorBase;
    private ContextMenuStrip contextMenuStrip_plugin;
    private ToolStripMenuItem pluginDialogToolStripMenuItem;
    private ToolStripMenuItem parameterDialogToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripMenuItem infoToolStripMenuItem;
  }
}

/*
 * Provides one slot for choosing an effect plugin. A left click on the small label scans the
 * "VstPlugins" folder next to the executable and shows a menu: each top-level DLL, plus one
 * submenu per subfolder listing that folder's DLLs. Choosing a DLL loads it into the slot's
 * VstHost, reusing that object. It then opens a VstEffectEdotorWindow owned by the parent form and
 * raises VstHostChanged; "NoEffect" closes the effect and raises the same event. The wide check
 * box shows the effect name and switches the host's Bypass. Right clicks on either control reopen
 * the editor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace VellaNia.BrireRen.Audio.Vst.VstGui
{
  /// <summary>
  /// Vsti を選択するコントロールです。
  /// </summary>
  public class VstEffectSelectItem : UserControl
  {
    public VstEffectSelectItem()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Stays empty until the first left click; LoadPlugin resolves plugin names relative to this
    /// folder.
    /// </summary>
    private string pluginFolder = string.Empty;
    /// <summary>
    /// Each slot starts with its own host instance, so the null checks below only matter after the
    /// VstHost property is set to null.
    /// </summary>
    private VstHost vstHost = new VstHost();
    private VstEffectEdotorWindow vstEditor;
    /// <summary>
    /// Stays -1 until a container assigns it.
    /// </summary>
    private int vistHostIndex = -1;

    [Description("VstHost プロパティが変更されたときに発生します。")]
    [Category("プロパティ変更")]
    public event EventHandler VstHostChanged
    {
      // Handlers are kept in the component's Events list, under the static key below.
      add { base.Events.AddHandler(EVENT_VSTHOST_CAHNGED, value); }
      remove { base.Events.RemoveHandler(EVENT_VSTHOST_CAHNGED, value); }
    }
    private static readonly object EVENT_VSTHOST_CAHNGED = new object();

    protected virtual void OnVstHostChanged(EventArgs e)
    {
      EventHandler handler1 = (EventHandler)this.Events[EVENT_VSTHOST_CAHNGED];
      if (handler1 != null)
      {
        handler1(this, e);
      }
    }

    /// <summary>
    /// A zero margin lets stacked slots sit against each other.
    /// </summary>
    protected override Padding DefaultMargin
    {
      get { return new Padding(0); }
    }

    /// <summary>
    /// Vsti を配置してあるフォルダを指定します。
    /// </summary>
    [DefaultValue("")]
    public string PluginFolder
    {
      set
      {
        // The folder is rescanned only when the text changes. The left-click handler assigns the
        // same path each time, so the menu is built on the first click and reused afterwards.
        if (!string.Equals(value, this.pluginFolder))
        {
          this.pluginFolder = value;
          this.SerchPlugin();
        }
      }
      get
      {
        return this.pluginFolder;
      }
    }

    /// <summary>
    /// 現在のプラグインを取得／設定します。
    /// </summary>
    [Browsable(false)]
    [DefaultValue(null)]
    public VstHost VstHost
    {
      set
      {
        if (!object.Equals(value, this.vstHost))
        {
          // The editor window of the old host is closed before the reference is replaced.
          this.CloseEditor();
          this.vstHost = value;
          this.checkBox_bypass.Text = (this.vstHost != null && this.vstHost.Handle != IntPtr.Zero) ? this.vstHost.EffectName : string.Empty;
        }
      }
      get
      {
        return this.vstHost;
      }
    }

    /// <summary>
    /// VstGui.VstPluginsContainer内のインデックス番号
    /// </summary>
    public int VistHostIndex
    {
      get
      {
        return vistHostIndex;
      }
      set
      {
        vistHostIndex = value;
      }
    }
    


    /// <summary>
    /// プラグインを検索します。
    /// </summary>
    private void SerchPlugin()
    {
      // Clear also removes the designer's NoEffect item and separator, so both are added back
      // first.
      this.contextMenuStrip_selector.Items.Clear();
      this.contextMenuStrip_selector.Items.Add(this.toolStripMenuItem_noEffect);
      this.contextMenuStrip_selector.Items.Add(this.toolStripSeparator1);

      if (System.IO.Directory.Exists(this.pluginFolder))
      {
        string[] dirs = System.IO.Directory.GetDirectories(this.pluginFolder);
        foreach (string dir in dirs)
        {
          ToolStripMenuItem menu = new ToolStripMenuItem();
          // Removes the folder prefix, so a folder "...\VstPlugins\Reverb" becomes the submenu
          // text "Reverb". The submenu item itself has no click handler.
          menu.Text = dir.Replace(this.pluginFolder + @"\", "");

          this.contextMenuStrip_selector.Items.Add(menu);

          // Only one level is scanned; the files of each subfolder are listed, but deeper folders
          // are not.
          this.SerchPlugin(dir, menu);
        }
        {
          string[] files = System.IO.Directory.GetFiles(this.pluginFolder);
          foreach (string file in files)
          {
            // The extension is lowercased so ".DLL" also matches.
            if (string.Equals(System.IO.Path.GetExtension(file).ToLower(), ".dll"))
            {
              ToolStripMenuItem menu = new ToolStripMenuItem();
              menu.Text = System.IO.Path.GetFileName(file);
              menu.Click += this.effectSelectToolStripMenuItem_Click;

              this.contextMenuStrip_selector.Items.Add(menu);
            }
          }
        }
      }

    }

    private void SerchPlugin(string dir, ToolStripMenuItem parent)
    {
      string[] files = System.IO.Directory.GetFiles(dir);
      foreach (string file in files)
      {
        if (string.Equals(System.IO.Path.GetExtension(file).ToLower(), ".dll"))
        {
          ToolStripMenuItem menu = new ToolStripMenuItem();
          menu.Text = System.IO.Path.GetFileName(file);
          menu.Click += this.effectSelectToolStripMenuItem_Click;

          parent.DropDown.Items.Add(menu);
        }
      }

    }


    private void label_select_Click(object sender, EventArgs e)
    {

    }

    private void label_select_MouseDown(object sender, MouseEventArgs e)
    {
      switch (e.Button)
      {
        case MouseButtons.Left: // 選択
          {
            Control ctrl = (Control)sender;
            this.PluginFolder = System.IO.Path.Combine(Application.StartupPath, "VstPlugins");
            this.contextMenuStrip_selector.Show(ctrl, 0, ctrl.Bottom);
            break;
          }
        case MouseButtons.Right: // 編集
          {
            this.ShowEditor();
            break;
          }
      }

    }


    /// <summary>
    /// VSTi が選択されていない状態にします。
    /// </summary>
    private void toolStripMenuItem_noEffect_Click(object sender, EventArgs e)
    {
      this.CloseEditor();
      if (this.vstHost != null)
      {
        // Only the effect is closed; the VstHost object is kept, and a later LoadPlugin reuses it.
        this.vstHost.CloseEffect();
      }
      this.checkBox_bypass.Text = ((ToolStripMenuItem)sender).Text;

      this.OnVstHostChanged(EventArgs.Empty);
    }


    /// <summary>
    /// VSTi を選択します。
    /// </summary>
    private void effectSelectToolStripMenuItem_Click(object sender, EventArgs e)
    {
      ToolStripMenuItem menu = (ToolStripMenuItem)sender;
      // Items inside a submenu have an OwnerItem, so "Delay.dll" under "Reverb" becomes
      // "Reverb\Delay.dll"; top-level items use their own text.
      string pluginName = menu.OwnerItem != null ? System.IO.Path.Combine(menu.OwnerItem.Text, menu.Text) : menu.Text;

      this.checkBox_bypass.Text = System.IO.Path.GetFileNameWithoutExtension(pluginName);
      this.LoadPlugin(pluginName);

      // The event is raised whether or not the plugin loaded.
      this.OnVstHostChanged(EventArgs.Empty);
    }

    /// <summary>
    /// 指定したフォルダ内のプラグインを読み込みます。
    /// </summary>
    public void LoadPlugin(string pluginName)
    {
      string path = System.IO.Path.Combine(this.pluginFolder, pluginName);

      // Choosing the plugin already loaded, compared by full path with LibName, does nothing; it
      // does not even reopen a closed editor.
      if (this.vstHost == null || !string.Equals(this.vstHost.LibName, path))
      {
        this.CloseEditor();

        if (this.vstHost == null)
        {
          this.vstHost = new VstHost();

        }
        this.vstHost.LoadPlugin(path);

        // The editor opens only when loading produced a nonzero handle.
        if (this.vstHost.Handle != IntPtr.Zero)
        {
          this.ShowEditor();
        }

      }

    }

    /// <summary>
    /// プラグインエディタを表示します。
    /// </summary>
    private void ShowEditor()
    {
      if (this.vstHost != null && this.vstHost.Handle != IntPtr.Zero)
      {
        // An open window is reused as is; a new one is made only when none exists or the previous
        // one was closed and disposed.
        if (this.vstEditor == null || this.vstEditor.IsDisposed)
        {
          this.vstEditor = new VstEffectEdotorWindow();
          // The window's OnLoad may resize it again for plugins with their own editor.
          this.vstEditor.Width = 420;
          this.vstEditor.VstHost = this.vstHost;

          // FindForm returns the form holding this control; the owned editor window is tied to
          // that form.
          this.FindForm().AddOwnedForm(this.vstEditor);
          this.vstEditor.Show();
        }
      }
    }

    /// <summary>
    /// プラグインエディタを閉じます。
    /// </summary>
    private void CloseEditor()
    {
      if (this.vstEditor != null)
      {
        if (!this.vstEditor.IsDisposed)
        {
          // Closing runs the window's OnFormClosed, which stops its timer and closes the plugin's
          // own editor.
          this.vstEditor.Close();
        }
      }
    }



    private void checkBox_bypass_MouseDown(object sender, MouseEventArgs e)
    {
      if (e.Button == System.Windows.Forms.MouseButtons.Right)
      {
        if (this.vstHost != null && this.vstHost.Handle != IntPtr.Zero)
        {
          this.ShowEditor();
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
          this.vstHost.Bypass = chk.Checked;
          // A one-pixel border marks the bypassed state.
          chk.FlatAppearance.BorderSize = chk.Checked ? 1 : 0;
          return;
        }
      }
      // With no plugin loaded the box is forced back to unchecked. That raises CheckedChanged once
      // more and reaches this line again, but changes nothing further.
      chk.Checked = false;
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VstEffectSelectItem));
      this.label_select = new System.Windows.Forms.Label();
      this.checkBox_bypass = new System.Windows.Forms.CheckBox();
      this.contextMenuStrip_selector = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.toolStripMenuItem_noEffect = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.panel1 = new System.Windows.Forms.Panel();
      this.contextMenuStrip_selector.SuspendLayout();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // label_select
      // 
      this.label_select.ForeColor = System.Drawing.Color.White;
      this.label_select.Image = ((System.Drawing.Image)(resources.GetObject("label_select.Image")));
      this.label_select.Location = new System.Drawing.Point(1, 1);
      this.label_select.Name = "label_select";
      this.label_select.Size = new System.Drawing.Size(18, 15);
      this.label_select.TabIndex = 2;
      this.label_select.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.label_select.Click += new System.EventHandler(this.label_select_Click);
      this.label_select.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label_select_MouseDown);
      // 
      // checkBox_bypass
      // 
      this.checkBox_bypass.Appearance = System.Windows.Forms.Appearance.Button;
      this.checkBox_bypass.Dock = System.Windows.Forms.DockStyle.Fill;
      this.checkBox_bypass.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
      this.checkBox_bypass.FlatAppearance.BorderSize = 0;
      this.checkBox_bypass.FlatAppearance.CheckedBackColor = System.Drawing.Color.Khaki;
      this.checkBox_bypass.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.checkBox_bypass.Location = new System.Drawing.Point(0, 0);
      this.checkBox_bypass.Name = "checkBox_bypass";
      this.checkBox_bypass.Size = new System.Drawing.Size(225, 18);
      this.checkBox_bypass.TabIndex = 3;
      this.checkBox_bypass.UseVisualStyleBackColor = false;
      this.checkBox_bypass.CheckedChanged += new System.EventHandler(this.checkBox_bypass_CheckedChanged);
      // 
      // contextMenuStrip_selector
      // 
      this.contextMenuStrip_selector.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_noEffect,
            this.toolStripSeparator1});
      this.contextMenuStrip_selector.Name = "contextMenuStrip1";
      this.contextMenuStrip_selector.Size = new System.Drawing.Size(116, 32);
      // 
      // toolStripMenuItem_noEffect
      // 
      this.toolStripMenuItem_noEffect.Name = "toolStripMenuItem_noEffect";
      this.toolStripMenuItem_noEffect.Size = new System.Drawing.Size(115, 22);
      this.toolStripMenuItem_noEffect.Text = "NoEffect";
      this.toolStripMenuItem_noEffect.Click += new System.EventHandler(this.toolStripMenuItem_noEffect_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(112, 6);
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.label_select);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
      this.panel1.Location = new System.Drawing.Point(225, 0);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(20, 18);
      this.panel1.TabIndex = 4;
      // 
      // VstEffectSelectItem
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.checkBox_bypass);
      this.Controls.Add(this.panel1);
      this.Name = "VstEffectSelectItem";
      this.Size = new System.Drawing.Size(245, 18);
      this.contextMenuStrip_selector.ResumeLayout(false);
      this.panel1.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    private IContainer components;
    private Label label_select;
    private CheckBox checkBox_bypass;
    private ContextMenuStrip contextMenuStrip_selector;
    private ToolStripMenuItem toolStripMenuItem_noEffect;
    private ToolStripSeparator toolStripSeparator1;
    private Panel panel1;

  }
}

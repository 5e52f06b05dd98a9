/*
 * Builds a column of EffecterCount VstEffectSelectItem slots under a "Plugins" title and exposes
 * them as an array. The slots are regenerated in the constructor and whenever EffecterCount
 * changes. The panel's old slots are replaced by the new set, and every slot's VstHostChanged
 * event is routed to one overridable handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace VellaNia.BrireRen.Audio.Vst.VstGui
{
  /// <summary>
  /// プラグイン選択コントロールを集めたコントロールです。
  /// </summary>
  public class VstPluginContainer : UserControl
  {
    public VstPluginContainer()
    {
      this.InitializeComponent();
      this.GenarateEffecter();
    }

    /// <summary>
    /// Filled in reverse: with 8 slots, element 7 gets VistHostIndex 0 and element 0 gets 7.
    /// </summary>
    private VstEffectSelectItem[] vstPlugins;

    /// <summary>
    /// A negative count makes the array creation in GenarateEffecter throw OverflowException.
    /// </summary>
    private int effecterCount = 8;
    /// <summary>
    /// Vst エフェクタの個数を設定／取得します。
    /// </summary>
    [System.ComponentModel.Category("動作")]
    [System.ComponentModel.DefaultValue(8)]
    public int EffecterCount
    {
      get
      {
        return this.effecterCount;
      }
      set
      {
        if (value != this.effecterCount)
        {
          this.effecterCount = value;
          this.GenarateEffecter();
        }
      }
    }

    /// <summary>
    /// このコントロールが持つプラグイン選択コントロールを取得します。
    /// </summary>
    public VstEffectSelectItem[] VstPlugins
    {
      get
      {
        return this.vstPlugins;
      }
    }

    /// <summary>
    /// プラグイン選択コントロールを設定・配置します。
    /// </summary>
    private void GenarateEffecter()
    {
      this.vstPlugins = new VstEffectSelectItem[this.effecterCount];
      int height = 17;

      for (int i = 0; i < this.vstPlugins.Length; i++)
      {
        // Docked to the top and added in array order, the last element ends up highest on screen.
        // The top slot therefore carries VistHostIndex 0 and TabIndex 0, and docking overrides the
        // Location set below.
        this.vstPlugins[this.vstPlugins.Length - i - 1] = new VstEffectSelectItem();
        this.vstPlugins[this.vstPlugins.Length - i - 1].BackColor = System.Drawing.Color.Gray;
        this.vstPlugins[this.vstPlugins.Length - i - 1].Dock = System.Windows.Forms.DockStyle.Top;
        this.vstPlugins[this.vstPlugins.Length - i - 1].Font = this.Font;
        this.vstPlugins[this.vstPlugins.Length - i - 1].Location = new System.Drawing.Point(0, (136 - (height * i)));
        this.vstPlugins[this.vstPlugins.Length - i - 1].Name = "vstSelecter" + i;
        this.vstPlugins[this.vstPlugins.Length - i - 1].Text = "vstSelecter" + i;
        // An empty folder equals the slot's initial value, so no scan happens here.
        this.vstPlugins[this.vstPlugins.Length - i - 1].PluginFolder = "";
        this.vstPlugins[this.vstPlugins.Length - i - 1].Size = new System.Drawing.Size(144, height);
        this.vstPlugins[this.vstPlugins.Length - i - 1].TabIndex = i;
        this.vstPlugins[this.vstPlugins.Length - i - 1].VistHostIndex = i;      // VstGui.VstPluginContainer内の配列のインデックス
        this.vstPlugins[this.vstPlugins.Length - i - 1].VstHostChanged += this.vstSelector_VstHostChanged;
      }

      if (this.vstPlugins.Length > 0)
      {
        this.panel_vst.Controls.Clear();
        this.panel_vst.Controls.AddRange(this.vstPlugins);
      }

    }

    /// <summary>
    /// Empty hook for subclasses; sender is the slot whose plugin changed, and its VistHostIndex
    /// identifies it.
    /// </summary>
    protected virtual void vstSelector_VstHostChanged(object sender, EventArgs e)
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
      this.label_title = new System.Windows.Forms.Label();
      this.panel_vst = new System.Windows.Forms.Panel();
      this.SuspendLayout();
      // 
      // label_title
      // 
      this.label_title.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
      this.label_title.Dock = System.Windows.Forms.DockStyle.Top;
      this.label_title.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label_title.Location = new System.Drawing.Point(0, 0);
      this.label_title.Name = "label_title";
      this.label_title.Size = new System.Drawing.Size(121, 17);
      this.label_title.TabIndex = 9;
      this.label_title.Text = "Plugins";
      this.label_title.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // panel_vst
      // 
      this.panel_vst.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel_vst.Location = new System.Drawing.Point(0, 17);
      this.panel_vst.Name = "panel_vst";
      this.panel_vst.Size = new System.Drawing.Size(121, 267);
      this.panel_vst.TabIndex = 10;
      // 
      // VstPluginContainer
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.panel_vst);
      this.Controls.Add(this.label_title);
      this.ForeColor = System.Drawing.Color.White;
      this.Name = "VstPluginContainer";
      this.Size = new System.Drawing.Size(121, 284);
      this.ResumeLayout(false);

    }
    #endregion

    private IContainer components;
    private Label label_title;
    private Panel panel_vst;



  }
}

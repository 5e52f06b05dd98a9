/*
 * Shows the VST effect slots of one sound source in a docked plugin container. Assigning
 * SoundSource rebinds the container's slots to the source's effect plugin objects, first creating
 * the plugin collection with one object per slot when the source has none. The form is a fixed
 * tool window centered on its parent and kept out of the taskbar.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using VellaNia.DradaVan.Objects;
using VellaNia.BrireRen.Audio.Vst;
using VellaNia.BrireRen.Audio.Vst.VstGui;

namespace VellaNia.DradaVan.Controls
{
    public class VstEffectWindow : Form
    {
        FensaRaSoundSource soundSource;
        private IContainer components;
        private VstPluginContainer vstPluginContainer1;
        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.vstPluginContainer1 = new VstPluginContainer();
            this.SuspendLayout();
            // 
            // vstPluginContainer1
            // 
            this.vstPluginContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vstPluginContainer1.ForeColor = System.Drawing.Color.White;
            this.vstPluginContainer1.Location = new System.Drawing.Point(0, 0);
            this.vstPluginContainer1.Name = "vstPluginContainer1";
            this.vstPluginContainer1.Size = new System.Drawing.Size(292, 152);
            this.vstPluginContainer1.TabIndex = 0;
            // 
            // VstEffectWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 152);
            this.Controls.Add(this.vstPluginContainer1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VstEffectWindow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);

        }

        #endregion
        [DefaultValue(null)]
        public FensaRaSoundSource SoundSource
        {
            get { return soundSource; }
            set
            {
                // Refreshes only when the source changes, so reassigning the same object does not
                // rebind the slots.
                if (!object.Equals(value, soundSource))
                {
                    soundSource = value;
                    RefreshEffect();
                }
            }
        }

        private void RefreshEffect()
        {
            if (soundSource != null)
            {
                // First use: builds the plugin collection and fills it with one plugin object per
                // container slot, named VstPlugin00, VstPlugin01 and so on by the two-digit
                // format.
                if (soundSource.Plugins == null)
                {
                    VellaNia.BrireRen.Core.OrcaManager orcaManager = soundSource.OrcaManager;
                    soundSource.GenaratePluginCollection();
                    VellaNia.BrireRen.Core.OrcaObject pluginCollection = soundSource.Plugins;
                    FensaRaEffectPluginObject[] childrenIO = new FensaRaEffectPluginObject[this.vstPluginContainer1.VstPlugins.Length];
                    for (int i = 0; i < childrenIO.Length; i++)
                    {
                        string effName = "VstPlugin" + i.ToString("D2");
                        childrenIO[i] = new FensaRaEffectPluginObject(effName);
                    }

                    orcaManager.AddRange(pluginCollection, childrenIO);
                }
                // Children are inserted at the front, which reverses their order: with children
                // P0, P1, P2, slot 0 gets P2's effect and slot 2 gets P0's.
                List<FensaRaEffectPluginObject> ctrOrder = new List<FensaRaEffectPluginObject>();
                foreach (FensaRaEffectPluginObject io in soundSource.Plugins.ChildOrcaObjects)
                {
                    ctrOrder.Insert(0, io);
                }
                {
                    int index = 0;
                    foreach (FensaRaEffectPluginObject io in ctrOrder)
                    {
                        // Slots are filled by position, so each child needs a matching VstPlugins
                        // entry; more children than slots would index past the array.
                        this.vstPluginContainer1.VstPlugins[index++].VstHost = io.VstEffect;
                    }
                }
            }
        }

        public VstEffectWindow()
        {
            InitializeComponent();
            
        }

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

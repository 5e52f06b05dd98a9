/*
 * A WinForms user control base that binds to one NordeTecManager and relays that manager's events
 * into protected virtual hooks, which derived controls override. Assigning AeComponentManager
 * unsubscribes from the old manager, stores the new one, subscribes to it and then raises
 * AeComponentManagerChanged. The control also implements INotifyPropertyChanged with lock-free add
 * and remove over a private delegate field, and gives derived classes OnPropertyChanged to raise
 * it. Dispose unsubscribes from the current manager so that the manager stops calling into the
 * disposed control.
 */
#region Using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


using VellaNia.DradaVan;
using VellaNia.DradaVan.Core;

#endregion

namespace VellaNia.DradaVan.Controls
{
    /// <summary>
    /// すべてのATOMコントロールのベースクラスです。
    /// </summary>
    public class DradaVanControlBase : UserControl, INotifyPropertyChanged
    {
        #region Privat Member

        // プロパティ変更通知用イベントコール
        private PropertyChangedEventHandler propertyChanged;

        // リソースデザイナが使用します｡ 
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The manager this control is subscribed to; the property setter and Dispose keep this
        /// field and the subscriptions in step.
        /// </summary>
        private NordeTecManager aeComponentManager;

        /// <summary>
        /// Key for the AeComponentManagerChanged handlers in the Events list; it is static, so all
        /// instances share one key object, and only its identity matters.
        /// </summary>
        private static readonly object EVENT_AE_COMPONENTMANAGER_CHANGED = new object();
        #endregion

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DradaVanControlBase()
        {
            // Creates the components container disposed in Dispose and sets font-based auto
            // scaling.
            this.InitializeComponent();
        }

        #endregion
        #region Public Property

        /// <summary>
        /// パラメータアタッチ対象となる AE Component Manager を取得/設定します。
        /// </summary>
        [Category("データ")]
        [DefaultValue(null)]
        public virtual NordeTecManager AeComponentManager
        {
            set
            {
                // Assigning the value already held does nothing, so no resubscription happens and
                // AeComponentManagerChanged is not raised again.
                if (this.aeComponentManager != value)
                {
                    // Unsubscribing must come before the field is overwritten; afterwards the old
                    // reference is gone and the old manager would keep calling this control.
                    this.DettachCoreManagerEvents(this.aeComponentManager);

                    this.aeComponentManager = value;

                    // A null value is allowed: the attach method skips null, so assigning null
                    // leaves the control detached from any manager.
                    this.AttachCoreManagerEvents(this.aeComponentManager);

                    // Raised only after the new manager is stored and subscribed, so handlers
                    // reading AeComponentManager see the new value already wired.
                    this.OnAeComponentManagerChanged(EventArgs.Empty);
                }
            }
            get
            {
                return this.aeComponentManager;
            }
        }

        #endregion
        #region Event

        /// <summary>
        /// AeComponentManager プロパティが変更されたときに発生します。
        /// </summary>
        [Category("プロパティ変更")]
        [Description("AeComponentManager プロパティが変更されたときに発生します。")]
        public event EventHandler AeComponentManagerChanged
        {
            // Handlers live in the control's shared EventHandlerList under the static key, so the
            // class needs no delegate field for this event.
            add { this.Events.AddHandler(EVENT_AE_COMPONENTMANAGER_CHANGED, value); }
            remove { this.Events.RemoveHandler(EVENT_AE_COMPONENTMANAGER_CHANGED, value); }
        }

        #endregion

        #region Event process

        /// <summary>
        /// Subscribes thirteen handlers, each forwarding one manager event to a virtual hook; any
        /// event added here must also be removed in the detach method below, or the manager will
        /// keep a reference to this control.
        /// </summary>
        private void AttachCoreManagerEvents(NordeTecManager aeManager)
        {
            if (aeManager != null)
            {
                aeManager.ProjectChanged += new EventHandler(this.aeComponentManager_ProjectChanged);
                aeManager.SourceAdded += new VellaNia.DradaVan.Core.SoundSourceAddedEventHanlder(this.aeComponentManager_SourceAdded);
                aeManager.SourceRemoved += new VellaNia.DradaVan.Core.SoundSourceRemovedEventHanlder(this.aeComponentManager_SourceRemoved);
                aeManager.SourceMoved += new VellaNia.DradaVan.Core.SoundSourceMovedEventHanlder(this.aeComponentManager_SourceMoved);
                aeManager.SoundSourceParamterChanged += new VellaNia.DradaVan.Core.SoundSourceParamterChangedEventHanlder(aeComponentManager_SourceParamterChanged);
                aeManager.SourceLineup += new EventHandler(this.aeComponentManager_SourceLineup);
                aeManager.ItemPropertyChanged += new ItemPropertyChangedEventHandler(this.aeComponentManager_ItemPropertyChanged);
                aeManager.SelectedSoundBankChanged += new EventHandler(this.aeComponentManager_SelectedSoundBankChanged);
                aeManager.TargetTypeChanged += new EventHandler(this.aeComponentManager_TargetChanged);
                aeManager.EncodeFileProgressChanged += new VellaNia.BrireRen.Converters.ZalroLia.AtomEncodeProgressChangedEventHandler(this.aeComponentManager_EncodeFileProgressChanged);
                aeManager.UpdatePropertyAll += new EventHandler(this.aeComponentManager_UpdatePropertyAll);
                aeManager.PlaySoundLocation += new VellaNia.DradaVan.Core.PlaySoundLocationEventHanlder(this.aeComponentManager_PlaySoundLocation);
                aeManager.StopSoundLocation += new EventHandler(aeComponentManager_StopSoundLocation);
            }
        }

        /// <summary>
        /// Removal works with freshly created delegates because delegate equality compares target
        /// and method, so each new delegate matches the one added by the attach method.
        /// </summary>
        private void DettachCoreManagerEvents(NordeTecManager aeManager)
        {
            if (aeManager != null)
            {
                aeManager.ProjectChanged -= new EventHandler(this.aeComponentManager_ProjectChanged);
                aeManager.SourceAdded -= new VellaNia.DradaVan.Core.SoundSourceAddedEventHanlder(this.aeComponentManager_SourceAdded);
                aeManager.SourceRemoved -= new VellaNia.DradaVan.Core.SoundSourceRemovedEventHanlder(this.aeComponentManager_SourceRemoved);
                aeManager.SourceMoved -= new VellaNia.DradaVan.Core.SoundSourceMovedEventHanlder(this.aeComponentManager_SourceMoved);
                aeManager.SoundSourceParamterChanged -= new VellaNia.DradaVan.Core.SoundSourceParamterChangedEventHanlder(aeComponentManager_SourceParamterChanged);
                aeManager.SourceLineup -= new EventHandler(this.aeComponentManager_SourceLineup);
                aeManager.ItemPropertyChanged -= new ItemPropertyChangedEventHandler(this.aeComponentManager_ItemPropertyChanged);
                aeManager.SelectedSoundBankChanged -= new EventHandler(this.aeComponentManager_SelectedSoundBankChanged);
                aeManager.TargetTypeChanged -= new EventHandler(this.aeComponentManager_TargetChanged);
                aeManager.EncodeFileProgressChanged -= new VellaNia.BrireRen.Converters.ZalroLia.AtomEncodeProgressChangedEventHandler(this.aeComponentManager_EncodeFileProgressChanged);
                aeManager.UpdatePropertyAll -= new EventHandler(this.aeComponentManager_UpdatePropertyAll);
                aeManager.PlaySoundLocation -= new VellaNia.DradaVan.Core.PlaySoundLocationEventHanlder(this.aeComponentManager_PlaySoundLocation);
                aeManager.StopSoundLocation -= new EventHandler(aeComponentManager_StopSoundLocation);
            }
        }

        /// <summary>
        /// Each private handler drops the sender (the manager) and passes only the event args to
        /// the matching protected hook.
        /// </summary>
        private void aeComponentManager_ProjectChanged(object sender, EventArgs e)
        {
            this.OnProjectChanged(e);
        }

        private void aeComponentManager_SourceAdded(object sender, VellaNia.DradaVan.Core.SoundSourceAddedEventArgs e)
        {
            this.OnSourceAdded(e);
        }

        private void aeComponentManager_SourceRemoved(object sender, VellaNia.DradaVan.Core.SoundSourceRemovedEventArgs e)
        {
            this.OnSourceRemoved(e);
        }

        private void aeComponentManager_SourceMoved(object sender, VellaNia.DradaVan.Core.SoundSourceMovedEventArgs e)
        {
            this.OnSourceMoved(e);
        }

        private void aeComponentManager_SourceParamterChanged(object sender, VellaNia.DradaVan.Core.SoundSourceParamterChangedEventArgs e)
        {
            this.OnSoundSourceParamterChanged(e);
        }

        private void aeComponentManager_ItemPropertyChanged(object sender, ItemPropertyChangedEventArgs e)
        {
            this.OnItemPropertyChanged(e);
        }

        private void aeComponentManager_SourceLineup(object sender, EventArgs e)
        {
            this.OnSourceLineup(e);
        }

        private void aeComponentManager_SelectedSoundBankChanged(object sender, EventArgs e)
        {
            this.OnSelectedSoundBankChanged(e);
        }

        private void aeComponentManager_TargetChanged(object sender, EventArgs e)
        {
            // The manager's TargetTypeChanged event arrives here and is passed on as
            // OnTargetChanged.
            this.OnTargetChanged(e);
        }

        private void aeComponentManager_EncodeFileProgressChanged(object sender, VellaNia.BrireRen.Converters.ZalroLia.AtomEncodeProgressChangedEventArgs e)
        {
            this.OnEncodeFileProgressChanged(e);
        }

        private void aeComponentManager_UpdatePropertyAll(object sender, EventArgs e)
        {
            this.OnUpdatePropertyAll(e);
        }

        private void aeComponentManager_PlaySoundLocation(object sender, VellaNia.DradaVan.Core.PlaySoundLocationEventArgs e)
        {
            this.OnPlaySoundLocation(e);
        }

        private void aeComponentManager_StopSoundLocation(object sender, EventArgs e)
        {
            this.OnStopSoundLocation(e);
        }

        #endregion

        #region Event generator

        /// <summary>
        /// AeComponentManager プロパティが変更されたときに発生します。
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnAeComponentManagerChanged(EventArgs e)
        {
            // Looks up the combined handler list by key; the lookup yields null when nobody has
            // subscribed, hence the check.
            EventHandler eh = (EventHandler)this.Events[EVENT_AE_COMPONENTMANAGER_CHANGED];

            if (eh != null)
            {
                eh(this, e);
            }
        }

        /// <summary>
        /// The hooks are empty in this class, so overrides do not need to call the base method;
        /// each runs on whatever thread the manager raises its event on.
        /// </summary>
        protected virtual void OnProjectChanged(EventArgs e)
        {
        }

        protected virtual void OnSourceAdded(VellaNia.DradaVan.Core.SoundSourceAddedEventArgs e)
        {
        }

        protected virtual void OnSourceRemoved(VellaNia.DradaVan.Core.SoundSourceRemovedEventArgs e)
        {
        }

        protected virtual void OnSourceMoved(VellaNia.DradaVan.Core.SoundSourceMovedEventArgs e)
        {
        }

        protected virtual void OnSoundSourceParamterChanged(VellaNia.DradaVan.Core.SoundSourceParamterChangedEventArgs e)
        {
        }

        protected virtual void OnSourceLineup(EventArgs e)
        {
        }

        protected virtual void OnItemPropertyChanged(ItemPropertyChangedEventArgs e)
        {
        }

        protected virtual void OnSelectedSoundBankChanged(EventArgs e)
        {
        }

        protected virtual void OnTargetChanged(EventArgs e)
        {
        }

        protected virtual void OnEncodeFileProgressChanged(VellaNia.BrireRen.Converters.ZalroLia.AtomEncodeProgressChangedEventArgs e)
        {
        }

        protected virtual void OnUpdatePropertyAll(EventArgs e)
        {
        }

        protected virtual void OnPlaySoundLocation(VellaNia.DradaVan.Core.PlaySoundLocationEventArgs e)
        {
        }

        protected virtual void OnStopSoundLocation(EventArgs e)
        {
        }

        protected virtual void OnUpdateSourceAll(EventArgs e)
        {
        }

        #endregion

        #region INotifyPropertyChanged の実装

        /// <summary>
        /// property changed event
        /// </summary>
        /// <exclude />
        [Browsable(false)]
        public event PropertyChangedEventHandler PropertyChanged
        {

            // Adds the handler without a lock using a compare-and-swap loop, so concurrent add and
            // remove calls cannot lose each other's changes.
            add

            {

                // Takes a snapshot of the current list; the loop builds a new list from it and
                // publishes that list only if the field still holds the snapshot.
                PropertyChangedEventHandler handler = this.propertyChanged;

                PropertyChangedEventHandler oldValue;

                do

                {

                    oldValue = handler;

                    PropertyChangedEventHandler newValue =
                        (PropertyChangedEventHandler)Delegate.Combine(oldValue, value);

                    // CompareExchange returns the value the field held before the call; if that
                    // equals oldValue the swap took effect, otherwise another thread changed the
                    // field and the loop retries with the returned value, e.g. A snapshot, B
                    // stored by another thread, retry combines B with value.
                    handler = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, newValue, oldValue);

                } while (handler != oldValue);

            }

            remove

            {

                PropertyChangedEventHandler handler = this.propertyChanged;

                PropertyChangedEventHandler oldValue;

                do

                {

                    oldValue = handler;

                    // Delegate.Remove drops the last occurrence of the handler; if the handler is
                    // not in the list the same list comes back, the swap succeeds and nothing
                    // changes.
                    PropertyChangedEventHandler newValue =
                        (PropertyChangedEventHandler)Delegate.Remove(oldValue, value);

                    handler = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, newValue, oldValue);

                } while (handler != oldValue);

            }

        }

        protected void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the field is null and nothing is raised; propertyName is passed
            // on unchecked, so a null or empty name reaches handlers unchanged.
            if (null != this.propertyChanged)
            {
                this.propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The disposing flag is true when Dispose is called from code; only then are managed
            // objects such as the manager subscriptions and the container released.
            if (disposing)
            {
                // Unsubscribes from the current manager so that it stops invoking this disposed
                // control; the field itself is left set.
                this.DettachCoreManagerEvents(this.aeComponentManager);

                if (components != null)
                {
                    components.Dispose();
                }
            }

            // The base class is disposed last, after this class has released its own subscriptions
            // and components.
            base.Dispose(disposing);
        }
    }
}

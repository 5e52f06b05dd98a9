/*
 * Edits the button actions stored on the shapes selected in the active PowerPoint window: page
 * transition, sound effect, output signal, and a message with five attribute/parameter pairs. On
 * load the dialog builds a tree with one node per slide, each tagged with a NodeDataPack that
 * holds the slide and its preview PNG path, and fills the sound list from SoundListDialog. It then
 * reads each selected shape's PAGE, SOUND, OUT_SIGNAL and MESSAGE data into the controls, so the
 * last shape read decides what is shown. OKButton_Click writes the control state back to every
 * selected shape, and ClearButton_Click removes it. Slide previews are exported on demand and
 * deleted when the form closes.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.PowerPoint;

namespace Sellaza
{
    public partial class MultipurposeButtonDialog : Form
    {
        //  スライドツリー、ノード内管理クラス
        private class NodeDataPack
        {
            /// <summary>
            /// Kept so the OK handler can write the slide's SlideID as the jump target and the tree
            /// can export its preview.
            /// </summary>
            public Microsoft.Office.Interop.PowerPoint.Slide mSlide;    //  スライドオブジェクト
            /// <summary>
            /// The path depends only on the slide's Name, so FormClosing can delete every preview
            /// without tracking which ones were exported.
            /// </summary>
            public string mPrevFileName;        // プレビュー用スライド画像パス

            public NodeDataPack(Slide s)
            {
                // The file is Name.png in the output dir. For example, a slide named S1 maps to
                // "<output dir>\S1.png".
                mSlide = s;
                //  プレビューファイル名を作成
                mPrevFileName = System.IO.Path.Combine(Utility.GetOutputDir(), String.Format("{0}.png", mSlide.Name));
            }
        }

        //  SE管理クラス
        private class SoundItem
        {
            public int mId;             //  SEのID
            public string mComment;     //  コンボボックスに表示する文字列

            public SoundItem()
            {
                // Id 0 is also the value an unused slot keeps, which the SOUND lookup in Load must
                // allow for.
                mId = 0;
                mComment = "";
            }
        }

        //  SEのリスト
        SoundItem[] mSoundList = new SoundItem[16];
        //  選択中のスライドノード
        private System.Windows.Forms.TreeNode mSelectedNode;

        //  コンストラクタ
        public MultipurposeButtonDialog()
        {
            // The tree's root node comes from the designer, so SlideTreeView.Nodes[0] exists from
            // here on and the Load, closing and select handlers rely on it.
            InitializeComponent();
        }

        //  ページ切り替えエリアの有効・無効処理
        void PageTransitionEnable()
        {
            //  ラジオボタンの有効・無効
            NextSlideRadioButton.Enabled = PageTransitionCheckBox.Checked;
            PrevSlideRadioButton.Enabled = PageTransitionCheckBox.Checked;
            SpecifiedSlideRadioButton.Enabled = PageTransitionCheckBox.Checked;

            //  ツリー・プレビューの有効・無効
            SlideTreeView.Enabled = PageTransitionCheckBox.Checked;
            // panel1 holds the message text boxes, and MessageTextEnable sets it again afterwards,
            // so in Load its final state follows SendMessageCheckBox.
            panel1.Enabled = PageTransitionCheckBox.Checked;

            // This overrides the tree's Enabled value set above: the tree and preview are usable
            // only when page switching is on and a specific page is chosen.
            if(PageTransitionCheckBox.Checked == true && SpecifiedSlideRadioButton.Checked == true)
            {
                SlideTreeView.Enabled = true;
                SlidePreviewPictureBox.Visible = true;
                SelectedSlideLabel.Visible = true;
            }
            else
            {
                //  スライドツリービュー
                SlideTreeView.Enabled = false;
                //  プレビュー画像
                SlidePreviewPictureBox.Visible = false;
                //  現在選択中のスライドラベル
                SelectedSlideLabel.Visible = false;
            }
        }

        // メッセージ送信エリアの有効・無効処理
        void MessageTextEnable()
        {
            //  ラベルの有効・無効
            label3.Enabled = SendMessageCheckBox.Checked;
            label4.Enabled = SendMessageCheckBox.Checked;

            //  テキストボックスの有効・無効
            panel1.Enabled = SendMessageCheckBox.Checked;

            //  テキストボックスの有効・無効
            AttributeTextBox1.Enabled = SendMessageCheckBox.Checked;
            // Each box is switched on its own as well as through panel1, so they follow
            // SendMessageCheckBox even when panel1's state was set by the other helper.
            AttributeTextBox2.Enabled = SendMessageCheckBox.Checked;
            AttributeTextBox3.Enabled = SendMessageCheckBox.Checked;
            AttributeTextBox5.Enabled = SendMessageCheckBox.Checked;
            AttributeTextBox4.Enabled = SendMessageCheckBox.Checked;
            ParamTextBox1.Enabled = SendMessageCheckBox.Checked;
            ParamTextBox2.Enabled = SendMessageCheckBox.Checked;
            ParamTextBox3.Enabled = SendMessageCheckBox.Checked;
            ParamTextBox5.Enabled = SendMessageCheckBox.Checked;
            ParamTextBox4.Enabled = SendMessageCheckBox.Checked;
        }

        // SE一覧くくりつけ
        int CreateSoundList()
        {
            //  SEのリスト項目、ファイル名、再生時間
            string name = "";
            string file = "";
            string time = "";
            //  有効なIDの数
            int num = 0;

            //  コンボボックスをクリア
            SEComboBox.Items.Clear();

            //  SEマスタファイルからリストを読み込む
            for (int id = 0; id < 16; id++)
            {
                //  ID番目の要素を初期化
                mSoundList[id] = new SoundItem();
                SoundListDialog.GetSoundListData(id.ToString(), ref name, ref file, ref time);
                // The list is packed: only ids with a file get a slot, so a combo index equals a
                // mSoundList index, not a sound id.
                if (!String.IsNullOrEmpty(file))
                {
                    //  数値の前に空白を入れ、ID付きのコメントを作る
                    String comment = "[";
                    // Ids below 10 get a leading space so the labels line up, for example id 3
                    // gives "[ 3] name" and id 12 gives "[12] name".
                    if (id < 10)
                    {
                        comment += " ";
                    }
                    comment += id.ToString() + "] " + name;

                    //  SEリストに追加
                    mSoundList[num].mId = id;
                    // num is never larger than id, so slot num was already created in this or an
                    // earlier pass, and resetting slot id never clears a filled slot. For example,
                    // with files only for ids 3 and 7, slot 0 gets id 3 and slot 1 gets id 7.
                    mSoundList[num].mComment = comment;  //  コンボボックスに表示する項目
                    SEComboBox.Items.Add(mSoundList[num].mComment);

                    //  使用しているSEの数をカウント
                    num++;
                }
            }

            //  SEが１つも登録されていないとき
            if (num == 0)
            {
                // The placeholder keeps the combo non-empty, so setting SelectedIndex to 0 in Load
                // cannot go out of range. The count returned stays 0, so the sound controls are
                // disabled.
                SEComboBox.Items.Add("なし");
            }

            return num;
        }

        //  ダイアログの読み込み
        private void MultipurposeButtonDialog_Load(object sender, EventArgs e)
        {
            // Windows[1] is the first window of the presentation, as COM collections start at 1.
            // Every selected shape is read from this selection later in the method.
            Selection slctn = Globals.Main.Application.ActivePresentation.Windows[1].Selection;
            //  スライドの総数
            int sn = 0;
            // Makes the first slide the default target and preview when no shape names a valid
            // page.
            Boolean first = true;
            
            try{
                //  スライドの全情報を取得し、ツリービューへ登録する
                System.Windows.Forms.TreeNode rootNode = SlideTreeView.Nodes[0];
                rootNode.Text = "ページ名";
                foreach (Slide s in Globals.Main.Application.ActivePresentation.Slides)
                {
                    System.Windows.Forms.TreeNode topNode = new System.Windows.Forms.TreeNode();
                    NodeDataPack ndp = new NodeDataPack(s);

                    // The label shows the 1-based slide position and the slide name, for example
                    // "2. Slide3". The same text appears in SelectedSlideLabel.
                    topNode.Text = s.SlideIndex + ". " + s.Name;
                    //  プレビュー用のデータを追加
                    topNode.Tag = ndp;
                    rootNode.Nodes.Add(topNode);

                    sn++;
                    if(first)
                    {
                        //  最初に登録中のスライドを選択スライドにする
                        mSelectedNode = topNode;
                        first = false;
                    }
                }

                //  SEをコンボボックスに登録
                if(CreateSoundList() < 1)
                {
                    // With no registered sounds the sound option cannot be turned on, so the OK
                    // handler never indexes an empty list.
                    SECheckBox.Enabled = false;
                    SEComboBox.Enabled = false;
                }

                //  SEを0番目にセット
                SEComboBox.SelectedIndex = 0;

                //  選択中のオブジェクトから、コメント情報を読み込み（最後に指定の物を選択しておく）
                foreach (Shape shp in slctn.ShapeRange)
                {
                    // A copy is needed because a foreach variable cannot be passed by ref to the
                    // SellazaShape helpers.
                    Shape tmpshp = shp;
                    string mStr;

                    // *** ページ切り替え ***
                    if (SellazaShape.HasAttributeData("PAGE", tmpshp) == true)
                    {
                        PageTransitionCheckBox.Checked = true;

                        //  'type'で次へ・前へ・指定を区別する
                        mStr = SellazaShape.GetAttributeParam("PAGE", "type", ref tmpshp);

                        //  ページ切り替えが「遷移」のとき
                        if (mStr == "transition")
                        {
                            // dst is "next", "prev", empty, or a slide's SlideID written by the OK
                            // handler. Any other text makes int.Parse throw, which sends control
                            // to the catch below.
                            mStr = SellazaShape.GetAttributeParam("PAGE", "dst", ref tmpshp);

                            //  適切なページが見つかったとき（初期値）
                            Boolean found = false;

                            switch (mStr)
                            {
                                case "next":
                                    //  次へ
                                    NextSlideRadioButton.Checked = true;
                                    break;
                                case "prev":
                                    //  前へ
                                    PrevSlideRadioButton.Checked = true;
                                    break;
                                // An empty value is read as the default "next".
                                case "":
                                    //  次へ
                                    NextSlideRadioButton.Checked = true;
                                    break;
                                default:
                                    // The value is matched against SlideID, not the position in
                                    // the tree, so the target stays correct after slides are
                                    // reordered.
                                    int id = int.Parse(mStr);
                                    SpecifiedSlideRadioButton.Checked = true;

                                    //  同じスライドIDのツリー要素を検索して、選択したことにする
                                    foreach (System.Windows.Forms.TreeNode node in SlideTreeView.Nodes[0].Nodes)
                                    {
                                        if (node.Tag != null)
                                        {
                                            NodeDataPack ndp = (NodeDataPack)node.Tag;
                                            if (id == ndp.mSlide.SlideID)
                                            {
                                                //  ツリー上でも選択されていたことにする
                                                mSelectedNode = node;
                                                SlideTreeView.SelectedNode = mSelectedNode;
                                                found = true;
                                                break;
                                            }
                                        }
                                    }
                                    // When the stored slide no longer exists, the shape itself is
                                    // changed back to "next" during loading, even if the dialog is
                                    // later cancelled.
                                    if (found == false)
                                    {
                                        //  該当するページが存在しない
                                        //  初期設定に戻す
                                        NextSlideRadioButton.Checked = true;
                                        SellazaShape.AddAttributeParam("PAGE", "dst", "next", ref tmpshp);
                                    }
                                    break;
                            }
                        }
                    }

                    // 効果音
                    if (SellazaShape.HasAttributeData("SOUND", tmpshp) == true)
                    {
                        // The stored value is a sound id. It is turned into a combo index by
                        // searching the packed list.
                        int id = int.Parse(SellazaShape.GetAttributeParam("SOUND", "id", ref tmpshp));
                        int selectIndex = 0;
                        // Unused slots keep id 0, so a stored id 0 that is not registered can
                        // match a slot past the end of the list. For example, with two sounds,
                        // index 2 matches, and the check below then falls back to 0. If nothing
                        // matches at all, index 0 is kept.
                        for (int index = 0; index < 16; index++)
                        {
                            if(mSoundList[index].mId == id)
                            {
                                selectIndex = index;
                                break;
                            }
                        }
                        //  リストに登録した数を超えているとき
                        if(selectIndex >= SEComboBox.Items.Count)
                        {
                            selectIndex = 0;
                        }
                        SEComboBox.SelectedIndex = selectIndex;
                        SECheckBox.Checked = true;
                    }

                    // 出力信号
                    //  ※毎回初期化
                    OutputComboBox.SelectedIndex = 0;
                    // The output combo is reset to its first entry for every shape, so a shape
                    // without output data does not keep the previous shape's LED.
                    if (SellazaShape.HasAttributeData("OUT_SIGNAL", tmpshp))
                    {
                        int led = int.Parse(SellazaShape.GetAttributeParam("OUT_SIGNAL", "led", ref tmpshp));
                        int state = int.Parse(SellazaShape.GetAttributeParam("OUT_SIGNAL", "out", ref tmpshp));

                        // Values other than 0, 1 or 2 leave the radio buttons unchanged, which is
                        // ON from the designer or whatever an earlier shape set.
                        switch(state)
                        {
                            case 0:
                                OutputOffRadioButton.Checked = true;
                                break;
                            case 1:
                                OutputOnRadioButton.Checked = true;
                                break;
                            case 2:
                                OutputToggleRadioButton.Checked = true;
                                break;
                        }
                        // The stored led value is used directly as a combo index (0 to 2). Any
                        // other number throws, which sends control to the catch below.
                        OutputComboBox.SelectedIndex = led;
                        OutputCheckBox.Checked = true;
                    }

                    // メッセージ送信
                    if(SellazaShape.HasAttributeData("MESSAGE", tmpshp))
                    {
                        // The name is restored even when "unuse" is set, because the OK handler
                        // always writes it.
                        NameTextBox.Text = SellazaShape.GetAttributeParam("MESSAGE", "element", ref tmpshp);
                        //  「使わない」フラグが立っていないとき
                        if (SellazaShape.GetAttributeParam("MESSAGE", "unuse", ref tmpshp) != "1")
                        {
                            // With unuse set to "1" the stored text is not loaded, so the boxes
                            // keep their designer defaults and the message stays off.
                            SendMessageCheckBox.Checked = true;

                            AttributeTextBox1.Text = SellazaShape.GetAttributeParam("MESSAGE", "attr1", ref tmpshp);
                            AttributeTextBox2.Text = SellazaShape.GetAttributeParam("MESSAGE", "attr2", ref tmpshp);
                            AttributeTextBox3.Text = SellazaShape.GetAttributeParam("MESSAGE", "attr3", ref tmpshp);
                            AttributeTextBox4.Text = SellazaShape.GetAttributeParam("MESSAGE", "attr4", ref tmpshp);
                            AttributeTextBox5.Text = SellazaShape.GetAttributeParam("MESSAGE", "attr5", ref tmpshp);

                            ParamTextBox1.Text = SellazaShape.GetAttributeParam("MESSAGE", "param1", ref tmpshp);
                            ParamTextBox2.Text = SellazaShape.GetAttributeParam("MESSAGE", "param2", ref tmpshp);
                            ParamTextBox3.Text = SellazaShape.GetAttributeParam("MESSAGE", "param3", ref tmpshp);
                            ParamTextBox4.Text = SellazaShape.GetAttributeParam("MESSAGE", "param4", ref tmpshp);
                            ParamTextBox5.Text = SellazaShape.GetAttributeParam("MESSAGE", "param5", ref tmpshp);
                        }
                        // Clearing is offered only when a selected shape already has MESSAGE data,
                        // which the OK handler writes on every save.
                        ClearButton.Enabled = true;
                    }
                }

                //  プレビュー画像を作成
                if (sn > 0)
                {
                    //  選択中のスライドのプレビューを表示（デフォルトは0番目のスライド）
                    NodeDataPack ndp = (NodeDataPack)mSelectedNode.Tag;
                    // The preview is exported at the picture box's client size (320 by 200 from
                    // the designer), so it fits without scaling.
                    Size s = SlidePreviewPictureBox.ClientSize;

                    // スライドの画像を作成する
                    ndp.mSlide.Export(ndp.mPrevFileName, "png", s.Width, s.Height);
                    //  画像を表示する
                    SlidePreviewPictureBox.ImageLocation = ndp.mPrevFileName;
                    //  選択中のスライド
                    SelectedSlideLabel.Text = "【" + mSelectedNode.Text + "】";
                }

                //  スライドツリーすべて開く
                SlideTreeView.ExpandAll();
                // Runs after all restoring, because the radio button handlers fired while loading
                // ignore PageTransitionCheckBox. This brings the tree and preview back in line
                // with both controls.
                PageTransitionEnable();
                MessageTextEnable();
            }
            catch (Exception ex)
            {
                // Every failure during loading, including parse errors from shape data and no
                // shape selected, ends up here: it is shown and the dialog is not opened.
                Utility.DispError(ex, "ダイアログ生成中にエラーが発生しました。");
                // Close raises FormClosing as well, so any previews already exported are deleted.
                Close();
            }
        }

        //  ダイアログが閉じられたとき
        private void MultipurposeButtonDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            //  作成した画像ファイルをすべて削除
            foreach (System.Windows.Forms.TreeNode node in SlideTreeView.Nodes[0].Nodes)
            {
                // The loop covers the slide nodes only and skips any without a Tag. File.Delete
                // does not throw for a file that was never exported.
                if (node.Tag != null)
                {
                    NodeDataPack ndp = (NodeDataPack)node.Tag;
                    // Each preview is deleted once per slide node. A preview is exported only when
                    // its file is missing, so the next opening exports it again.
                    System.IO.File.Delete(ndp.mPrevFileName);
                }
            }

        }

        //  グループの設定
        private void OKButton_Click(object sender, EventArgs e)
        {
            //  アクティブなオブジェクトのスタイル
            Selection slctn = Globals.Main.Application.ActivePresentation.Windows[1].Selection;

            try
            {
                // The same control values are written to every selected shape, so a
                // multi-selection is given one shared configuration.
                foreach (Shape shp in slctn.ShapeRange)
                {
                    Shape tmpshp = shp;

                    // 多目的ボタン
                    SellazaShape.RemoveShapeEffectElement(ref tmpshp);
                    // Any earlier effect is removed first, so the shape is marked as a button and
                    // nothing else.
                    SellazaShape.AddAttributeParam("SHAPE", "effect", "button", ref tmpshp);

                    //  項目名（メッセージを使わない場合でも付けて、項目の区分にする）
                    SellazaShape.AddAttributeParam("MESSAGE", "element", NameTextBox.Text, ref tmpshp);

                    //  ページ切り替え
                    if (PageTransitionCheckBox.Checked == true)
                    {
                        //  選択中の遷移先情報
                        NodeDataPack ndp = (NodeDataPack)mSelectedNode.Tag;
                        // Every branch writes type "transition". Only dst differs: "next", "prev",
                        // or the SlideID of the node chosen in the tree, in the form Load parses
                        // back.
                        if (NextSlideRadioButton.Checked)
                        {
                            SellazaShape.AddAttributeParam("PAGE", "type", "transition", ref tmpshp);
                            SellazaShape.AddAttributeParam("PAGE", "dst", "next", ref tmpshp);
                        }
                        else if (PrevSlideRadioButton.Checked)
                        {
                            SellazaShape.AddAttributeParam("PAGE", "type", "transition", ref tmpshp);
                            SellazaShape.AddAttributeParam("PAGE", "dst", "prev", ref tmpshp);
                        }
                        else if (SpecifiedSlideRadioButton.Checked)
                        {
                            SellazaShape.AddAttributeParam("PAGE", "type", "transition", ref tmpshp);
                            SellazaShape.AddAttributeParam("PAGE", "dst", ndp.mSlide.SlideID.ToString(), ref tmpshp);
                        }
                        else
                        {
                            SellazaShape.AddAttributeParam("PAGE", "type", "transition", ref tmpshp);
                            SellazaShape.AddAttributeParam("PAGE", "dst", "next", ref tmpshp);
                        }
                    }

                    // 効果音
                    if (SECheckBox.Checked == true)
                    {
                        // SelectedIndex indexes the packed list, so this writes the real sound id.
                        // For example, with sounds 3 and 7, index 1 writes "7".
                        SellazaShape.AddAttributeParam("SOUND", "id", mSoundList[SEComboBox.SelectedIndex].mId.ToString(), ref tmpshp);
                    }

                    // 出力信号
                    if (OutputCheckBox.Checked == true)
                    {
                        // The LED index and the out codes (1 for ON, 0 for OFF, 2 for toggle)
                        // match what Load parses back.
                        SellazaShape.AddAttributeParam("OUT_SIGNAL", "led", OutputComboBox.SelectedIndex.ToString(), ref tmpshp);
                        if (OutputOnRadioButton.Checked == true)
                        {
                            SellazaShape.AddAttributeParam("OUT_SIGNAL", "out", "1", ref tmpshp);
                        }
                        else if (OutputOffRadioButton.Checked == true)
                        {
                            SellazaShape.AddAttributeParam("OUT_SIGNAL", "out", "0", ref tmpshp);
                        }
                        else if (OutputToggleRadioButton.Checked == true)
                        {
                            SellazaShape.AddAttributeParam("OUT_SIGNAL", "out", "2", ref tmpshp);
                        }
                    }

                    // メッセージ送信
                    if (SendMessageCheckBox.Checked == false)
                    {
                        //  フラグを立てる（削除しない。万一、復活させたい時のため）
                        SellazaShape.AddAttributeParam("MESSAGE", "unuse", "1", ref tmpshp);
                    }
                    else
                    {
                        SellazaShape.AddAttributeParam("MESSAGE", "attr1", AttributeTextBox1.Text, ref tmpshp);
                        SellazaShape.AddAttributeParam("MESSAGE", "attr2", AttributeTextBox2.Text, ref tmpshp);
                        SellazaShape.AddAttributeParam("MESSAGE", "attr3", AttributeTextBox3.Text, ref tmpshp);
                        SellazaShape.AddAttributeParam("MESSAGE", "attr4", AttributeTextBox4.Text, ref tmpshp);
                        SellazaShape.AddAttributeParam("MESSAGE", "attr5", AttributeTextBox5.Text, ref tmpshp);
                        SellazaShape.AddAttributeParam("MESSAGE", "param1", ParamTextBox1.Text, ref tmpshp);
                        SellazaShape.AddAttributeParam("MESSAGE", "param2", ParamTextBox2.Text, ref tmpshp);
                        SellazaShape.AddAttributeParam("MESSAGE", "param3", ParamTextBox3.Text, ref tmpshp);
                        SellazaShape.AddAttributeParam("MESSAGE", "param4", ParamTextBox4.Text, ref tmpshp);
                        SellazaShape.AddAttributeParam("MESSAGE", "param5", ParamTextBox5.Text, ref tmpshp);
                    }
                }

                //  ダイアログを閉じる
                this.Close();
            }
            catch (Exception ex)
            {
                // The dialog closes only when every shape was written. On an error, shapes before
                // the failing one keep their new data and the error goes to Utility.ThrowError.
                Utility.ThrowError("スライド用のコメント生成時にエラーが発生しました。", ex);
            }
        }

        //  設定の解除
        private void ClearButton_Click(object sender, EventArgs e)
        {
            //  アクティブなオブジェクトのスタイル
            Selection slctn = Globals.Main.Application.ActivePresentation.Windows[1].Selection;

            try
            {
                // Nothing is removed unless the user confirms, and the dialog stays open on
                // cancel.
                if (MessageBox.Show("ボタン動作の設定を解除しますか？", "設定の解除", MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    foreach (Shape shp in slctn.ShapeRange)
                    {
                        Shape tmpshp = shp;
                        //  コメント情報の削除
                        SellazaShape.RemoveAttributeParam("SHAPE", "effect", ref tmpshp);
                        // PAGE, MESSAGE and OUT_SIGNAL are removed as whole elements, and "effect"
                        // is removed as a single parameter of SHAPE.
                        SellazaShape.RemoveElement("PAGE", ref tmpshp);
                        SellazaShape.RemoveElement("MESSAGE", ref tmpshp);
                        SellazaShape.RemoveElement("OUT_SIGNAL", ref tmpshp);
                    }
                    //  ダイアログを閉じる
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                Utility.DispCaution(ex);
            }
        }

        //  キャンセル
        private void CancelButton_Click(object sender, EventArgs e)
        {
            //  ダイアログを閉じる
            this.Close();
        }

        //  スライドツリーの項目が別の項目へ移動しようとしたとき（クリック時）
        private void SlideTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The root node has no Tag, so selecting it must return before the cast below.
            if (SlideTreeView.SelectedNode.Equals(SlideTreeView.Nodes[0]))
            {
                return;
            }

            //  選択中のノードを保持
            mSelectedNode = SlideTreeView.SelectedNode;

            //  選択中のスライドのプレビューを表示
            NodeDataPack ndp = (NodeDataPack)mSelectedNode.Tag;
            // Each preview is exported once and reused on later selections until FormClosing
            // deletes it.
            if (System.IO.File.Exists(ndp.mPrevFileName) == false)
            {
                Size s = SlidePreviewPictureBox.ClientSize;
                // スライドの画像を作成する
                ndp.mSlide.Export(ndp.mPrevFileName, "png", s.Width, s.Height);
            }
            //  画像を読み込む
            SlidePreviewPictureBox.ImageLocation = ndp.mPrevFileName;

            //  選択したノードの名前を出力
            SelectedSlideLabel.Text = "【" + mSelectedNode.Text + "】";
        }

        //  ページ遷移イベントのチェックが付け外しされたとき
        private void PageTransitionCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            PageTransitionEnable();
        }

        //  「次へ」ラジオボタンが外されたとき
        private void NextSlideRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            //  次へのときは無効に
            SlideTreeView.Enabled = false;
            // These handlers ignore Checked and fire for the button that loses its check as well
            // as the one that gains it, so the final state follows whichever event is raised last.
            SlidePreviewPictureBox.Visible = false;
            SelectedSlideLabel.Visible = false;
        }

        //  「前へ」ラジオボタンが外されたとき
        private void PrevSlideRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            //  前へのときは無効に
            SlideTreeView.Enabled = false;
            SlidePreviewPictureBox.Visible = false;
            SelectedSlideLabel.Visible = false;
        }

        //  「指定」ラジオボタンが外されたとき
        private void SpecifiedSlideRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            //  指定したページを選択時のみ有効にする
            SlideTreeView.Enabled = true;
            // This enables the tree even while PageTransitionCheckBox is off. Only
            // PageTransitionEnable checks both controls.
            SlidePreviewPictureBox.Visible = true;
            SelectedSlideLabel.Visible = true;
        }

        //  メッセージ送信イベントのチェックがされたとき
        private void SendMessageCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            MessageTextEnable();
        }

        //  SEチェックボックスが外されたとき
        private void SECheckBox_CheckedChanged(object sender, EventArgs e)
        {
            //  コンボボックスの有効・無効を切り替え
            SEComboBox.Enabled = SECheckBox.Checked;
        }

        //  出力信号チェックボックスが外されたとき
        private void GpioCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            //  出力LEDラベル・コンボボックスの有効・無効を切り替え
            label2.Enabled = OutputCheckBox.Checked;
            // Enables the LED label, target combo and state radio buttons together, so the output
            // settings can be edited only while the output option is checked.
            OutputComboBox.Enabled = OutputCheckBox.Checked;

            //  ラジオボタンの有効・無効を切り替え
            OutputOnRadioButton.Enabled = OutputCheckBox.Checked;
            OutputOffRadioButton.Enabled = OutputCheckBox.Checked;
            OutputToggleRadioButton.Enabled = OutputCheckBox.Checked;
        }
    }
}

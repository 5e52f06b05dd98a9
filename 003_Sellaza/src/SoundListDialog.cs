/*
 * Lets the user edit a list of sixteen sound entries and stores them in the active presentation as
 * custom XML parts with the root SellazaSoundList and the attributes id, comment, file and tag.
 * SoundListDialog_Load fills the control arrays and loads each entry through GetSoundListData. The
 * Ref buttons, file drops and comment Leave handlers edit the rows. OKButton_Click deletes the old
 * parts, imports the file of each changed row under a new GUID tag and writes one part per id.
 * ClearButton_Click removes every part along with its data. Every handler that indexes aComment or
 * aFileName depends on Load having filled those arrays first.
 */
using System.Linq;
using System.Windows.Forms;

namespace Sellaza
{
    public partial class SoundListDialog : Form
    {
        //-Uメンバ設定用
        Microsoft.Office.Interop.PowerPoint.Shape shp;

        //--コントロール配列・設定値
        private TextBox[] aComment = new TextBox[LIST_NUM];
        /// <summary>
        /// Holds the file-name text boxes by row index. Like aComment, it is filled in
        /// SoundListDialog_Load rather than in the constructor, so its entries stay null until the
        /// form has loaded.
        /// </summary>
        private TextBox[] aFileName = new TextBox[LIST_NUM];
        /// <summary>
        /// Holds the file value of each row as last stored. OKButton_Click compares it with the
        /// text box text to decide whether a row changed, so a row is re-imported only when the two
        /// strings differ.
        /// </summary>
        private string[] aDefaultFileName = new string[LIST_NUM];
        /// <summary>
        /// Holds, per row, the tag that names the row's embedded file data. It is empty when the
        /// row has no data, and OKButton_Click sets it to a new GUID string when it imports a file.
        /// </summary>
        private string[] aTag = new string[LIST_NUM];

        //-コンストラクタ
        public SoundListDialog()
        {
            // The designer fields must exist before the drag handlers below are attached to them.
            InitializeComponent();

            //--ドラッグドロップイベント発行設定
            FileNameTextBox0.DragEnter += new DragEventHandler(FileNameTextBox_DragEnter);
            // All sixteen boxes share one DragEnter handler, because it only checks the data
            // format. AllowDrop is already set on each box in the designer.
            FileNameTextBox1.DragEnter += new DragEventHandler(FileNameTextBox_DragEnter);
            FileNameTextBox2.DragEnter += new DragEventHandler(FileNameTextBox_DragEnter);
            FileNameTextBox3.DragEnter += new DragEventHandler(FileNameTextBox_DragEnter);
            FileNameTextBox4.DragEnter += new DragEventHandler(FileNameTextBox_DragEnter);
            FileNameTextBox5.DragEnter += new DragEventHandler(FileNameTextBox_DragEnter);
            FileNameTextBox6.DragEnter += new DragEventHandler(FileNameTextBox_DragEnter);
            FileNameTextBox7.DragEnter += new DragEventHandler(FileNameTextBox_DragEnter);
            FileNameTextBox8.DragEnter += new DragEventHandler(FileNameTextBox_DragEnter);
            FileNameTextBox9.DragEnter += new DragEventHandler(FileNameTextBox_DragEnter);
            FileNameTextBox10.DragEnter += new DragEventHandler(FileNameTextBox_DragEnter);
            FileNameTextBox11.DragEnter += new DragEventHandler(FileNameTextBox_DragEnter);
            FileNameTextBox12.DragEnter += new DragEventHandler(FileNameTextBox_DragEnter);
            FileNameTextBox13.DragEnter += new DragEventHandler(FileNameTextBox_DragEnter);
            FileNameTextBox14.DragEnter += new DragEventHandler(FileNameTextBox_DragEnter);
            FileNameTextBox15.DragEnter += new DragEventHandler(FileNameTextBox_DragEnter);

            // Each DragDrop handler is bound to a single row because it writes to a fixed index of
            // aFileName.
            FileNameTextBox0.DragDrop += new DragEventHandler(FileNameTextBox0_DragDrop);
            FileNameTextBox1.DragDrop += new DragEventHandler(FileNameTextBox1_DragDrop);
            FileNameTextBox2.DragDrop += new DragEventHandler(FileNameTextBox2_DragDrop);
            FileNameTextBox3.DragDrop += new DragEventHandler(FileNameTextBox3_DragDrop);
            FileNameTextBox4.DragDrop += new DragEventHandler(FileNameTextBox4_DragDrop);
            FileNameTextBox5.DragDrop += new DragEventHandler(FileNameTextBox5_DragDrop);
            FileNameTextBox6.DragDrop += new DragEventHandler(FileNameTextBox6_DragDrop);
            FileNameTextBox7.DragDrop += new DragEventHandler(FileNameTextBox7_DragDrop);
            FileNameTextBox8.DragDrop += new DragEventHandler(FileNameTextBox8_DragDrop);
            FileNameTextBox9.DragDrop += new DragEventHandler(FileNameTextBox9_DragDrop);
            FileNameTextBox10.DragDrop += new DragEventHandler(FileNameTextBox10_DragDrop);
            FileNameTextBox11.DragDrop += new DragEventHandler(FileNameTextBox11_DragDrop);
            FileNameTextBox12.DragDrop += new DragEventHandler(FileNameTextBox12_DragDrop);
            FileNameTextBox13.DragDrop += new DragEventHandler(FileNameTextBox13_DragDrop);
            FileNameTextBox14.DragDrop += new DragEventHandler(FileNameTextBox14_DragDrop);
            FileNameTextBox15.DragDrop += new DragEventHandler(FileNameTextBox15_DragDrop);
        }

        //-表示
        private void SoundListDialog_Load(object sender, System.EventArgs e)
        {
            // 現在のスライドの取得
            Microsoft.Office.Interop.PowerPoint.Slide slide = Globals.Main.Application.ActivePresentation.Slides[1];

            //--Oコントロール配列登録
            aComment[0] = CommentTextBox0;
            // Index i matches the number shown in the row's label and the id attribute written to
            // XML, so CommentTextBox3 and FileNameTextBox3 both belong to id "3".
            aComment[1] = CommentTextBox1;
            aComment[2] = CommentTextBox2;
            aComment[3] = CommentTextBox3;
            aComment[4] = CommentTextBox4;
            aComment[5] = CommentTextBox5;
            aComment[6] = CommentTextBox6;
            aComment[7] = CommentTextBox7;
            aComment[8] = CommentTextBox8;
            aComment[9] = CommentTextBox9;
            aComment[10] = CommentTextBox10;
            aComment[11] = CommentTextBox11;
            aComment[12] = CommentTextBox12;
            aComment[13] = CommentTextBox13;
            aComment[14] = CommentTextBox14;
            aComment[15] = CommentTextBox15;

            aFileName[0] = FileNameTextBox0;
            aFileName[1] = FileNameTextBox1;
            aFileName[2] = FileNameTextBox2;
            aFileName[3] = FileNameTextBox3;
            aFileName[4] = FileNameTextBox4;
            aFileName[5] = FileNameTextBox5;
            aFileName[6] = FileNameTextBox6;
            aFileName[7] = FileNameTextBox7;
            aFileName[8] = FileNameTextBox8;
            aFileName[9] = FileNameTextBox9;
            aFileName[10] = FileNameTextBox10;
            aFileName[11] = FileNameTextBox11;
            aFileName[12] = FileNameTextBox12;
            aFileName[13] = FileNameTextBox13;
            aFileName[14] = FileNameTextBox14;
            aFileName[15] = FileNameTextBox15;

            try
            {
                // Shapesがない場合の挙動（ここではcatch内で無視）
                int num = slide.Shapes.Count;
            }

            catch
            {
                //-無視（Shapesがなく、ShapesIndexエラーが発生した際に起動する。）
            }

            //-CustomXMLのサウンドリスト→フォームデータ設定処理
            try
            {
                // 宣言
                string comment = "";
                // These locals are passed by ref and reused for each row. GetSoundListData clears
                // them on every call, so no value carries over from one row to the next.
                string file = "";
                string tag = "";

                // Runs once for each id from "0" to "15", in the same order OKButton_Click later
                // writes them.
                for (int i = 0; i < LIST_NUM; i++)
                {
                    // A row with no stored part comes back with comment "Sound" plus the id and
                    // with an empty file and tag. For example, id 4 yields "Sound4", "" and "".
                    GetSoundListData(i.ToString(), ref comment, ref file, ref tag);

                    aComment[i].Text = comment;
                    aFileName[i].Text = file;
                    // The stored value is kept before the next step may replace the displayed
                    // text, so OK compares against what was saved and not against what is shown.
                    aDefaultFileName[i] = file;
                    aTag[i] = tag;
                    // With no tag there is no embedded data, so the file value is resolved against
                    // the folder of the active presentation and the absolute path is displayed.
                    // The row then counts as changed on OK whenever that displayed path differs
                    // from the stored value.
                    if (string.IsNullOrEmpty(tag))
                    {
                        aFileName[i].Text = Utility.GetAbsolutePath(Globals.Main.Application.ActivePresentation.Path, file);
                    }
                    // Clear starts disabled in the designer and is enabled as soon as any row has
                    // a stored file name.
                    if (ClearButton.Enabled == false && string.IsNullOrEmpty(file) == false)
                    {
                        ClearButton.Enabled = true;
                    }
                }
            }
            // 処理例外処理
            catch (System.Exception ex)
            {
                // If this is reached partway through the loop, the remaining rows keep their
                // designer text. Their aDefaultFileName and aTag entries stay null.
                Utility.DispCaution(ex);
            }
        }

        /// <summary>
        /// Removes every part whose root is SellazaSoundList. With delete_xml true it also deletes
        /// the embedded data named by each part's tag. OK passes false because it deletes changed
        /// attachments itself and then re-adds all sixteen parts. Clear passes true.
        /// </summary>
        private void DeleteSoundListData(bool delete_xml)
        {
            try
            {
                // XMLファイルのパース
                System.Xml.XmlDocument xmldoc = new System.Xml.XmlDocument();
                // The parts are copied into a list first because part.Delete removes items from
                // the collection being walked.
                foreach (Microsoft.Office.Core.CustomXMLPart part in Globals.Main.Application.ActivePresentation.CustomXMLParts.Cast<Microsoft.Office.Core.CustomXMLPart>().ToList())
                {
                    // One XmlDocument is reused for every part, and LoadXml replaces its content
                    // on each pass.
                    xmldoc.LoadXml(part.XML);
                    if (xmldoc.DocumentElement.Name == "SellazaSoundList")
                    {
                        // 値の取得
                        string tag = "";
                        try
                        {
                            // When the tag attribute is missing, GetNamedItem returns null and the
                            // exception is swallowed, so tag stays empty and no data is deleted
                            // for that part.
                            tag = xmldoc.DocumentElement.Attributes.GetNamedItem("tag").Value;
                        }
                        catch (System.Exception)
                        {
                        }

                        // アタッチメントの削除
                        if (delete_xml && !string.IsNullOrEmpty(tag))
                        {
                            // The embedded data is removed before the XML part that names it,
                            // while the tag is still known.
                            Utility.DeleteDataFromCustomXML(Globals.Main.Application.ActivePresentation, tag);
                        }

                        // CustomXMLの削除
                        part.Delete();
                    }
                }
            }
            // 処理例外処理
            catch (System.Exception e)
            {
                // An exception ends the loop. Parts already deleted stay deleted and later ones
                // remain.
                Utility.DispCaution(e);
            }
        }

        /// <summary>
        /// Takes the first part whose root is SellazaSoundList and whose id equals the given id. A
        /// part without an id, comment or file attribute throws, which is reported through
        /// DispCaution. The outputs then keep whatever was set before the throw.
        /// </summary>
        public static void GetSoundListData(string id, ref string comment, ref string file, ref string tag)
        {
            // The outputs are reset first, so callers get empty values even when no part matches.
            comment = "";
            file = "";
            tag = "";
            try
            {
                // XMLファイルのパース
                System.Xml.XmlDocument xmldoc = new System.Xml.XmlDocument();
                // Unlike DeleteSoundListData, this walks the live collection directly because
                // nothing is removed here.
                foreach (Microsoft.Office.Core.CustomXMLPart part in Globals.Main.Application.ActivePresentation.CustomXMLParts)
                {
                    xmldoc.LoadXml(part.XML);
                    // The id is compared as text, so the argument must be in the same form
                    // OKButton_Click writes, such as "7" and not "07".
                    if (xmldoc.DocumentElement.Name == "SellazaSoundList" && xmldoc.DocumentElement.Attributes.GetNamedItem("id").Value == id)
                    {
                        // 値の取得
                        comment = xmldoc.DocumentElement.Attributes.GetNamedItem("comment").Value;
                        file = xmldoc.DocumentElement.Attributes.GetNamedItem("file").Value;
                        try
                        {
                            // The tag attribute is optional. Without it, tag stays empty and the
                            // caller treats file as a path.
                            tag = xmldoc.DocumentElement.Attributes.GetNamedItem("tag").Value;
                        }
                        catch (System.Exception)
                        {
                        }
                        // The first matching part wins. Any later part with the same id is
                        // ignored.
                        break;
                    }
                }

                //--データがない時、初期値設定
                if (string.IsNullOrEmpty(comment))
                {
                    // This default applies both when no part matched and when the stored comment
                    // is empty, and it is the same value TextBox_Leave restores.
                    comment = "Sound" + id;
                }
            }
            // 処理例外処理
            catch (System.Exception e)
            {
                // The exception is reported and not thrown, so SoundListDialog_Load keeps going
                // with whatever outputs were set.
                Utility.DispCaution(e);
            }
        }

        /// <summary>
        /// Saves all sixteen rows. It removes every stored part without touching the data,
        /// re-imports only the rows whose file text changed, then adds one fresh part per id and
        /// closes.
        /// </summary>
        private void OKButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The progress dialog is shown before any work starts and is passed into
                // ImportToCustomXML, which reports import progress through it.
                ProgressDialog pd = new ProgressDialog();
                pd.Show();
                pd.InitBar(100, 1, "サウンドファイルのインポート");
                pd.SetMessage("初期化中");
                pd.Refresh();

                // サウンドリストの削除
                DeleteSoundListData(false);
                // All parts were deleted just before this loop and each pass adds one, so a
                // finished loop leaves exactly one part for each id from 0 to 15.
                for (int i = 0; i < LIST_NUM; i++)
                {
                    pd.SetMessage("ファイル検索中");
                    pd.Refresh();

                    // Unchanged rows keep their tag and their embedded data. Only a changed row
                    // loses its old data and, if it is not empty, gets a new import.
                    if (aFileName[i].Text != aDefaultFileName[i])
                    {
                        // アタッチメントの削除
                        if (string.IsNullOrEmpty(aTag[i]) == false)
                        {
                            // The old data is removed whether the row is being cleared or
                            // replaced, so a replaced file never leaves its previous data behind.
                            Utility.DeleteDataFromCustomXML(Globals.Main.Application.ActivePresentation, aTag[i]);
                        }

                        //--ファイル名正常チェック
                        if (string.IsNullOrEmpty(aFileName[i].Text))
                        {
                            // An emptied row is stored with file="" and tag="". A filled row gets
                            // a new GUID tag, has its file imported under that tag, and keeps only
                            // the file name as its stored value.
                            aTag[i] = "";
                            aDefaultFileName[i] = "";
                        }
                        else
                        {
                            //--ファイル名追加
                            aTag[i] = System.Guid.NewGuid().ToString();
                            // ファイルデータのインポート
                            Utility.ImportToCustomXML(Globals.Main.Application.ActivePresentation, aTag[i], "", aFileName[i].Text, pd);
                            //--ディレクトリ部除去処理
                            string[] afile = aFileName[i].Text.Split('\\', '/');
                            // Only the file name is stored, so "C:\snd\bell.wav" becomes
                            // "bell.wav". A path with no backslash or slash is kept whole.
                            aDefaultFileName[i] = afile[afile.GetLength(0) - 1];
                        }
                    }

                    // CustomXMLへの登録
                    string xml = "<SellazaSoundList id=\"" + i + "\" comment=\"" + System.Security.SecurityElement.Escape(aComment[i].Text) + "\" file=\"" + System.Security.SecurityElement.Escape(aDefaultFileName[i]) + "\" tag=\"" + aTag[i] + "\" />";
                    // The comment and the file name are escaped for XML attributes. The tag is a
                    // GUID, or the value read at load, and the id is the loop index. Example:
                    // id="2" comment="Bell" file="bell.wav" tag="<guid>".
                    Globals.Main.Application.ActivePresentation.CustomXMLParts.Add(xml);
                }
                // The dialog closes only after every row has been written.
                pd.FinishBar();
                pd.Dispose();

                //--サウンドリストダイアログを非表示
                this.Close();
            }
            // 処理例外処理
            catch (System.Exception ex)
            {
                // On an exception the form stays open. Parts and imports completed before the
                // failure remain in the presentation.
                Utility.DispCaution(ex);
            }
        }

        /// <summary>
        /// Closes without writing anything, so all edits made in the form are discarded.
        /// </summary>
        private void CancelButton_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void ClearButton_Click(object sender, System.EventArgs e)
        {
            // 処理例外処理
            try
            {
                // Nothing is deleted unless the user confirms with OK. On OK, every
                // SellazaSoundList part and the data named by its tag are removed.
                if (System.Windows.Forms.MessageBox.Show("サウンドリストの設定を解除しますか？", "設定の解除",
                                    System.Windows.Forms.MessageBoxButtons.OKCancel,
                                    System.Windows.Forms.MessageBoxIcon.None) == System.Windows.Forms.DialogResult.OK)
                {
                    // サウンドリスト削除
                    DeleteSoundListData(true);

                    //--サウンドリストダイアログを非表示
                    this.Close();
                }
            }
            // 処理例外処理
            catch (System.Exception ex)
            {
                Utility.DispCaution(ex);
            }
        }

        /// <summary>
        /// Opens the Office file picker for row Number, starting in the last folder used or in
        /// SellazaPath\Template. When the picker returns -1, meaning a file was chosen, it puts the
        /// first selected path into the row's text box and saves that file's folder for the next
        /// call.
        /// </summary>
        private void RefFileName(int Number)
        {
            // 宣言
            // ファイルダイアログ値の受け取り
            Microsoft.Office.Core.FileDialog fd = null;
            // The dialog comes from the host application's FileDialog collection, so its settings
            // are reset here before each use.
            fd = Globals.Main.Application.FileDialog[Microsoft.Office.Core.MsoFileDialogType.msoFileDialogFilePicker];

            fd.Title = "サウンドファイル選択";
            // Clearing the filters lets the picker list files of every type.
            fd.Filters.Clear();

            // 初期表示にて、最後に選択したフォルダを表示する。
            fd.InitialFileName = SellazaIni.GetExternalDataPathFromFile();
            // With no saved folder, the picker starts in the Template folder under SellazaPath.
            if (string.IsNullOrEmpty(fd.InitialFileName))
            {
                // iniファイルの指定場所が捉えられない場合、テンプレートファイルのディレクトリ位置を利用する。
                fd.InitialFileName = Sellaza.SellazaPath + "\\Template";
            }
            else
            {
                // The saved value is used as the start location only when it is not an existing
                // file. A saved file path also falls back to the Template folder.
                if (System.IO.File.Exists(fd.InitialFileName))
                {
                    // iniファイルの指定場所がファイルの場合、テンプレートファイルのディレクトリ位置を利用する。
                    fd.InitialFileName = Sellaza.SellazaPath + "\\Template"; ;
                }
            }

            //＜ファイル選択ダイアログの表示＞
            if (fd.Show() == -1)
            {
                //＜選択されたファイル名の先頭を設定＞
                aFileName[Number].Text = fd.SelectedItems.Cast<string>().ToArray()[0];

                //＜今回使ったフォルダーを保管＞
                SellazaIni.SetExternalDataPathToFile(System.IO.Path.GetDirectoryName(aFileName[Number].Text));
            }
        }

        /// <summary>
        /// Each Ref button handler just passes its own row index to RefFileName.
        /// </summary>
        private void RefButton0_Click(object sender, System.EventArgs e)
        {
            RefFileName(0);
        }
        private void RefButton1_Click(object sender, System.EventArgs e)
        {
            RefFileName(1);
        }
        private void RefButton2_Click(object sender, System.EventArgs e)
        {
            RefFileName(2);
        }
        private void RefButton3_Click(object sender, System.EventArgs e)
        {
            RefFileName(3);
        }
        private void RefButton4_Click(object sender, System.EventArgs e)
        {
            RefFileName(4);
        }
        private void RefButton5_Click(object sender, System.EventArgs e)
        {
            RefFileName(5);
        }
        private void RefButton6_Click(object sender, System.EventArgs e)
        {
            RefFileName(6);
        }
        private void RefButton7_Click(object sender, System.EventArgs e)
        {
            RefFileName(7);
        }
        private void RefButton8_Click(object sender, System.EventArgs e)
        {
            RefFileName(8);
        }
        private void RefButton9_Click(object sender, System.EventArgs e)
        {
            RefFileName(9);
        }
        private void RefButton10_Click(object sender, System.EventArgs e)
        {
            RefFileName(10);
        }
        private void RefButton11_Click(object sender, System.EventArgs e)
        {
            RefFileName(11);
        }
        private void RefButton12_Click(object sender, System.EventArgs e)
        {
            RefFileName(12);
        }
        private void RefButton13_Click(object sender, System.EventArgs e)
        {
            RefFileName(13);
        }
        private void RefButton14_Click(object sender, System.EventArgs e)
        {
            RefFileName(14);
        }
        /// <summary>
        /// The last row, index 15, is the upper end of LIST_NUM.
        /// </summary>
        private void RefButton15_Click(object sender, System.EventArgs e)
        {
            RefFileName(15);
        }

        //-ドラッグドロップイベント発行機能
        private void FileNameTextBox_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops get the Copy effect. Any other data leaves the effect at None, so
            // the drop is refused.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
        }
        private void FileNameTextBox0_DragDrop(object sender, DragEventArgs e)
        {
            //--ドラッグアンドドロップされたファイル名を配列に格納
            string[] s = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            // Only the first dropped path is used, and any further files are ignored. The text
            // changes immediately, but nothing is imported until OK.
            aFileName[0].Text = s[0];
        }
        private void FileNameTextBox1_DragDrop(object sender, DragEventArgs e)
        {
            //--ドラッグアンドドロップされたファイル名を配列に格納
            string[] s = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            aFileName[1].Text = s[0];
        }
        private void FileNameTextBox2_DragDrop(object sender, DragEventArgs e)
        {
            //--ドラッグアンドドロップされたファイル名を配列に格納
            string[] s = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            aFileName[2].Text = s[0];
        }
        private void FileNameTextBox3_DragDrop(object sender, DragEventArgs e)
        {
            //--ドラッグアンドドロップされたファイル名を配列に格納
            string[] s = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            aFileName[3].Text = s[0];
        }
        private void FileNameTextBox4_DragDrop(object sender, DragEventArgs e)
        {
            //--ドラッグアンドドロップされたファイル名を配列に格納
            string[] s = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            aFileName[4].Text = s[0];
        }
        private void FileNameTextBox5_DragDrop(object sender, DragEventArgs e)
        {
            //--ドラッグアンドドロップされたファイル名を配列に格納
            string[] s = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            aFileName[5].Text = s[0];
        }
        private void FileNameTextBox6_DragDrop(object sender, DragEventArgs e)
        {
            //--ドラッグアンドドロップされたファイル名を配列に格納
            string[] s = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            aFileName[6].Text = s[0];
        }
        private void FileNameTextBox7_DragDrop(object sender, DragEventArgs e)
        {
            //--ドラッグアンドドロップされたファイル名を配列に格納
            string[] s = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            aFileName[7].Text = s[0];
        }
        private void FileNameTextBox8_DragDrop(object sender, DragEventArgs e)
        {
            //--ドラッグアンドドロップされたファイル名を配列に格納
            string[] s = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            aFileName[8].Text = s[0];
        }
        private void FileNameTextBox9_DragDrop(object sender, DragEventArgs e)
        {
            //--ドラッグアンドドロップされたファイル名を配列に格納
            string[] s = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            aFileName[9].Text = s[0];
        }
        private void FileNameTextBox10_DragDrop(object sender, DragEventArgs e)
        {
            //--ドラッグアンドドロップされたファイル名を配列に格納
            string[] s = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            aFileName[10].Text = s[0];
        }
        private void FileNameTextBox11_DragDrop(object sender, DragEventArgs e)
        {
            //--ドラッグアンドドロップされたファイル名を配列に格納
            string[] s = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            aFileName[11].Text = s[0];
        }
        private void FileNameTextBox12_DragDrop(object sender, DragEventArgs e)
        {
            //--ドラッグアンドドロップされたファイル名を配列に格納
            string[] s = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            aFileName[12].Text = s[0];
        }
        private void FileNameTextBox13_DragDrop(object sender, DragEventArgs e)
        {
            //--ドラッグアンドドロップされたファイル名を配列に格納
            string[] s = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            aFileName[13].Text = s[0];
        }
        private void FileNameTextBox14_DragDrop(object sender, DragEventArgs e)
        {
            //--ドラッグアンドドロップされたファイル名を配列に格納
            string[] s = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            aFileName[14].Text = s[0];
        }
        private void FileNameTextBox15_DragDrop(object sender, DragEventArgs e)
        {
            //--ドラッグアンドドロップされたファイル名を配列に格納
            string[] s = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            // It sets the text the same way RefFileName does, so OK handles a dropped file and a
            // picked file alike.
            aFileName[15].Text = s[0];
        }

        /// <summary>
        /// Puts back the default comment when a comment box is left empty. For example, clearing
        /// row 12 and leaving it restores "Sound12".
        /// </summary>
        private void TextBox_Leave(int Number)
        {
            // コメントが空白の場合、"Sound"+番号を設定
            if (string.IsNullOrEmpty(aComment[Number].Text))
            {
                aComment[Number].Text = "Sound" + Number;
            }
        }

        /// <summary>
        /// Each Leave handler passes its own row index to TextBox_Leave.
        /// </summary>
        private void CommentTextBox0_Leave(object sender, System.EventArgs e)
        {
            TextBox_Leave(0);
        }
        private void CommentTextBox1_Leave(object sender, System.EventArgs e)
        {
            TextBox_Leave(1);
        }
        private void CommentTextBox2_Leave(object sender, System.EventArgs e)
        {
            TextBox_Leave(2);
        }
        private void CommentTextBox3_Leave(object sender, System.EventArgs e)
        {
            TextBox_Leave(3);
        }
        private void CommentTextBox4_Leave(object sender, System.EventArgs e)
        {
            TextBox_Leave(4);
        }
        private void CommentTextBox5_Leave(object sender, System.EventArgs e)
        {
            TextBox_Leave(5);
        }
        private void CommentTextBox6_Leave(object sender, System.EventArgs e)
        {
            TextBox_Leave(6);
        }
        private void CommentTextBox7_Leave(object sender, System.EventArgs e)
        {
            TextBox_Leave(7);
        }
        private void CommentTextBox8_Leave(object sender, System.EventArgs e)
        {
            TextBox_Leave(8);
        }
        private void CommentTextBox9_Leave(object sender, System.EventArgs e)
        {
            TextBox_Leave(9);
        }
        private void CommentTextBox10_Leave(object sender, System.EventArgs e)
        {
            TextBox_Leave(10);
        }
        private void CommentTextBox11_Leave(object sender, System.EventArgs e)
        {
            TextBox_Leave(11);
        }
        private void CommentTextBox12_Leave(object sender, System.EventArgs e)
        {
            TextBox_Leave(12);
        }
        private void CommentTextBox13_Leave(object sender, System.EventArgs e)
        {
            TextBox_Leave(13);
        }
        private void CommentTextBox14_Leave(object sender, System.EventArgs e)
        {
            TextBox_Leave(14);
        }
        private void CommentTextBox15_Leave(object sender, System.EventArgs e)
        {
            // The last comment box is bound here, completing the mapping for indexes 0 through 15.
            TextBox_Leave(15);
        }
    }
}

/*
 * Loads an exported slide document (.ape, XML), lists its standard slides with their
 * parameter-control and number items, and sends 256-byte command files to a host and port taken
 * from application settings; a dropped .aeb file is sent as is. A file reaches OpenApeFile either
 * from the constructor or from a drop. OpenApeFile fills _my_doc and TransNameList, and AddLists
 * then fills ParamList and NumList together with their parallel min/max lists. The selection
 * handlers copy those bounds into the track bars. Each Set, Auto, camera or page button clears the
 * shared _command buffer, fills a few bytes, writes send.cmd with _SaveCommand and passes that
 * path to _TransferFile. Connect, transfer and drop all share _client, which is non-null only
 * while a connection is in use.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using System.Diagnostics;

namespace StradaEmb
{
    public partial class StradaEmb : Form
    {
        /// <summary>
        /// Holds the path of the last dropped file; only PannelMain_DragDrop writes it.
        /// </summary>
        private string _input_file = "";

        /// <summary>
        /// Parallel to ParamList.Items: entry i holds the range for the item at index i, and
        /// _nummin/_nummax do the same for NumList. AddLists rebuilds all four, and the selection
        /// and おまかせ handlers index them by list position, so each must stay the same length as its
        /// list.
        /// </summary>
        private List<int> _parammin = new List<int>();
        private List<int> _parammax = new List<int>();
        private List<int> _nummin = new List<int>();
        private List<int> _nummax = new List<int>();

        /// <summary>
        /// The optional ape_file lets a caller open an APE file at start; with the default empty
        /// string the form starts with empty lists.
        /// </summary>
        public StradaEmb(string ape_file="")
        {
            Debug.WriteLine("Strada Embedded Boot.");
            InitializeComponent();
            PannelMain.AllowDrop = true;

            if (!String.IsNullOrEmpty(ape_file))
            {
                OpenApeFile(ape_file);
            }
        }

        /// <summary>
        /// フォーム・アンロード時
        /// </summary>
        private void StradaEmb_FormClosed(object sender, FormClosedEventArgs e)
        {
            _close();
        }

        // 接続時
        private void OnConnected(EventArgs e)
        {
        }

        // 受信デリゲート
        private delegate void ReceiveDelegate(object sender, string e);
        // 切断時
        private void OnDisconnected(object sender, EventArgs e)
        {
            // Invoke runs only when the callback arrives on a thread other than the UI thread; a
            // call made on the UI thread itself does nothing here.
            if (this.InvokeRequired)
            {
                this.Invoke(new DisconnectedDelegate(Disconnected), new object[] { sender, e });
            }
        }
        // 切断デリゲート★Disconnectedは接続スレッドからのコールバック//スレッド間コールバック
        private delegate void DisconnectedDelegate(object sender, EventArgs e);
        private void Disconnected(object sender, EventArgs e)
        {
        }

        // 受信デリゲート
        private void OnReceiveData(object sender, string e)
        {
            // As in OnDisconnected, the data reaches ReceiveData on the UI thread only when the
            // call comes from another thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new ReceiveDelegate(ReceiveData), new object[] { sender, e });
            }
        }
        /// <summary>
        /// 変数
        /// </summary>
        private string _host = Properties.Settings.Default.Host;
        /// <summary>
        /// Host and port are read once from application settings when the form is created, and
        /// every connection uses them.
        /// </summary>
        private int _port = Properties.Settings.Default.Port;
        /// <summary>
        /// Starts with the directory separator because it is appended straight to the directory path.
        /// </summary>
        private string _sendfile = Path.DirectorySeparatorChar + "send.cmd";
        /// <summary>
        /// Serves as the busy flag. ButtonConnect_Click, _TransferFile and PannelMain_DragDrop each
        /// return at once while it is set.
        /// </summary>
        TcpClient _client = null;
        private void ReceiveData(object sender, string e)
        {
        }

        /// <summary>
        /// 閉じる
        /// </summary>
        private void _close()
        {
            // Setting the field to null after Dispose is what clears the busy state that the other
            // handlers check.
            if (_client != null)
            {
                _client.Dispose();
                _client = null;
            }
        }

        /// <summary>
        /// 接続ボタン
        /// </summary>
        private void ButtonConnect_Click(object sender, EventArgs e)
        {
            // A click made while a connection is open is ignored.
            if (_client != null)
            {
                return;
            }
            try
            {
                TextRecv.Text = "";
                TextRecv.BackColor = SystemColors.Control;

                // A new client is built for each attempt because _close disposes the old one in
                // finally.
                _client = new TcpClient();
                _client.OnConnected += new TcpClient.ConnectedEventHandler(OnConnected);
                _client.OnDisconnected += new TcpClient.DisconnectedEventHandler(OnDisconnected);
                _client.OnReceiveData += new TcpClient.ReceiveEventHandler(OnReceiveData);

                Debug.WriteLine("TEST START");
                TextRecv.Text = "Conecting...";
                _client.Connect(_host, _port);

                Debug.WriteLine("TEST SEND");
                TextRecv.Text = "Sending...";
                _client.SendTest();

                // 戻ってくるまでブロック
                Debug.WriteLine("TEST RECEIVED");
                // Reaching this line means Connect and SendTest both returned without throwing;
                // any exception from either goes to the catch and shows the failure colour
                // instead.
                TextRecv.Text = "Succeeded.";
                TextRecv.BackColor = Color.FromArgb(200, 255, 255);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                TextRecv.Text = "Connection Failed.";
                TextRecv.BackColor = Color.FromArgb(255, 200, 255);
            }
            finally
            {
                // finally runs on success and on failure, so the client is always released. The
                // one-second Sleep runs on the UI thread, and the form does not respond during it.
                _close();
                System.Threading.Thread.Sleep(1000);
            }
        }

        // ファイルドラッグ
        private void PannelMain_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops get the Copy effect; any other data leaves the effect at None, so
            // the drop is refused.
            if (e.Data.GetDataPresent(DataFormats.FileDrop)) e.Effect = DragDropEffects.Copy;
        }

        /// <summary>
        /// OpenApeFile replaces this document, and AddLists, GetParamNum and GetNumberNum all read
        /// it.
        /// </summary>
        XmlDocument _my_doc = new XmlDocument();

        /// <summary>
        /// パラレル・数値リストを再構築
        /// </summary>
        private void AddLists(string page)
        {
            // Pages are 1-based text: callers pass SelectedIndex + 1, so "0" means no slide is
            // selected. It counts the "standard" slides in the order TransNameList lists them; a
            // SLIDE's page attribute numbers every slide of the presentation, so it can differ.
            if (page == "0")
            {
                return;
            }

            XmlNode node, node2, node3, node4, top;
            bool exist;
            int exist_num;
            int standard = 0;

            node = null;
            node2 = null;
            node3 = null;
            node4 = null;
            exist = false;
            exist_num = 0;
            // Each list is cleared together with its min and max lists, so their indexes stay
            // aligned.
            ParamList.BeginUpdate();
            ParamList.Items.Clear();
            _parammin.Clear();
            _parammax.Clear();
            NumList.BeginUpdate();
            NumList.Items.Clear();
            _nummin.Clear();
            _nummax.Clear();

            // Only a top-level EXPORTED_SELLAZA element is searched. With no slides listed,
            // node4 stays null and both lists are left empty.
            top = _my_doc.FirstChild;
            while (top != null)
            {
                if (top.Name == "EXPORTED_SELLAZA")
                {
                    if (TransNameList.Items.Count > 0)
                    {
                        node4 = top.FirstChild;
                    }
                    break;
                }
                top = top.NextSibling;
            }

            while (node4 != null)
            {
                if (node4.Name == "SLIDE")
                {
                    // The pre-increment runs only for standard slides, because && stops at a
                    // failed type test. For example, with slides standard, another type, standard,
                    // page "2" matches the third SLIDE element.
                    if (((XmlElement)node4).GetAttribute("type") == "standard" && (++standard).ToString() == page)
                    {
                        node = node4.FirstChild;

                        while (node != null)
                        {
                            if (node.Name == "SHAPE")
                            {
                                if (((XmlElement)node).GetAttribute("effect") == "param_ctrl")
                                {
                                    node2 = node.FirstChild;

                                    while (node2 != null)
                                    {
                                        if (node2.Name == "PARAMETER_CONTROL")
                                        {
                                            // Names are compared as strings with the items already
                                            // added, so a name that appears in several shapes
                                            // becomes a single entry.
                                            exist = false; // 既に加わっているか
                                            for (exist_num = 0; exist_num < ParamList.Items.Count; exist_num++)
                                            {
                                                if (ParamList.Items[exist_num].ToString() == ((XmlElement)node2).GetAttribute("name"))
                                                {
                                                    exist = true; // 既に含まれていた
                                                    break;
                                                }
                                            }

                                            if (exist)
                                            {	// 既に含まれていたら最大値最少値を調整する
                                                // Merging widens the range. For example, entries
                                                // 10..50 and then 0..80 with the same name give
                                                // 0..80.
                                                if (_parammin[exist_num] > int.Parse(((XmlElement)node2).GetAttribute("p_min")))
                                                {
                                                    _parammin[exist_num] = int.Parse(((XmlElement)node2).GetAttribute("p_min"));
                                                }
                                                if (_parammax[exist_num] < int.Parse(((XmlElement)node2).GetAttribute("p_max")))
                                                {
                                                    _parammax[exist_num] = int.Parse(((XmlElement)node2).GetAttribute("p_max"));
                                                }
                                            }
                                            else
                                            {
                                                ParamList.Items.Add(((XmlElement)node2).GetAttribute("name"));

                                                _parammin.Add(int.Parse(((XmlElement)node2).GetAttribute("p_min")));
                                                if (_parammin.Count == 1)
                                                {
                                                    // Only the first entry's bounds are shown here.
                                                    // Selecting index 0 at the end raises
                                                    // SelectedIndexChanged, which shows them again and
                                                    // also sets the track bar.
                                                    ParamMin.Text = _parammin[0].ToString();
                                                }

                                                _parammax.Add(int.Parse(((XmlElement)node2).GetAttribute("p_max")));
                                                if (_parammax.Count == 1)
                                                {
                                                    ParamMax.Text = _parammax[0].ToString();
                                                }
                                            }
                                            // Only the first PARAMETER_CONTROL child of each
                                            // param_ctrl shape is read; any later one in the same
                                            // shape is skipped.
                                            break;
                                        }
                                        node2 = node2.NextSibling;
                                    }
                                }

                                // A shape is checked for both its effect and its type. Number
                                // items come only from the first child and are not merged by name,
                                // so a repeated name appears twice.
                                if (((XmlElement)node).GetAttribute("type") == "number")
                                {
                                    node3 = node.FirstChild;

                                    if (node3.Name == "NUMBER")
                                    {
                                        NumList.Items.Add(((XmlElement)node3).GetAttribute("name"));

                                        _nummin.Add(int.Parse(((XmlElement)node3).GetAttribute("min")));
                                        if (_nummin.Count == 1)
                                        {
                                            NumMin.Text = _nummin[0].ToString();
                                        }

                                        _nummax.Add(int.Parse(((XmlElement)node3).GetAttribute("max")));
                                        if (_nummax.Count == 1)
                                        {
                                            NumMax.Text = _nummax[0].ToString();
                                        }
                                    }

                                }
                            }
                            node = node.NextSibling;
                        }
                    }
                }
                node4 = node4.NextSibling;
            }
            ParamList.EndUpdate();
            // The list was just cleared, so its index was -1, and setting 0 raises
            // SelectedIndexChanged to load the range. With no entries, the min, max and value
            // boxes keep their previous text.
            if (ParamList.Items.Count > 0)
            {
                ParamList.SelectedIndex = 0;
            }

            NumList.EndUpdate();
            if (NumList.Items.Count > 0)
            {
                NumList.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// APEファイル取り込み
        /// </summary>
        private void OpenApeFile(string ApeFileName)
        {
            try
            {
                _my_doc = new XmlDocument();
                _my_doc.Load(ApeFileName);

                TransNameList.BeginUpdate();
                TransNameList.Items.Clear();

                // GetElementsByTagName finds SLIDE elements at any depth in document order, while
                // AddLists walks only the direct children of EXPORTED_SELLAZA; the two agree only
                // when the slides sit there.
                XmlNodeList xmlnodes = _my_doc.GetElementsByTagName("SLIDE");
                foreach (XmlNode xmlnode in xmlnodes)
                {
                    if (((XmlElement)xmlnode).GetAttribute("type") == "standard")
                    {
                        TransNameList.Items.Add(((XmlElement)xmlnode).GetAttribute("name"));
                    }
                }

                TransNameList.EndUpdate();
                // With no standard slides, SelectedIndex stays -1, so AddLists receives "0" and
                // returns without clearing the parameter and number lists.
                if (TransNameList.Items.Count > 0)
                {
                    TransNameList.SelectedIndex = 0;
                }

                // パラレル・数値リストを再構築
                AddLists((TransNameList.SelectedIndex + 1).ToString());
            }
            catch
            {
                // Any exception from loading, parsing or the element casts shows this one message,
                // and TransNameList keeps whatever was added before the failure.
                MessageBox.Show("ファイルの読み込みに失敗しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // ドラッグ・アンド・ドロップ・ファイル名取得
        private void PannelMain_DragDrop(object sender, DragEventArgs e)
        {
            // Drops are ignored while a connection is in use.
            if (_client != null)
            {
                return;
            }

            // When several files are dropped, only the first is used.
            _input_file = ((string[])e.Data.GetData(DataFormats.FileDrop))[0];
            // The comparison is case-sensitive, so a file ending in ".AEB" matches neither branch
            // and the drop does nothing.
            if (Path.GetExtension(_input_file) == ".aeb")
            {
                _TransferFile(_input_file);
            }
            else if (Path.GetExtension(_input_file) == ".ape")
            {
                // AEBに変換していないAPEファイルの場合
                OpenApeFile(_input_file);
            }
        }
        /// <summary>
        /// Connects, passes FileName to the client's Send, and reports the result in TextRecv;
        /// every command button reuses it with the send.cmd path. A call made while a connection is
        /// open returns without sending anything.
        /// </summary>
        public void _TransferFile(string FileName)
        {
            if (_client != null)
            {
                return;
            }
            try
            {
                TextRecv.Text = "";
                TextRecv.BackColor = SystemColors.Control;

                _client = new TcpClient();
                _client.OnConnected += new TcpClient.ConnectedEventHandler(OnConnected);
                _client.OnDisconnected += new TcpClient.DisconnectedEventHandler(OnDisconnected);
                _client.OnReceiveData += new TcpClient.ReceiveEventHandler(OnReceiveData);

                Debug.WriteLine("TRANSFER START");
                TextRecv.Text = "Conecting...";
                _client.Connect(_host, _port);

                Debug.WriteLine("TRANSFER SEND");
                TextRecv.Text = "Sending...";
                _client.Send(FileName);

                // 戻ってくるまでブロック
                Debug.WriteLine("TRANSFER RECEIVED");
                TextRecv.Text = "Succeeded.";
                TextRecv.BackColor = Color.FromArgb(200, 255, 255);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                TextRecv.Text = "Connection Failed.";
                TextRecv.BackColor = Color.FromArgb(255, 200, 255);
            }
            finally
            {
                _close();
                // This pause also runs on the UI thread, so each send blocks the form for at least
                // 100 ms.
                System.Threading.Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Shared command buffer: byte 0 is the command code, byte 1 its target and byte 2 its
        /// value, and the rest stay zero. Each sender clears it first so that bytes from an earlier
        /// command do not carry into the next.
        /// </summary>
        byte[] _command = new byte[256];

        /// <summary>
        /// Command codes 0x01 to 0x04 go in byte 0; the camera on/off values go in byte 1.
        /// </summary>
        byte _CMD_CAMERA = 0x01;
        byte _PARAM_CAMERA_ON = 0x01;
        byte _PARAM_CAMERA_OFF = 0x00;

        byte _CMD_CHANGE_SLIDE = 0x02;

        byte _CMD_PARAM_CTRL = 0x03;

        byte _CMD_NUMBER = 0x04;

        public void _ClearCommand()
        {
            // Zeroes all 256 bytes, whatever the previous command left.
            for (int i = 0; i < _command.Length; i++)
            {
                _command[i] = 0;
            }
        }
        /// <summary>
        /// Creates the Sellaza\StradaEmb folder under the user's Documents folder one level at a
        /// time if it is missing.
        /// </summary>
        public static string GetOutputDir()
        {
            string localdir;
            // SpecialFolder.Personal is the user's Documents folder.
            localdir = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "Sellaza");
            if (!Directory.Exists(localdir))
            {
                Directory.CreateDirectory(localdir);
            }

            localdir = Path.Combine(localdir, "StradaEmb");
            if (!Directory.Exists(localdir))
            {
                Directory.CreateDirectory(localdir);
            }

            return localdir;
        }

        public void _SaveCommand()
        {
            // FileMode.Create overwrites any previous send.cmd, and all 256 bytes are written each
            // time, so the file always has the same length.
            System.IO.FileStream fs = new System.IO.FileStream(GetOutputDir() + _sendfile, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            fs.Write(_command, 0, _command.Length);
            fs.Close();
        }

        private void CameraON_Click(object sender, EventArgs e)
        {
            _ClearCommand();
            // Camera ON produces 0x01 0x01 followed by 254 zero bytes; OFF differs only in byte 1.
            _command[0] = _CMD_CAMERA;
            _command[1] = _PARAM_CAMERA_ON;
            _SaveCommand();
            _TransferFile(GetOutputDir() + _sendfile);
        }

        private void CameraOFF_Click(object sender, EventArgs e)
        {
            _ClearCommand();
            _command[0] = _CMD_CAMERA;
            _command[1] = _PARAM_CAMERA_OFF;
            _SaveCommand();
            _TransferFile(GetOutputDir() + _sendfile);
        }

        private void TransPage_Click(object sender, EventArgs e)
        {
            if (TransNameList.Items.Count == 0)
            {
                return;
            }

            _ClearCommand();
            _command[0] = _CMD_CHANGE_SLIDE;
            // Byte 1 is the zero-based position in TransNameList, for example 0 for the first
            // standard slide, while AddLists below takes the same slide as 1-based text.
            _command[1] = byte.Parse(TransNameList.SelectedIndex.ToString());
            _SaveCommand();
            _TransferFile(GetOutputDir() + _sendfile);

            // パラレル・数値リストを再構築
            AddLists((TransNameList.SelectedIndex + 1).ToString());
        }

        /// <summary>
        /// Name (or 設定画面Description) からパラメータ番号を探す
        /// </summary>
        private int GetParamNum(string Name)
        {
            XmlNode node = null;
            XmlNode node2 = null;
            XmlNode node3 = null;
            XmlNode top = null;
            int page;

            top = _my_doc.FirstChild;
            while (top != null)
            {
                if (top.Name == "EXPORTED_SELLAZA")
                {
                    // This is the same lookup as in AddLists: when TransNameList is empty the walk
                    // is skipped and the result is 0.
                    if (TransNameList.Items.Count > 0)
                    {
                        node3 = top.FirstChild;
                    }
                    break;
                }
                top = top.NextSibling;
            }

            // The counter counts controls, not pages. It runs over every SLIDE of any type and
            // every PARAMETER_CONTROL child of each param_ctrl shape, giving a document-wide
            // index. For example, if slide one holds A and B and slide two holds C, C gives 2. An
            // unknown name also gives 0, the same as the first control.
            page = 0;
            while (node3 != null)
            {
                if (node3.Name == "SLIDE")
                {
                    node = node3.FirstChild;

                    while (node != null)
                    {
                        if (node.Name == "SHAPE")
                        {
                            if (((XmlElement)node).GetAttribute("effect") == "param_ctrl")
                            {
                                node2 = node.FirstChild;

                                while (node2 != null)
                                {
                                    if (node2.Name == "PARAMETER_CONTROL")
                                    {
                                        if (Name == ((XmlElement)node2).GetAttribute("name"))
                                        {
                                            return (page);
                                        }
                                        page++;
                                    }
                                    node2 = node2.NextSibling;
                                }
                            }
                        }
                        node = node.NextSibling;
                    }
                }
                node3 = node3.NextSibling;
            }

            return (0);
        }

        // リストで選択項目切り替え
        private void ParamList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // For an entry of 10..50, both boxes show its bounds, and the track bar and ParamParam
            // start at 10.
            ParamMin.Text = _parammin[ParamList.SelectedIndex].ToString();
            ParamMax.Text = _parammax[ParamList.SelectedIndex].ToString();
            ParamTrack.Minimum = _parammin[ParamList.SelectedIndex];
            ParamTrack.Maximum = _parammax[ParamList.SelectedIndex];
            ParamTrack.Value = ParamTrack.Minimum;
            ParamParam.Text = ParamMin.Text;
        }
        private void ParamSet_Click(object sender, EventArgs e)
        {
            if (ParamList.Items.Count == 0)
            {
                return;
            }

            _ClearCommand();
            _command[0] = _CMD_PARAM_CTRL;
            // Byte 1 is the document-wide index from GetParamNum, not the item's position in
            // ParamList.
            _command[1] = (byte)GetParamNum(ParamList.SelectedItem.ToString());
            // byte.TryParse accepts only whole numbers from 0 to 255.
            byte value;
            // The value is checked after bytes 0 and 1 are written. When it is rejected, nothing
            // is saved or sent, and those bytes stay in the buffer until the next _ClearCommand.
            if (!byte.TryParse(ParamParam.Text.ToString(), out value))
            {
                MessageBox.Show("値は0から255の整数で入力してください。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            _command[2] = value;
            _SaveCommand();
            _TransferFile(GetOutputDir() + _sendfile);

        }
        private void ParamAuto_Click(object sender, EventArgs e)
        {
            Random rand;
            int i;
            if (ParamList.Items.Count == 0)
            {
                return;
            }
            rand = new Random();

            // Byte 1 is the document-wide index from GetParamNum, as in ParamSet_Click.
            // Each entry costs its own save and connection, plus the 100 ms pause in
            // _TransferFile, so 5 entries take at least half a second.
            for (i = 0; i < ParamList.Items.Count; i++)
            {
                _ClearCommand();
                _command[0] = _CMD_PARAM_CTRL;
                _command[1] = (byte)GetParamNum(ParamList.Items[i].ToString());
                // Random.Next excludes its upper bound, so the +1 makes the maximum reachable: a
                // range of 0..100 draws from 101 values.
                _command[2] = (byte)(rand.Next(_parammin[i], _parammax[i] + 1));
                _SaveCommand();
                _TransferFile(GetOutputDir() + _sendfile);
            }
        }

        private void ParamTrack_Scroll(object sender, EventArgs e)
        {
            // The "D" format writes plain decimal digits, so a value of 42 becomes "42".
            ParamParam.Text = ParamTrack.Value.ToString("D");
        }

        /// <summary>
        /// パラメータの手入力は数値と -”.”のみ
        /// </summary>
        private void ParamParam_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Digits, backspace (0x08) and '.' get through, and every other key is blocked,
            // including '-'. byte.TryParse later rejects text that contains a '.', such as "1.5".
            if (((e.KeyChar < '0' || '9' < e.KeyChar) && e.KeyChar != 0x08 && e.KeyChar != '.') || e.KeyChar == '-')
            {
                e.Handled = true;
            }
        }

        // 数値制御

        /// <summary>
        /// Name (or 設定画面Description) から数値番号を探す
        /// </summary>
        private int GetNumberNum(string Name)
        {
            XmlNode node = null;
            XmlNode node2 = null;
            XmlNode node3 = null;
            XmlNode top = null;
            int num;

            top = _my_doc.FirstChild;
            while (top != null)
            {
                if (top.Name == "EXPORTED_SELLAZA")
                {
                    if (TransNameList.Items.Count > 0)
                    {
                        node3 = top.FirstChild;
                    }
                    break;
                }
                top = top.NextSibling;
            }

            // The counter counts NUMBER children of every SHAPE, whatever its type attribute,
            // across all slides. Unlike AddLists, it is not limited to number shapes or to the
            // selected slide. An unknown name gives 0.
            num = 0;
            while (node3 != null)
            {
                if (node3.Name == "SLIDE")
                {
                    node = node3.FirstChild;

                    while (node != null)
                    {
                        if (node.Name == "SHAPE")
                        {
                            node2 = node.FirstChild;

                            while (node2 != null)
                            {
                                if (node2.Name == "NUMBER")
                                {
                                    if (Name == ((XmlElement)node2).GetAttribute("name"))
                                    {
                                        return (num);
                                    }
                                    num++;
                                }
                                node2 = node2.NextSibling;
                            }
                        }
                        node = node.NextSibling;
                    }
                }
                node3 = node3.NextSibling;
            }
            return (0);
        }

        // リストで選択項目切り替え
        private void NumList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This mirrors ParamList_SelectedIndexChanged, using the number ranges that AddLists
            // built.
            NumMin.Text = _nummin[NumList.SelectedIndex].ToString();
            NumMax.Text = _nummax[NumList.SelectedIndex].ToString();
            NumTrack.Minimum = _nummin[NumList.SelectedIndex];
            NumTrack.Maximum = _nummax[NumList.SelectedIndex];
            NumTrack.Value = NumTrack.Minimum;
            NumParam.Text = NumMin.Text;
        }

        private void NumSet_Click(object sender, EventArgs e)
        {
            if (NumList.Items.Count == 0)
            {
                return;
            }

            _ClearCommand();
            _command[0] = _CMD_NUMBER;
            // Byte 1 is the document-wide index from GetNumberNum, not the item's position in
            // NumList.
            _command[1] = (byte)GetNumberNum(NumList.SelectedItem.ToString());
            byte value;
            if (!byte.TryParse(NumParam.Text.ToString(), out value))
            {
                MessageBox.Show("値は0から255の整数で入力してください。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            _command[2] = value;
            _SaveCommand();
            _TransferFile(GetOutputDir() + _sendfile);
        }

        private void NumAuto_Click(object sender, EventArgs e)
        {
            Random rand;
            int i;
            if (NumList.Items.Count == 0)
            {
                return;
            }
            rand = new Random();

            // As in ParamAuto_Click, each entry gets its own save, its own connection and its own
            // 100 ms pause.
            for (i = 0; i < NumList.Items.Count; i++)
            {
                _ClearCommand();
                _command[0] = _CMD_NUMBER;
                _command[1] = (byte)GetNumberNum(NumList.Items[i].ToString());
                // The +1 makes the stored maximum reachable, because Random.Next excludes its
                // upper bound.
                _command[2] = (byte)(rand.Next(_nummin[i], _nummax[i] + 1));
                _SaveCommand();
                _TransferFile(GetOutputDir() + _sendfile);
            }
        }

        private void NumTrack_Scroll(object sender, EventArgs e)
        {
            NumParam.Text = NumTrack.Value.ToString("D");
        }

        /// <summary>
        /// パラメータの手入力は数値と -”.”のみ
        /// </summary>
        private void NumParam_KeyPress(object sender, KeyPressEventArgs e)
        {
            // This is the same key filter as ParamParam_KeyPress: digits, backspace and '.' only.
            if (((e.KeyChar < '0' || '9' < e.KeyChar) && e.KeyChar != 0x08 && e.KeyChar != '.') || e.KeyChar == '-')
            {
                e.Handled = true;
            }
        }
    }
}

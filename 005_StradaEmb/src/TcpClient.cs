using System;
using System.Net.Sockets;
using System.IO;
using System.Text;
using System.Net;
using System.Threading;
using System.Diagnostics;

namespace StradaEmb
{
    /// <summary>
    /// One IPv4 socket per instance; received bytes are buffered until they end in CR LF and then
    /// raised as one string. After Close the instance cannot be reconnected.
    /// </summary>
    internal class TcpClient
    {
        //格納用.
        private MemoryStream _stream = null;
        private Socket _socket = null;
        private readonly object _lock = new object();
        private Encoding enc = Encoding.UTF8;
        //Event
        public delegate void ReceiveEventHandler( object sender , string e );
        public event ReceiveEventHandler OnReceiveData;
        public delegate void DisconnectedEventHandler( object sender , System.EventArgs e );
        public event DisconnectedEventHandler OnDisconnected;
        public delegate void ConnectedEventHandler( System.EventArgs e );
        public event ConnectedEventHandler OnConnected;
        //接続待ち用.
        private ManualResetEvent _tout = null;
        /// <summary>
        /// Set once ConnectCallback has connected and started the receive (or by a receive), so
        /// Connect can tell whether the connection was made before its 1000 ms wait ends.
        /// </summary>
        private bool _check = false;

        /// <summary>
        /// Socket 生成
        /// </summary>
        public TcpClient()
        {
            _socket = new Socket( AddressFamily.InterNetwork , SocketType.Stream , ProtocolType.Tcp );
            _tout = new ManualResetEvent( false );
        }

        /// <summary>
        /// ソケットクローズ.
        /// </summary>
        public void Close()
        {
            Debug.WriteLine( " [TcpC]Close." );
            // Only the first call, from whichever thread, takes _tout; a later Close or Dispose
            // does nothing and raises no second OnDisconnected.
            ManualResetEvent tout = Interlocked.Exchange( ref _tout , null );
            if( tout == null ) return;
            tout.Dispose();
            // Under _lock, so a pending receive callback waits and then sees IsClosed instead of
            // calling EndReceive on the closed socket.
            bool lockTaken = false;
            try
            {
                Monitor.Enter( _lock , ref lockTaken );
                if( _socket != null )
                {
                    Socket socket = _socket;
                    _socket = null;
                    if( socket.Connected )
                    {
                        // Shutdown only applies to a connected socket.
                        socket.Shutdown( SocketShutdown.Both );
                    }
                    socket.Close();
                }
            }
            finally
            {
                if( lockTaken ) Monitor.Exit( _lock );
            }
            if( _stream != null )
            {
                _stream.Close();
                _stream = null;
            }

            //全部終わったあとに通知.
            if( this.OnDisconnected != null ) this.OnDisconnected( this , new EventArgs() );
        }
        /// <summary>
        /// Sending, receiving and re-arming the receive all stop once this is true.
        /// </summary>
        public bool IsClosed
        {
            get { return ( _socket == null ); }
        }

        /// <summary>
        /// Socket 接続
        /// </summary>
        public void Connect( string host , int port )
        {
            Debug.WriteLine( " [TcpC]Connecting...{0}:{1}" , host , port );
            // Only the first resolved address is used.
            IPEndPoint ip = new IPEndPoint( Dns.GetHostAddresses( host )[0] , port );
            _tout.Reset();
            _check = false;
            _socket.BeginConnect( ip , new AsyncCallback( ConnectCallback ) , _socket );
            // Throws after 1000 ms unless ConnectCallback has connected and started the receive.
            if( !_tout.WaitOne( 1000 ) )
            {
                if( !_check )
                {
                    throw new SocketException();
                }
            }
        }
        private void ConnectCallback( IAsyncResult ar )
        {
            Debug.WriteLine( " [TcpC]Connected." );
            Socket s;
            try
            {
                // (2)非同期通信 終了処理 
                s = (Socket)ar.AsyncState;
                // Rethrows a connect failure. The catch below then skips OnConnected, the
                // receive loop and _check, so Connect throws.
                s.EndConnect( ar );

                //OK.
                if( this.OnConnected != null ) this.OnConnected( new EventArgs() );

                // (3)受信処理開始　（サーバーから）
                StartReceive();
                _check = true;
            }
            catch( Exception e )
            {
                // コネクト失敗
                Console.WriteLine( e.ToString() );
            }
        }

        public void SendTest()
        {
            int size = 0;

            Debug.WriteLine( " [TcpC]SendTest." );
            if( IsClosed ) return;

            _tout.Reset();
            _check = false;

            // 送るデータ
            byte[] data = enc.GetBytes( "Hello\r\n" );

            // ソケットを使ってデータを送る
            bool lockTaken = false;
            try
            {
                Monitor.Enter( _lock , ref lockTaken );
                size = _socket.Send( data );
            }
            finally
            {
                if( lockTaken ) Monitor.Exit( _lock );
            }
            // A partial send is treated as a failure.
            if( size < data.Length )
            {
                throw new SocketException();
            }
        }

        public void Send( string FileName )
        {
            int size = 0;
            // The whole file is read into memory. Files of 0 bytes or over 1,048,576 bytes are
            // rejected before anything is sent.
            byte[] data = null;
            try
            {
                // ファイルの読み込み
                data = File.ReadAllBytes( FileName );
            }
            catch
            {
                // Any read error is turned into SocketException, so callers handle a single
                // exception type.
                throw new SocketException();
            }

            // ファイルサイズチェック
            if( data.Length > ( 1024 * 1024 ) || ( data.Length == 0 ) )
            {
                // 受け付けない
                throw new SocketException();
            }

            Debug.WriteLine( " [TcpC]SendTest." );
            // The file checks above run first, so a bad file throws even when the client is
            // closed. A closed client with a valid file returns silently.
            if( IsClosed ) return;

            // ソケットを使ってデータを送る
            bool lockTaken = false;
            try
            {
                Monitor.Enter( _lock , ref lockTaken );
                size = _socket.Send( data );
            }
            finally
            {
                if( lockTaken ) Monitor.Exit( _lock );
            }
            if( size < data.Length )
            {
                throw new SocketException();
            }
            Debug.WriteLine( " [TcpC]SendSize:" + size.ToString() );
        }

        /// <summary>
        /// 非同期処理 データ受信 開始
        /// </summary>
        public void StartReceive()
        {
            Debug.WriteLine( " [TcpC]StartReceive." );
            // 受信用のバッファ
            byte[] buffer = new byte[ 1024 ];

            //ストリーム 開始.
            _stream = new MemoryStream();

            // (3)非同期通信 データ受信（サーバーから）
            _socket.BeginReceive( buffer , 0 , buffer.Length , SocketFlags.None , new AsyncCallback( ReceiveDataCallback ) , buffer );
        }
        /// <summary>
        /// Runs on a pool thread; OnReceiveData is raised on that thread too.
        /// </summary>
        private void ReceiveDataCallback( IAsyncResult ar )
        {
            _check = true;

            Debug.WriteLine( " [TcpC]ReceiveDataCallback." );
            byte[] data = null;
            int size = -1;
            bool lockTaken = false;
            try
            {
                Monitor.Enter( _lock , ref lockTaken );

                // 終了処理からの再コールとして最後にnullを受け取った場合終了.
                if( IsClosed ) return;

                // (4) 非同期通信 受信終了
                size = _socket.EndReceive( ar );
            }
            catch( SocketException )
            {
                // The peer reset the link: size stays -1 and the link is closed below like a 0.
            }
            finally
            {
                if( lockTaken ) Monitor.Exit( _lock );
            }
            if( size <= 0 )
            {
                // 0 は切断されたので次の受信は開始しない. Close so the owner gets OnDisconnected.
                Close();
                return;
            }

            // Same 1024-byte buffer from StartReceive, reused for every read.
            data = (byte[])ar.AsyncState;
            _stream.Write( data , 0 , size );

            // 2バイト以上あれば\r\n確認する
            if( 2 <= _stream.Length )
            {
                //最後の2Byteが"\r\n"かチェック.
                _stream.Seek( -2 , SeekOrigin.End );
                // Only the tail is checked. Example: chunks "3;a" and ".txt\r\n" raise one event
                // "3;a.txt\r\n", terminator included. A CR LF in mid-chunk does not end a message.
                int byte1 = _stream.ReadByte();
                int byte2 = _stream.ReadByte();

                //qty;fname\r\n で終了.
                if( ( byte1 == (int)'\r' ) && ( byte2 == (int)'\n' ) )
                {
                    //全部読み込んだので文字列にする.
                    string strInput = enc.GetString( _stream.ToArray() );

                    //ストリーム 終了.
                    _stream.Close();
                    // Starts an empty buffer for the next message.
                    _stream = new MemoryStream();

                    if( this.OnReceiveData != null ) this.OnReceiveData( this , strInput );
                }
                else
                {
                    //最後に移動してから.
                    _stream.Seek( 0 , SeekOrigin.End );
                }
            }

            //次の受信開始.
            bool lockTaken2 = false;
            try
            {
                Monitor.Enter( _lock , ref lockTaken2 );

                // 終了処理後は受信しない.
                if( !IsClosed )
                    _socket.BeginReceive( data , 0 , data.Length , SocketFlags.None , new AsyncCallback( ReceiveDataCallback ) , data );
            }
            finally
            {
                if( lockTaken2 ) Monitor.Exit( _lock );
            }

        }

        public virtual void Dispose()
        {
            Close();
        }
    }
}

/*
 * Allows only one running instance per session by taking a named mutex without waiting, and lets a
 * second launch return 0 at once. It then scans the arguments for .ape and .aeb paths. An .aeb
 * path is passed to _TransferFile on a StradaEmb built with an empty string, which is then
 * disposed. The form runs afterwards only when an .ape path was given or there were no arguments.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace StradaEmb
{
    static class StradaProgram
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        /// <param name="args">アプリケーション起動時に渡されるフルパスを含む引数</param>
        [STAThread]
        static int Main( string[] args )
        {
            // 同時実行を抑制するためにMutexで名前付きのカーネルオブジェクトを生成
            string strID = "SellazaGUIStradaEmbedded";
            // The mutex is created unowned and named, so other launches open the same kernel
            // object and ownership comes only from the WaitOne below.
            Mutex mutex = new Mutex( false , strID );
            // In the finally block, ReleaseMutex runs only when this is true, because releasing a
            // mutex this thread does not own throws.
            bool hasHandle = false;
            try
            {
                // , throwするパターンがあったので
                try
                {
                    // より厳密な判定を行う.
                    hasHandle = mutex.WaitOne( 0 , false );
                }
                // Mutexが破棄されていた場合の特例ハンドル
                catch( AbandonedMutexException )
                {
                    // The previous owner exited without releasing the mutex, and this thread now
                    // owns it, so it counts as acquired.
                    hasHandle = true;
                }
                // Mutexを取得できなかった
                if( !hasHandle )
                {
                    return 0;
                }

                // If several arguments match, the last one wins. EndsWith is case-sensitive here,
                // so "x.APE" is ignored.
                string strApe = "";                             // *.ape
                string strAeb = "";                             // *.aeb

                // 起動引数にフルパス指定あり?
                if( 0 < args.Length )
                {
                    // コマンドライン引数は絶対パスなので適当な二値判定
                    for( int cnt = 0 ; cnt < args.Length ; cnt++ )
                    {
                        // ".ape", ".aeb"一致チェック
                        if( args[cnt].EndsWith( ".ape" ) )
                        {
                            // f:\hoge.ape
                            strApe = args[cnt];
                        }
                        else if( args[cnt].EndsWith( ".aeb" ) )
                        {
                            // f:\hoge.aeb
                            strAeb = args[cnt];
                        }
                    }
                }

                // 初期設定
                Application.SetCompatibleTextRenderingDefault( false );

                // 送信設定があれば転送
                if( !string.IsNullOrEmpty( strAeb ) )
                {
                    // For args {"a.aeb"} the file is sent and no form opens. For {"a.aeb","b.ape"}
                    // the file is sent, then the form opens with b.ape.
                    StradaEmb sEmb = new StradaEmb( "" );
                    if( sEmb != null )
                    {
                        sEmb._TransferFile( strAeb );
                        sEmb.Dispose();
                        sEmb = null;
                    }
                }

                // formスタート
                if( !string.IsNullOrEmpty( strApe ) || 0 == args.Length )
                {
                    Application.EnableVisualStyles();

                    // Form1起動
                    Application.Run( new StradaEmb( strApe ) );
                }
                return 0;
            }
            finally
            {
                // Mutexを取得できたのならば解放する
                if( hasHandle )
                {
                    mutex.ReleaseMutex();
                }
                mutex.Close();
            }
        }
    }   
}

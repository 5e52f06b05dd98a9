/*
 * Holds the capture output folder, the wait before capture starts and the recording bit rate. Init
 * sets their starting values.
 */
namespace Sellaza
{
    public struct ViewerParam
    {
        public string OutputPath;               // キャプチャ保存先
        public int CaptureWait;                 // キャプチャ開始の待ち時間
        public int MovieBitRate;				//録画(2.anzMovieCapture)時のビットレート

        public void Init()
        {
            OutputPath = "C:\\capture";
            CaptureWait = 5;
            MovieBitRate = 4000;
        }
    }
}

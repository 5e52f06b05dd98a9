/*
 * Holds the export options as strings. Switches use "True" or "False" and levels use "0". A new
 * struct has null strings, so Init must run before the values are read or written back.
 */
namespace Sellaza
{
    public struct OptionParam
    {
        public string RibbonName;               // リボンメニュー名
        public string LinkBackground;           // リンク先(プレースフォルダ背景)付きで出力するか
        public string SkipPicture;              // 画像を出力しない
        public string ShapeCaution;             // オートシェイプ警告
        public string ExportApe;                // APEを出力
        public string OutputSlide;
        public string OptimizeLevel;            // データ最適化
        public string CollisionLevel;           // 当たり判定ボタンモード
        public string StrictLevel;              // PowerPoint2013の接触時モードに合わせる

        /// <summary>
        /// Resets every field to its default. LinkBackground is the only switch that starts as
        /// "True".
        /// </summary>
        public void Init()
        {
            RibbonName = "Sellaza";
            LinkBackground = "True";
            SkipPicture = "False";
            ShapeCaution = "False";
            ExportApe = "False";
            OutputSlide = "False";
            OptimizeLevel = "0";
            CollisionLevel = "0";
            StrictLevel = "0";
        }
    }
}

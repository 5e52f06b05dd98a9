/*
 * Holds the target settings as strings. All of them are null in a new struct until Init sets each
 * one to "".
 */
namespace Sellaza
{
    public struct StradaParam
    {
        public string TargetName;               // 追加するターゲット名
        public string ViewerPath;               // Viewer.enterprise.exeのフルパス
        public string MachineName;              // uploadで付与するマシン名
        public string ControlType;              // 追加するコントロールの種類(HorizontalSlide,VerticalSlide,TimedSlide)
        
        public void Init()
        {
            TargetName = "";
            ViewerPath = "";
            MachineName = "";
            ControlType = "";
        }
    }
}

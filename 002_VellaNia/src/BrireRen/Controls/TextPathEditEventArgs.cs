/*
 * Carries the path type and current path to ButtonClick handlers. A handler writes the chosen path
 * into Path and leaves Cancel false to have the control take it, or sets Cancel to keep the old
 * path.
 */
namespace VellaNia.BrireRen.Controls
{
    using System.ComponentModel;

    public class TextPathEditEventArgs : CancelEventArgs
    {
        private readonly TableViewTextPathType pathType;
        private string path;

        public TextPathEditEventArgs(TableViewTextPathType pathType, string path)
        {
            this.path = string.Empty;
            this.pathType = pathType;
            this.path = path;
        }

        public string Path
        {
            get => 
                this.path;
            set => 
                this.path = value;
        }

        public TableViewTextPathType PathType =>
            this.pathType;
    }
}

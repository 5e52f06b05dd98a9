/*
 * Event data types for project load errors, update notifications and local file addition; each
 * exposes its values read-only, and only the Cancel flags can be changed by handlers.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using VellaNia.DradaVan.Objects;

namespace VellaNia.DradaVan.Core
{
    /// <summary>
    /// プロジェクトのロード時に発生するイベントのイベントデータを格納します。
    /// </summary>
    public class ProjectLoadErrorEventArgs : EventArgs
    {
        private readonly string projectFilePath;
        private readonly string message;

        public ProjectLoadErrorEventArgs(string projectFilePath, string msg)
        {
            this.projectFilePath = projectFilePath;
            this.message = msg;
        }

        public string ProjectFilePath
        {
            get { return projectFilePath; }
        }

        public string Message
        {
            get { return message; }
        }
    }

    /// <summary>
    /// NordeTecで発生するイベントのイベントデータを格納します。
    /// </summary>
    public class NordeTecEventArgs : EventArgs
    {
        private readonly EnumAtomEncoderUpdateEventTypes updateEventType;

        /// <summary>
        /// Defaults to NoEvent when no update type is given.
        /// </summary>
        public NordeTecEventArgs()
        {
            this.updateEventType = EnumAtomEncoderUpdateEventTypes.NoEvent;
        }

        public NordeTecEventArgs(EnumAtomEncoderUpdateEventTypes updateEventType)
        {
            this.updateEventType = updateEventType;
        }

        public EnumAtomEncoderUpdateEventTypes UpdateEventType
        {
            get { return updateEventType; }
        }
    }

    /// <summary>
    /// NordeTecEventArgsをベースにした、Cancelプロパティを持つイベントデータを格納するクラスです。
    /// </summary>
    public class NordeTecCancelEventArgs : NordeTecEventArgs
    {
        private bool cancel;

        /// <summary>
        /// Cancel starts true with this constructor, so a handler must set it to false to let the
        /// operation go ahead; the two-argument form sets it explicitly.
        /// </summary>
        public NordeTecCancelEventArgs(EnumAtomEncoderUpdateEventTypes updateEventType) : base(updateEventType)
        {
            this.cancel = true;
        }

        public NordeTecCancelEventArgs(EnumAtomEncoderUpdateEventTypes updateEventType, bool cancel)
            : base(updateEventType)
        {
            this.cancel = cancel;
        }

        public bool Cancel
        {
            get { return cancel; }
            set { cancel = value; }
        }
    }

    /// <summary>
    /// ObjectCollectionに音源を追加した際に発生するイベントのイベントデータを格納します。
    /// </summary>
    public class LocalFileAddingEventArgs : NordeTecCancelEventArgs
    {
        private readonly string[] files;
        /// <summary>
        /// Uses the single-argument base constructor, so Cancel starts true for file-adding events.
        /// </summary>
        public LocalFileAddingEventArgs(string[] files)
            : base(EnumAtomEncoderUpdateEventTypes.LocalFileAdding)
        {
            this.files = files;
        }

        public string[] Files
        {
            get { return files; }
        }
    }

    public class LocalFileAddedEventArgs : NordeTecEventArgs
    {
        /// <summary>
        /// Holds the array reference passed in.
        /// </summary>
        string[] files = null;
        public LocalFileAddedEventArgs(string[] files) : base(EnumAtomEncoderUpdateEventTypes.LocalFileAdded)
        {
            this.files = files;
        }

        public string[] Files
        {
            get { return files; }
        }
    }

    /// <summary>
    /// Pairs one added file path with the error code reported for it.
    /// </summary>
    public struct AddedFileObject
    {
        public string FilePath;
        public Core.EnumAtomEncoderError ErrorId;

        internal AddedFileObject(string filePath, Core.EnumAtomEncoderError errorId)
        {
            this.FilePath = filePath;
            this.ErrorId = errorId;
        }
    }

    /// <summary>
    /// Derives from CancelEventArgs, so Cancel starts false, unlike NordeTecCancelEventArgs.
    /// </summary>
    public class LocalFileAddedErrorEventArgs : CancelEventArgs
    {
        /// <summary>
        /// One entry per file, each pairing its path with its error code.
        /// </summary>
        private readonly AddedFileObject[] files;

        public LocalFileAddedErrorEventArgs(AddedFileObject[] files)
        {
            this.files = files;
        }

        public AddedFileObject[] Files
        {
            get { return files; }
        }
    }

}

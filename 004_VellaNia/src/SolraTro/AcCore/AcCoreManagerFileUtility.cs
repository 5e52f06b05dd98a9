/*
 * Moves or copies a newly produced file onto its destination only when the contents differ, judged
 * by MD5 hashes from FileUtility, and reports through replaceFlag whether the destination changed.
 * Failures these methods detect or catch are appended to the caller's errorLog, with no separator,
 * and signalled by a false return. With cleanBuildFlag the destination is deleted first, so a
 * successful run always takes the move or copy path. UnlockReadOnlyState clears the read-only
 * attribute on a path.
 */
using System;
using VellaNia.BrireRen.Utilities;
using System.IO;

namespace VellaNia.SolraTro.AcCore
{
    public class AcCoreManagerFileUtility
    {

        /// <summary>
        /// tmpFilePath is consumed in every successful path: it is moved into place, used as the
        /// Replace source, or deleted.
        /// </summary>
        public static bool CompareMd5HashAndReplaceFile(
            string tmpFilePath, string dstFilePath,
            string bakFilePath, ref string errorLog,
            bool bakupFileUseFlag, out bool replaceFlag, bool cleanBuildFlag)
        {
            replaceFlag = false;

            if(cleanBuildFlag == true)
                if (File.Exists(dstFilePath))
                {
                    if (!FileUtility.DeleteFile(dstFilePath, false))
                    {
                        errorLog += string.Format("Can't Delete File \"{0}\".", dstFilePath);
                        return false;
                    }
                }

            if (File.Exists(dstFilePath))
            {
                string tmpFileMd5Hash = FileUtility.GetMd5Hash(tmpFilePath);
                string dstFileMd5Hash = FileUtility.GetMd5Hash(dstFilePath);
                if (tmpFileMd5Hash != dstFileMd5Hash)
                {
                    try
                    {
                        // File.Replace puts the temp file's content at dstFilePath and saves the
                        // previous destination at bakFilePath.
                        File.Replace(tmpFilePath, dstFilePath, bakFilePath);
                        replaceFlag = true;
                    }
                    catch (Exception e)
                    {
                        errorLog += string.Format("Error :Can't Replace {0} -> {1} \"{2}\"", tmpFilePath, dstFilePath, e.Message);
                        return false;
                    }
                }
                // Runs whether or not the hashes matched. When they matched, this discards the
                // identical temp file and leaves dstFilePath untouched.
                if (!FileUtility.DeleteFile(tmpFilePath, false))
                {
                    errorLog += string.Format("Can't Delete File \"{0}\".", tmpFilePath);
                    return false;
                }
            }
            else
            {
                // This call has no try/catch, so a Move failure throws to the caller instead of
                // going into errorLog.
                File.Move(tmpFilePath, dstFilePath);
                replaceFlag = true;
            }

            // Deletion of the backup is attempted even when no Replace ran in this call.
            if (!bakupFileUseFlag)
            {
                if (!FileUtility.DeleteFile(bakFilePath, false))
                {
                    errorLog += string.Format("Can't Delete File \"{0}\".", bakFilePath);
                    return false ;
                }
            }
            return true;
        }

        /// <summary>
        /// Clears only the ReadOnly bit and keeps the other attributes. A missing file is ignored.
        /// </summary>
        public static void UnlockReadOnlyState(string filePath)
        {
            if (File.Exists(filePath))
            {
                FileAttributes fileAttributes = File.GetAttributes(filePath);
                bool isReadOnly = ((fileAttributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly);
                if (isReadOnly)
                {
                    fileAttributes &= ~FileAttributes.ReadOnly;
                    File.SetAttributes(filePath, fileAttributes);
                }
            }
        }

        /// <summary>
        /// Follows the same flow as CompareMd5HashAndReplaceFile, but the source is left in place
        /// and no backup is made. Differing content is overwritten with File.Copy.
        /// </summary>
        public static bool CompareMd5HashAndCopyFile(
            string srcFilePath, string dstFilePath,
            ref string errorLog, out bool replaceFlag, bool cleanBuildFlag)
        {
            replaceFlag = false;

            if (cleanBuildFlag == true)
                if (File.Exists(dstFilePath))
                {
                    if (!FileUtility.DeleteFile(dstFilePath, false))
                    {
                        errorLog += string.Format("Can't Delete File \"{0}\".", dstFilePath);
                        return false;
                    }
                }
            if (File.Exists(dstFilePath))
            {
                string srcFileMd5Hash = FileUtility.GetMd5Hash(srcFilePath);
                string dstFileMd5Hash = FileUtility.GetMd5Hash(dstFilePath);
                if (srcFileMd5Hash != dstFileMd5Hash)
                {
                    try
                    {
                        File.Copy(srcFilePath, dstFilePath, true);
                        replaceFlag = true;
                    }
                    catch (Exception e)
                    {
                        errorLog += string.Format("Error :Can't Copy {0} -> {1} \"{2}\"", srcFilePath, dstFilePath, e.Message);
                        return false;
                    }
                }
            }
            else
            {
                // This copy does not overwrite, and its exceptions propagate to the caller rather
                // than into errorLog.
                File.Copy(srcFilePath, dstFilePath);
                replaceFlag = true;
            }
            return true;
        }

    }
}

using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace VellaNia.BrireRen.Utilities
{
	/// <summary>
	/// File path, file name and MD5 helpers.
	/// </summary>
	public static class FileUtility
	{
		/// <summary>
		/// Resolves path against baseDir; a rooted path stays as it is. An empty path gives "".
		/// </summary>
		public static string GetAbsolutePath(string baseDir, string path) {
			if (string.IsNullOrEmpty(path)) {
				return "";
			}
			return Path.GetFullPath(Path.Combine(baseDir ?? "", path));
		}

		/// <summary>
		/// Returns path relative to the folder baseDir, e.g. "b/c.wav" for "/a" and "/a/b/c.wav". An empty path gives "".
		/// </summary>
		public static string GetRelativePath(string baseDir, string path) {
			if (string.IsNullOrEmpty(path)) {
				return "";
			}
			// The trailing separator makes the Uri treat the base as a folder; an empty base is the current folder.
			Uri baseUri = new Uri(Path.GetFullPath(Path.Combine(baseDir ?? "", ".")).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
			string ret = Uri.UnescapeDataString(baseUri.MakeRelativeUri(new Uri(Path.GetFullPath(path))).ToString());
			return ret.Replace('/', Path.DirectorySeparatorChar);
		}

		/// <summary>
		/// Compares two file names as a person reads them: runs of digits by their value ("a2" before "a10"), the rest ignoring case.
		/// </summary>
		public static int FileNameCompare(string a, string b) {
			int i = 0, j = 0;
			while (i < a.Length && j < b.Length) {
				if (char.IsDigit(a[i]) && char.IsDigit(b[j])) {
					int si = i, sj = j;
					while (i < a.Length && char.IsDigit(a[i])) i++;
					while (j < b.Length && char.IsDigit(b[j])) j++;
					string na = a.Substring(si, i - si).TrimStart('0'), nb = b.Substring(sj, j - sj).TrimStart('0');
					int ret = (na.Length != nb.Length) ? na.Length - nb.Length : string.CompareOrdinal(na, nb);
					if (ret != 0) return ret;
				} else {
					int ret = char.ToUpperInvariant(a[i]).CompareTo(char.ToUpperInvariant(b[j]));
					if (ret != 0) return ret;
					i++; j++;
				}
			}
			return (a.Length - i) - (b.Length - j);
		}

		/// <summary>
		/// Returns the 16-byte MD5 hash of the data.
		/// </summary>
		public static byte[] GetMd5Bytes(byte[] data) {
			using (MD5 md5 = MD5.Create()) {
				return md5.ComputeHash(data);
			}
		}

		/// <summary>
		/// Returns the 16-byte MD5 hash of the file's contents.
		/// </summary>
		public static byte[] GetMd5HashBytes(string path) {
			using (MD5 md5 = MD5.Create())
			using (FileStream stream = File.OpenRead(path)) {
				return md5.ComputeHash(stream);
			}
		}

		/// <summary>
		/// Returns the MD5 hash of the file's contents as 32 lower-case hex digits.
		/// </summary>
		public static string GetMd5Hash(string path) {
			StringBuilder sb = new StringBuilder();
			foreach (byte b in GetMd5HashBytes(path)) {
				sb.Append(b.ToString("x2"));
			}
			return sb.ToString();
		}

		/// <summary>
		/// Deletes the file. A missing file counts as deleted.
		/// Returns false when it can't be deleted, or throws then if throwException is true.
		/// </summary>
		public static bool DeleteFile(string path, bool throwException) {
			try {
				if (File.Exists(path)) {
					File.Delete(path);
				}
				return true;
			} catch (Exception) {
				if (throwException) throw;
				return false;
			}
		}
	}
}

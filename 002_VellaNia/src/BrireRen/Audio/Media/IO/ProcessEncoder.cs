/*
 * Runs outside encoders in two ways. ProcessEncoder starts an executable by path, waits for it to
 * end and gathers its console output. EncoderLibrary loads a library from the program's base
 * folder and invokes a public static method found by name. Both locate tools through
 * GetEntryEncoderApplicationPath. Each Encode call clears the instance's shared message buffer, so
 * Messages reflects only the latest run.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;

namespace VellaNia.BrireRen.Audio.Media.IO
{
	/// <summary>
	/// 外部のエンコーダ (実行ファイル) を起動して終わるまで待ち、出力を集める。
	/// </summary>
	public class ProcessEncoder
	{
		/// <summary>実行結果</summary>
		public enum ProcessEncoderResult
		{
			/// <summary>終了コード 0 で終わった</summary>
			Success,
			/// <summary>実行ファイルが無い</summary>
			NotFoundExe,
			/// <summary>起動できないか、0 以外の終了コード</summary>
			Faliure,
		}

		private readonly StringBuilder messages = new StringBuilder();

		/// <summary>標準エラー出力の 1 行ごとに発生する。</summary>
		public event DataReceivedEventHandler ErrorDataReceived;

		/// <summary>最後の実行の標準出力と標準エラー出力</summary>
		public string Messages
		{
			get { return messages.ToString(); }
		}

		/// <summary>起動したプログラムのフォルダ (アプリケーションドメインの基準フォルダ) にあるファイルのパス</summary>
		public static string GetEntryEncoderApplicationPath(string file)
		{
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file);
		}

		/// <summary>exe を引数 arguments で実行する。</summary>
		public ProcessEncoderResult Encode(string exe, string arguments)
		{
			// The buffer is cleared before the existence check, so a missing tool leaves Messages
			// empty.
			messages.Length = 0;
			if (!File.Exists(exe))
			{
				return ProcessEncoderResult.NotFoundExe;
			}
			ProcessStartInfo info = new ProcessStartInfo(exe, arguments);
			info.UseShellExecute = false;
			info.CreateNoWindow = true;
			info.RedirectStandardOutput = true;
			info.RedirectStandardError = true;
			// The tool runs with its own folder as working directory, so relative paths inside it
			// resolve there.
			info.WorkingDirectory = Path.GetDirectoryName(Path.GetFullPath(exe));
			try
			{
				using (Process process = new Process())
				{
					process.StartInfo = info;
					// Both streams are read on other threads, so appends are locked. A null Data
					// marks the end of a stream and is skipped.
					process.OutputDataReceived += (sender, e) => { if (e.Data != null) lock (messages) messages.AppendLine(e.Data); };
					process.ErrorDataReceived += (sender, e) =>
					{
						if (e.Data != null) lock (messages) messages.AppendLine(e.Data);
						// This is raised on the reader thread, not the caller's.
						if (ErrorDataReceived != null) ErrorDataReceived(this, e);
					};
					process.Start();
					process.BeginOutputReadLine();
					process.BeginErrorReadLine();
					// WaitForExit without a timeout also waits for the redirected streams to
					// finish, so Messages is complete once it returns.
					process.WaitForExit();
					return process.ExitCode == 0 ? ProcessEncoderResult.Success : ProcessEncoderResult.Faliure;
				}
			}
			catch (System.ComponentModel.Win32Exception ex)
			{
				// Start throws Win32Exception when the file exists but cannot be launched. Its
				// message becomes the collected output.
				messages.AppendLine(ex.Message);
				return ProcessEncoderResult.Faliure;
			}
		}
	}

	/// <summary>
	/// エンコーダのライブラリ (DLL) を起動したプログラムのフォルダから読み込み、その公開された静的関数を名前で呼ぶ。
	/// </summary>
	internal static class EncoderLibrary
	{
		public static object Call(string dllFile, string entryPoint, params object[] args)
		{
			string path = ProcessEncoder.GetEntryEncoderApplicationPath(dllFile);
			if (!File.Exists(path))
			{
				throw new DllNotFoundException(dllFile);
			}
			// Exported types are searched in order, and the first one with a public static method
			// of that name is used.
			foreach (Type type in Assembly.LoadFrom(path).GetExportedTypes())
			{
				// If that name has overloads, GetMethod throws AmbiguousMatchException instead of
				// returning one.
				MethodInfo method = type.GetMethod(entryPoint, BindingFlags.Public | BindingFlags.Static);
				if (method != null)
				{
					try
					{
						return method.Invoke(null, args);
					}
					catch (TargetInvocationException ex)
					{
						// The reflection wrapper is removed so callers see the library's own
						// exception type, such as the ones HeVagEncoder filters on.
						throw ex.InnerException;
					}
				}
			}
			throw new EntryPointNotFoundException(dllFile + ": " + entryPoint);
		}
	}
}

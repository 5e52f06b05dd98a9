/*
 * Copies the first part of an encoded audio file into a new file, ending at a byte offset. A
 * native analyzer computes that offset from the file's first 2048 bytes and a time in
 * milliseconds. Every failure is returned as an EnumTrimFileError value rather than thrown.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace VellaNia.BrireRen.Converters.ZalroLia
{
	/// <summary>
	/// エンコードファイルを指定した時間の位置までトリミングする操作。
	/// </summary>
	public class EncodeFileTrimmer
	{
		/// <summary>設定したトリミング時間のエンコードファイルの位置を返します</summary>
		[System.Runtime.InteropServices.DllImport("CriFormatAnalyzer.dll", EntryPoint="dradaVanCalculateSeekOffset")]
		public extern static int dradaVanCalculateSeekOffset(
			byte[] buffer,
			int buffer_size,
			long time_ms );

		/// <summary>指定したプラットフォーム、ビットレートでのPrefetch時間を取得する。</summary>
		[System.Runtime.InteropServices.DllImport("CriFormatAnalyzer.dll", EntryPoint="CalculateBufferingTimePlatformDepends")]
		public extern static int CalculateBufferingTimePlatformDepends(
											PlatformType	platform,
											uint num_stream,
											float total_drain_bps,
											ref float prefetchTime);

		/// <summary>エンコードされた音声ファイルから、指定した場所までトリミングをおこなう。</summary>
		/// <param name="inputEncodeFile">入力エンコードファイル名</param>
		/// <param name="outputTrimFile">出力トリミングファイル名</param>
		/// <param name="trimSize">トリミング時間(ms)</param>
		/// <returns>エラー情報</returns>
		public static EnumTrimFileError Trim( string inputEncodeFile , string outputTrimFile , int trimSize )
		{
			// Result stays NoError only if the offset is positive, fits inside the file and the
			// copy finishes.
			EnumTrimFileError err								= EnumTrimFileError.NoError;

			BinaryReader			br							= null;
			BinaryWriter			bw							= null;
			try
			{
				int seekOffset									= 0;

				br												= new BinaryReader( new FileStream( inputEncodeFile , FileMode.Open , FileAccess.Read , FileShare.Read ) );
			
				//2048バイト以下のファイルのときは要らない。
				if( br.BaseStream.Length > 2048 )
				{
					// Only this first block goes to the native call. Files of 2048 bytes or less
					// keep offset 0 and end up reported as TrimPositionIsBiggerThanFileSize.
					byte[] buf									= br.ReadBytes( 2048 );
					//トリミング後ファイル抽出
					seekOffset									= dradaVanCalculateSeekOffset( buf , buf.Length , trimSize );
					if( seekOffset > br.BaseStream.Length )
					{
						err										= EnumTrimFileError.TrimPositionIsBiggerThanFileSize;
					}
				}

				// An offset of 0, a negative offset or one beyond the end produces no output file.
				if( seekOffset > 0 && seekOffset <= br.BaseStream.Length )
				{
					br.BaseStream.Position						= 0;

					// FileMode.Create replaces any existing output file.
					bw											= new BinaryWriter( new FileStream( outputTrimFile , FileMode.Create, FileAccess.Write , FileShare.Write ) );

					long nowPosition							= br.BaseStream.Position;

					// The copy runs in chunks of at most 10240 bytes. For example, an offset of
					// 25000 is copied as 10240, 10240 and 4520.
					int packetSize								= 10240;
					while( nowPosition < seekOffset )
					{
						int size;
						if( packetSize < seekOffset - nowPosition )
						{
							size								= packetSize;
						}
						else
						{
							size								= (int)(seekOffset - nowPosition);
						}

						byte[] newbuf							= br.ReadBytes( size );
						bw.Write( newbuf );
						nowPosition								= br.BaseStream.Position;
					}
				}
				else
				{
					err											= EnumTrimFileError.TrimPositionIsBiggerThanFileSize;
				}
			}
			catch( Exception )
			{
				// Any exception becomes FailedToTrim. That covers a missing input file, a failure
				// to load the native library and write errors.
				err											= EnumTrimFileError.FailedToTrim;
			}
			finally
			{
				if (br != null)
				{
					br.Close();
					br.Dispose();
				}
				if (bw != null)
				{
					bw.Close();
					bw.Dispose();
				}
			}
			return err;
		}

		/// <summary>トリミング時のエラー情報</summary>
		public enum EnumTrimFileError
		{
			/// <summary>正常終了</summary>
			NoError = 0,
			/// <summary>エンコードされたファイルサイズがトリミング位置より小さい</summary>
			TrimPositionIsBiggerThanFileSize = -1,
			/// <summary>トリミング中にエラーが発生した</summary>
			FailedToTrim = -2,
		}
	}
}

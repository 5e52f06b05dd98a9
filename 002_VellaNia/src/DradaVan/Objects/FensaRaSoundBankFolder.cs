/*
 * Holds sound banks as its child objects and gives out the IDs they use. Banks can be found by
 * name, by ID or by position. AddSoundBank normalises the codec, builds the bank type for that
 * codec, assigns it the next free ID and registers it under this folder through OrcaManager. The
 * ID counter is a static field, so all folder instances share it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.IO;

using VellaNia.BrireRen.Core;
using VellaNia.BrireRen.Converters.ZalroLia;
using VellaNia.BrireRen.Converters;

namespace VellaNia.DradaVan.Objects
{
	/// <summary>
	/// サウンドバンクを格納するフォルダ
	/// </summary>
	[DesignTimeVisible(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class FensaRaSoundBankFolder : FensaRaObject
	{
		/// <summary>
		/// サウンドバンクID
		/// </summary>
		private static int nextSoundBankId = 0;

		/// <summary>
		/// 既定のプロパティ設定
		/// </summary>
		internal static string DefaultName
		{
			get { return "SoundBankFolder"; }
		}

		/// <summary>
		/// サウンドバンクフォルダクラスの新しいインスタンスを初期化します
		/// </summary>
		public FensaRaSoundBankFolder() : base()
		{
		}

		#region プロパティ
		/// <summary>
		/// 空いている次の ID
		/// </summary>
		[OrcaSerializeable(false)]
		internal int NextSoundBankId
		{
			// The getter changes the shared static counter. It first collects the IDs of the
			// current child banks, and a child that is not a FensaRaSoundBank throws
			// InvalidCastException in the foreach.
			get
			{
				List<int> bankIdList = new List<int>();
				foreach (FensaRaSoundBank sb in ChildOrcaObjects)
				{
					bankIdList.Add(sb.BankId);
				}
				if (bankIdList.Count > 0)
				{
					// Steps past IDs already in use. For example, with children {0, 1, 3} and a
					// counter of 0, it returns 2. The counter never goes down, so gaps below it
					// are not reused, and with no children it is returned unchanged.
					while (bankIdList.Contains(nextSoundBankId))
					{
						nextSoundBankId++;
					}
				}
				return nextSoundBankId;
			}
			// Overwrites the counter that every folder shares.
			set { nextSoundBankId = value; }
		}


		/// <summary>
		/// サウンドバンクのリスト
		/// </summary>
		public FensaRaSoundBank[] SoundBanks
		{
			get
			{
				// The array is sized from Children and filled in child order, so each child is
				// expected to be a sound bank.
				FensaRaSoundBank[] sb = new FensaRaSoundBank[Children];
				int i = 0;
				foreach (FensaRaSoundBank _sb in ChildOrcaObjects)
				{
					sb[i] = _sb;
					i++;
				}
				return sb;
			}
		}
		#endregion

		/// <summary>
		/// 指定した名前のサウンドバンク情報
		/// </summary>
		public FensaRaSoundBank GetSoundBank(string name)
		{
			// The path is built by joining the folder path and the name with a backslash, and the
			// manager resolves it.
			string fName = this.Path + @"\" + name;
			return this.OrcaManager.GetOrcaObjectFromPath<FensaRaSoundBank>(fName);
		}

		/// <summary>
		/// 指定した ID のサウンドバンク情報
		/// </summary>
		public FensaRaSoundBank GetSoundBank(int bankId)
		{
			FensaRaSoundBank b = null;

			// Returns the first bank in child order with the matching ID, or null if none matches.
			foreach (FensaRaSoundBank soundbank in ChildOrcaObjects)
			{
				if (soundbank.BankId == bankId)
				{
					b = soundbank;
					break;
				}
			}
			return b;
		}

		/// <summary>
		/// 指定したインデックスのサウンドバンク情報
		/// </summary>
		public FensaRaSoundBank GetSoundBankAt(int index)
		{
			FensaRaSoundBank b = null;
			int i = 0;
			// Walks the children in order. A negative or out-of-range index returns null.
			foreach (OrcaObject soundbank in ChildOrcaObjects)
			{
				if (i == index)
				{
					b = (FensaRaSoundBank)soundbank;
					break;
				}
				i++;
			}
			return b;
		}


		/// <summary>
		/// サウンドバンクを追加する
		/// </summary>
		/// <param name="soundBankName">サウンドバンク名</param>
		/// <param name="codec">サウンドタイプ（ファイル形式）</param>
		/// <param name="subFolderName">追加先のサブフォルダ指定文字列</param>
		/// <returns>追加したサウンドバンク情報</returns>
		public FensaRaSoundBank AddSoundBank(string soundBankName, EnumEncodeCodecs codec, string subFolderName)
		{
			OrcaManager orcaManager = this.OrcaManager;
			FensaRaSoundBank sb = null;

			// 新形式のサウンドタイプに置き換える
			codec = FensaRaObjectUtility.ReplaceCodec(codec);

			switch (codec)
			{
				case EnumEncodeCodecs.ADX:
					sb = new FensaRaAdxBank();
					break;
				case EnumEncodeCodecs.AHX:
					sb = new FensaRaAhxBank();
					break;
				case EnumEncodeCodecs.HCA:
					sb = new FensaRaHcaBank();
					break;
				case EnumEncodeCodecs.HCAMX:
					sb = new FensaRaHcaBank(true);
					break;
				case EnumEncodeCodecs.DSADPCM:
					sb = new FensaRaAdpcmBank();
					break;
				case EnumEncodeCodecs.WIIADPCM:
					sb = new FensaRaAdpcmWiiBank();
					break;
				case EnumEncodeCodecs.WIIUADPCM:
					sb = new FensaRaAdpcmWiiUBank();
					break;
				case EnumEncodeCodecs._3DSADPCM:
					sb = new FensaRaAdpcm3dsBank();
					break;
				case EnumEncodeCodecs.VAG:
					sb = new FensaRaVagBank();
					break;
				case EnumEncodeCodecs.PSPATRAC3PLUS:
					sb = new FensaRaAtrac3Bank();
					break;
				case EnumEncodeCodecs.PSPATRAC3:
					sb = new FensaRaPspAtrac3Bank();
					break;
				case EnumEncodeCodecs.VITAVAG:
					sb = new FensaRaHEVagBank();
					break;
				case EnumEncodeCodecs.VITAATRAC9:
					sb = new FensaRaAtrac9Bank();
					break;
				case EnumEncodeCodecs.PS4ATRAC9:
					sb = new FensaRaAtrac9Ps4Bank();
					break;
				case EnumEncodeCodecs.XMA:
					sb = new FensaRaXmaBank();
					break;
				default:
					// ADPCM
					sb = new FensaRaAdpcmBank();
					break;
			}
			sb.SoundBankName = FensaRaObjectUtility.GetCodecName(codec);
			sb.SubFolderName = subFolderName;
			// The ID is taken before Add, so the scan sees only the existing banks. After Add, the
			// new bank's ID is in use, so the next call skips past it.
			sb.BankId = this.NextSoundBankId;

			orcaManager.Add(this, sb);

			return sb;
		}
	}
}

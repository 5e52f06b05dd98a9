/*
 * Keeps, for each output codec, a display name, a default sampling rate index and a list of
 * resampling rate entries, and turns them into per-codec setting objects and command-line template
 * arrays. LoadSoundSetting is the entry point: it deserializes the file at a given path, normally
 * the one from GetSettingConfigPath, then replaces or renumbers tables depending on TargetType and
 * Version, and builds a default set when nothing usable could be read. GetSounrSettings and
 * GetCommandLineSamplingRateTable both read the same lists, so they should be called on an
 * instance that went through LoadSoundSetting. A plainly constructed instance has every table null
 * and yields an empty result from both. The table properties hand out the stored lists themselves,
 * so a caller that edits a returned list changes what later calls see.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.ComponentModel;

using VellaNia.DradaVan.Objects;
using VellaNia.BrireRen.Audio.Media.IO;
using VellaNia.BrireRen.Audio.Media.IO.Atrac9;
using VellaNia.BrireRen.Converters.ZalroLia;

namespace VellaNia.DradaVan
{
    /// <summary>
    /// FensaRaの音声設定クラスです。
    /// </summary>
    public class FensaRaSoundSettings
    {
        /// <summary>
        /// 設定ファイル名。
        /// </summary>
        private const string SettingFileName = "FensaRaSetting.cfg";

        /// <summary>
        /// 旧版設定ファイル名。
        /// </summary>
        private const string OldSettingFileName = "FensaRaSetting.xml";

        /// <summary>
        /// 開始バージョン(0.9.0)
        /// </summary>
        private const double StartedVersion = 0.9D;

        /// <summary>
        /// バージョン。
        /// </summary>
        public double version = StartedVersion;

        /// <summary>
        /// コンバートターゲットデータ。
        /// </summary>
        private TargetType targetType;

        /// <summary>
        /// リサンプリング品質。
        /// </summary>
        private EnumQualityResampling resamplingQuality = EnumQualityResampling.MinimumQuality;

        #region displayName

        /// <summary>
        /// ADPCM名。
        /// </summary>
        private string adpcmDisplayName = FensaRaObjectUtility.GetCodecName(EnumEncodeCodecs.DSADPCM);

        /// <summary>
        /// ADX名。
        /// </summary>
        private string adxDisplayName = FensaRaObjectUtility.GetCodecName(EnumEncodeCodecs.ADX);

        /// <summary>
        /// AHX名。
        /// </summary>
        private string ahxDisplayName = FensaRaObjectUtility.GetCodecName(EnumEncodeCodecs.AHX);

        /// <summary>
        /// HCA。
        /// </summary>
        private string hcaDisplayName = FensaRaObjectUtility.GetCodecName(EnumEncodeCodecs.HCA);

        /// <summary>
        /// HCAMX。
        /// </summary>
        private string hcaMxDisplayName = FensaRaObjectUtility.GetCodecName(EnumEncodeCodecs.HCAMX);

        /// <summary>
        /// XMA名。
        /// </summary>
        private string xmaDisplayName = FensaRaObjectUtility.GetCodecName(EnumEncodeCodecs.XMA);

        /// <summary>
        /// WiiADPCM名。
        /// </summary>
        private string wiiAdpcmDisplayName = FensaRaObjectUtility.GetCodecName(EnumEncodeCodecs.WIIADPCM);

        /// <summary>
        /// WiiU名。
        /// </summary>
        private string wiiUAdpcmDisplayName = FensaRaObjectUtility.GetCodecName(EnumEncodeCodecs.WIIUADPCM);

        /// <summary>
        /// Nintendo 3DS名。
        /// </summary>
        private string nintendo3dsDisplayName = FensaRaObjectUtility.GetCodecName(EnumEncodeCodecs._3DSADPCM);

        /// <summary>
        /// VAG。
        /// </summary>
        private string vagDisplayName = FensaRaObjectUtility.GetCodecName(EnumEncodeCodecs.VAG);

        /// <summary>
        /// ATRAC3plus。
        /// </summary>
        private string atrac3DisplayName = FensaRaObjectUtility.GetCodecName(EnumEncodeCodecs.PSPATRAC3PLUS);

        /// <summary>
        /// ATRAC3。
        /// </summary>
        private string pspAtrac3DisplayName = FensaRaObjectUtility.GetCodecName(EnumEncodeCodecs.PSPATRAC3);

        /// <summary>
        /// VAG2(PSVITA)。
        /// </summary>
        private string vag2DisplayName = FensaRaObjectUtility.GetCodecName(EnumEncodeCodecs.VITAVAG);

        /// <summary>
        /// ATRAC9(PSVITA)。
        /// </summary>
        private string atrac9DisplayName = FensaRaObjectUtility.GetCodecName(EnumEncodeCodecs.VITAATRAC9);

        /// <summary>
        /// ATRAC9(PS4)。
        /// </summary>
        private string atrac9Ps4DisplayName = FensaRaObjectUtility.GetCodecName(EnumEncodeCodecs.PS4ATRAC9);

        #endregion

        #region displayIndex

        /// <summary>
        /// ADPCMの初期サンプリングレート。
        /// </summary>
        private int adpcmDefaultSamplingRateIndex;

        /// <summary>
        /// ADPCMリサンプリングレートデータ。
        /// </summary>
        private List<FensaRaResamplingRateObject> adpcmResamplingRateTables;

        /// <summary>
        /// ADXの初期サンプリングレート。
        /// </summary>
        private int adxDefaultSamplingRateIndex;

        /// <summary>
        /// ADXリサンプリングレートデータ。
        /// </summary>
        private List<FensaRaResamplingRateObject> adxResamplingRateTables;

        /// <summary>
        /// AHXの初期サンプリングレート。
        /// </summary>
        private int ahxDefaultSamplingRateIndex;

        /// <summary>
        /// AHXリサンプリングレートデータ。
        /// </summary>
        private List<FensaRaResamplingRateObject> ahxResamplingRateTables;

        /// <summary>
        /// HCAの初期サンプリングレート。
        /// </summary>
        private int hcaDefaultSamplingRateIndex;

        /// <summary>
        /// HCAリサンプリングレートデータ。
        /// </summary>
        private List<FensaRaResamplingRateObject> hcaResamplingRateTables;

        /// <summary>
        /// HCAMXの初期サンプリングレート。
        /// </summary>
        private int hcaMxDefaultSamplingRateIndex;

        /// <summary>
        /// HCAMXリサンプリングレートデータ。
        /// </summary>
        private List<FensaRaResamplingRateObject> hcaMxResamplingRateTables;

        /// <summary>
        /// XMAの初期サンプリングレート。
        /// </summary>
        private int xmaDefaultSamplingRateIndex;

        /// <summary>
        /// XMAリサンプリングレートデータ。
        /// </summary>
        private List<FensaRaResamplingRateObject> xmaResamplingRateTables;

        /// <summary>
        /// Wii向けの初期サンプリングレート。
        /// </summary>
        private int wiiDefaultSamplingRateIndex;

        /// <summary>
        /// Wii向けのリサンプリングレートデータ。
        /// </summary>
        private List<FensaRaResamplingRateObject> wiiResamplingRateTables;

        /// <summary>
        /// WiiU向けのデフォルトのサンプリングレート。
        /// </summary>
        private int wiiUDefaultSamplingRateIndex;

        /// <summary>
        /// WiiU向けのリサンプリングレートの配列。
        /// </summary>
        private List<FensaRaResamplingRateObject> wiiUResamplingRateTables;

        /// <summary>
        /// Nintendo 3DS向けのデフォルトのサンプリングレート。
        /// </summary>
        private int nintendo3dsDefaultSamplingRateIndex;

        /// <summary>
        /// Nintendo 3DS向けのリサンプリングレートの配列。
        /// </summary>
        private List<FensaRaResamplingRateObject> nintendo3dsResamplingRateTables;

        /// <summary>
        /// VAG向けのデフォルトのサンプリングレート。
        /// </summary>
        private int vagDefaultSamplingRateIndex;

        /// <summary>
        /// VAG向けのリサンプリングレートの配列。
        /// </summary>
        private List<FensaRaResamplingRateObject> vagResamplingRateTables;

        /// <summary>
        /// ATRAC3plus向けのデフォルトのサンプリングレート。
        /// </summary>
        private int atrac3DefaultSamplingRateIndex;

        /// <summary>
        /// ATRAC3plus向けのリサンプリングレートの配列。
        /// </summary>
        private List<FensaRaResamplingRateObject> atrac3ResamplingRateTables;

        /// <summary>
        /// ATRAC3向けのデフォルトのサンプリングレート。
        /// </summary>
        private int pspAtrac3DefaultSamplingRateIndex;

        /// <summary>
        /// ATRAC3向けのリサンプリングレートの配列。
        /// </summary>
        private List<FensaRaResamplingRateObject> pspAtrac3ResamplingRateTables;

        /// <summary>
        /// VAG2(PSVITA)向けのデフォルトのサンプリングレート。
        /// </summary>
        private int vag2DefaultSamplingRateIndex;

        /// <summary>
        /// VAG2(PSVITA)向けのリサンプリングレートの配列。
        /// </summary>
        private List<FensaRaResamplingRateObject> vag2ResamplingRateTables;

        /// <summary>
        /// ATRAC9向けのデフォルトのサンプリングレート。
        /// </summary>
        private int atrac9DefaultSamplingRateIndex;

        /// <summary>
        /// ATRAC9向けのリサンプリングレートの配列。
        /// </summary>
        private List<FensaRaResamplingRateObject> atrac9ResamplingRateTables;

        #endregion

        /// <summary>
        /// コンバートターゲットデータを取得できます。
        /// </summary>
        [DefaultValue(TargetType.ADX2)]
        public TargetType TargetType
        {
            // TargetType decides which repair path LoadSoundSetting takes. DS together with a
            // Version above 0.9 replaces four tables with built-in defaults, and ADX7 forces
            // maximum resampling quality. The DefaultValue attribute only describes a value and
            // does not set the field, which starts at the enum's zero value on a new instance.
            get
            {
                return this.targetType;
            }
            set
            {
                // No check is made here; any enum value is stored as given, including one read
                // from the settings file.
                this.targetType = value;
            }
        }

        /// <summary>
        /// バージョン
        /// </summary>
        [DefaultValue(StartedVersion)]
        public double Version
        {
            // The field initializer makes a new instance report 0.9, which LoadSoundSetting
            // compares with a strict greater-than. For example, a DS file saved with 0.9 takes the
            // renumbering path, while one saved with 1.0 has its ADPCM, ADX, AHX and HCA tables
            // replaced.
            get
            {
                return this.version;
            }
            set
            {
                this.version = value;
            }
        }

        /// <summary>
        /// リサンプリング品質。
        /// </summary>
        public EnumQualityResampling ResamplingQuality
        {
            // Starts at MinimumQuality, and the default set built by LoadSoundSetting keeps that
            // value. Only a loaded, non-DS-path file whose TargetType is ADX7 is switched to
            // MaximumQuality, whatever quality the file stored.
            get
            {
                return this.resamplingQuality;
            }
            set
            {
                this.resamplingQuality = value;
            }
        }

        #region displayName property

        /// <summary>
        /// ADPCM名を取得します。
        /// </summary>
        public string AdpcmDisplayName
        {
            // Each display name field is filled from FensaRaObjectUtility.GetCodecName when the
            // instance is created, and a deserialized file may overwrite it. GetSounrSettings
            // copies the current value into the DisplayName of the matching setting object, so a
            // rename here shows up in the next call.
            get
            {
                return this.adpcmDisplayName;
            }
            set
            {
                this.adpcmDisplayName = value;
            }
        }

        /// <summary>
        /// ADX名を取得します。
        /// </summary>
        public string AdxDisplayName
        {
            get
            {
                return this.adxDisplayName;
            }
            set
            {
                this.adxDisplayName = value;
            }
        }

        /// <summary>
        /// AHX名を取得します。
        /// </summary>
        public string AhxDisplayName
        {
            get
            {
                return this.ahxDisplayName;
            }
            set
            {
                this.ahxDisplayName = value;
            }
        }

        /// <summary>
        /// HCA名を取得します。
        /// </summary>
        public string HcaDisplayName
        {
            get
            {
                return this.hcaDisplayName;
            }
            set
            {
                this.hcaDisplayName = value;
            }
        }

        /// <summary>
        /// HCAMX名を取得します。
        /// </summary>
        public string HcaMxDisplayName
        {
            get
            {
                return this.hcaMxDisplayName;
            }
            set
            {
                this.hcaMxDisplayName = value;
            }
        }

        /// <summary>
        /// XMA名を取得します。
        /// </summary>
        public string XmaDisplayName
        {
            get
            {
                return this.xmaDisplayName;
            }
            set
            {
                this.xmaDisplayName = value;
            }
        }

        /// <summary>
        /// WiiADPCM名を取得します。
        /// </summary>
        public string WiiAdpcmDisplayName
        {
            // GetSounrSettings has no Wii ADPCM entry, so this name is not read there. The Wii
            // table is reached only through GetCommandLineSamplingRateTable with WIIADPCM.
            get
            {
                return this.wiiAdpcmDisplayName;
            }
            set
            {
                this.wiiAdpcmDisplayName = value;
            }
        }

        /// <summary>
        /// WiiU名。
        /// </summary>
        public string WiiUAdpcmDisplayName
        {
            get
            {
                // Read by GetSounrSettings for the WiiU entry, which is emitted only when the WiiU
                // table holds at least one entry.
                return this.wiiUAdpcmDisplayName;
            }
            set
            {
                this.wiiUAdpcmDisplayName = value;
            }
        }

        /// <summary>
        /// Nintendo 3DS名。
        /// </summary>
        public string Nintendo3dsDisplayName
        {
            get
            {
                return this.nintendo3dsDisplayName;
            }
            set
            {
                this.nintendo3dsDisplayName = value;
            }
        }

        /// <summary>
        /// VAGデータ名を取得します。
        /// </summary>
        public string VagDisplayName
        {
            get
            {
                // GetSounrSettings builds no VAG entry, so this name and the VAG table reach
                // callers only through the properties and GetCommandLineSamplingRateTable.
                return this.vagDisplayName;
            }
            set
            {
                this.vagDisplayName = value;
            }
        }

        /// <summary>
        /// Atrac3plusデータ名を取得します。
        /// </summary>
        public string Atrac3DisplayName
        {
            get
            {
                // Like the VAG name, the ATRAC3plus and PSP ATRAC3 names are not read by
                // GetSounrSettings, which has no entries for those codecs.
                return this.atrac3DisplayName;
            }
            set
            {
                this.atrac3DisplayName = value;
            }
        }

        /// <summary>
        /// Atrac3データ名を取得します。
        /// </summary>
        public string PspAtrac3DisplayName
        {
            get
            {
                return this.pspAtrac3DisplayName;
            }
            set
            {
                this.pspAtrac3DisplayName = value;
            }
        }

        /// <summary>
        /// VAG2(PSVITA)データ名を取得します。
        /// </summary>
        public string Vag2DisplayName
        {
            get
            {
                return this.vag2DisplayName;
            }
            set
            {
                this.vag2DisplayName = value;
            }
        }

        /// <summary>
        /// ATRAC9(PSVITA)データ名を取得します。
        /// </summary>
        public string Atrac9DisplayName
        {
            get
            {
                // Used for the Vita ATRAC9 entry. The PS4 entry built beside it uses
                // Atrac9Ps4DisplayName but the same table and default index.
                return this.atrac9DisplayName;
            }
            set
            {
                this.atrac9DisplayName = value;
            }
        }

        /// <summary>
        /// ATRAC9(PS4)データ名を取得します。
        /// </summary>
        public string Atrac9Ps4DisplayName
        {
            get
            {
                // The PS4 ATRAC9 entry has no table or default index of its own. GetSounrSettings
                // pairs this name with the Vita ATRAC9 table, so it appears only when that table
                // is non-empty.
                return this.atrac9Ps4DisplayName;
            }
            set
            {
                this.atrac9Ps4DisplayName = value;
            }
        }

        #endregion

        #region Default samplingRateIndex property

        /// <summary>
        /// ADPCMの初期サンプリングレートを取得します。
        /// </summary>
        public int AdpcmDefaultSamplingRateIndex
        {
            get
            {
                // The default index is a position in AdpcmResamplingRateTables, and nothing here
                // checks it against the list's Count. The DS repair path sets it to 2. The default
                // set leaves it at 0 with the ADPCM table null, so no ADPCM entry is produced.
                return this.adpcmDefaultSamplingRateIndex;
            }
            set
            {
                this.adpcmDefaultSamplingRateIndex = value;
            }
        }

        /// <summary>
        /// ADPCMリサンプリングレート設定を取得します。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<FensaRaResamplingRateObject> AdpcmResamplingRateTables
        {
            get
            {
                // Returns the stored list, not a copy, and may be null, for example after the
                // default set is built. Callers must check for null before using Count.
                // GetSounrSettings snapshots the list with ToArray, while the entry objects
                // themselves stay shared.
                return this.adpcmResamplingRateTables;
            }
            set
            {
                this.adpcmResamplingRateTables = value;
            }
        }

        /// <summary>
        /// ADXの初期サンプリングレートを取得します。
        /// </summary>
        public int AdxDefaultSamplingRateIndex
        {
            get
            {
                // The DS repair path sets this to 3 and the default set to 1. Both values are
                // positions in AdxResamplingRateTables that assume the built-in table is at least
                // that long.
                return this.adxDefaultSamplingRateIndex;
            }
            set
            {
                this.adxDefaultSamplingRateIndex = value;
            }
        }

        /// <summary>
        /// ADXリサンプリングレート設定を取得します。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<FensaRaResamplingRateObject> AdxResamplingRateTables
        {
            get
            {
                // The DS repair path fills this from DefaultAdxResamplingRateObjects, while the
                // default set uses DefaultAdx2AdxResamplingRateObjects. Which source a loaded
                // instance ends up with therefore depends on the path taken.
                return this.adxResamplingRateTables;
            }
            set
            {
                this.adxResamplingRateTables = value;
            }
        }

        /// <summary>
        /// AHXの初期サンプリングレートを取得します。
        /// </summary>
        public int AhxDefaultSamplingRateIndex
        {
            get
            {
                // Set to 2 only on the DS repair path. The default set leaves AHX untouched, so
                // this stays 0 there.
                return this.ahxDefaultSamplingRateIndex;
            }
            set
            {
                this.ahxDefaultSamplingRateIndex = value;
            }
        }

        /// <summary>
        /// AHXリサンプリングレートを取得します。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<FensaRaResamplingRateObject> AhxResamplingRateTables
        {
            get
            {
                // The default set never creates this list, so it is null unless the file supplied
                // one or the DS repair path rebuilt it. GetSounrSettings then skips the AHX entry.
                return this.ahxResamplingRateTables;
            }
            set
            {
                this.ahxResamplingRateTables = value;
            }
        }

        /// <summary>
        /// HCAの初期サンプリングレートを取得します。
        /// </summary>
        public int HcaDefaultSamplingRateIndex
        {
            get
            {
                // 2 after the DS repair path, 1 in the default set.
                return this.hcaDefaultSamplingRateIndex;
            }
            set
            {
                this.hcaDefaultSamplingRateIndex = value;
            }
        }

        /// <summary>
        /// HCAリサンプリングレートを取得します。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<FensaRaResamplingRateObject> HcaResamplingRateTables
        {
            get
            {
                return this.hcaResamplingRateTables;
            }
            set
            {
                this.hcaResamplingRateTables = value;
            }
        }

        /// <summary>
        /// HCAMXの初期サンプリングレートを取得します。
        /// </summary>
        public int HcaMxDefaultSamplingRateIndex
        {
            get
            {
                // The DS repair path leaves HCAMX as read from the file, unlike HCA. The default
                // set gives it index 1 over the same built-in list that HCA uses.
                return this.hcaMxDefaultSamplingRateIndex;
            }
            set
            {
                this.hcaMxDefaultSamplingRateIndex = value;
            }
        }

        /// <summary>
        /// HCAMXリサンプリングレートを取得します。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<FensaRaResamplingRateObject> HcaMxResamplingRateTables
        {
            get
            {
                // In the default set this list is a separate List filled from
                // DefaultAdx2HcaResamplingRateObjects. Adding or removing entries here does not
                // change the HCA list.
                return this.hcaMxResamplingRateTables;
            }
            set
            {
                this.hcaMxResamplingRateTables = value;
            }
        }

        /// <summary>
        /// XMAの初期サンプリングレートを取得します。
        /// </summary>
        public int XmaDefaultSamplingRateIndex
        {
            get
            {
                // 0 in the default set, which fills the XMA table from the HCA built-in entries.
                return this.xmaDefaultSamplingRateIndex;
            }
            set
            {
                this.xmaDefaultSamplingRateIndex = value;
            }
        }

        /// <summary>
        /// XMAリサンプリングレート設定を取得します。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<FensaRaResamplingRateObject> XmaResamplingRateTables
        {
            get
            {
                return this.xmaResamplingRateTables;
            }
            set
            {
                this.xmaResamplingRateTables = value;
            }
        }

        /// <summary>
        /// Wii向けの初期サンプリングレートを取得します。
        /// </summary>
        public int WiiDefaultSamplingRateIndex
        {
            get
            {
                // 0 in the default set, which fills the Wii table from
                // DefaultAdx2AdpcmWiiResamplingRateObjects.
                return this.wiiDefaultSamplingRateIndex;
            }
            set
            {
                this.wiiDefaultSamplingRateIndex = value;
            }
        }

        /// <summary>
        /// Wii向けのリサンプリングレート設定を取得します。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<FensaRaResamplingRateObject> WiiResamplingRateTables
        {
            get
            {
                return this.wiiResamplingRateTables;
            }
            set
            {
                this.wiiResamplingRateTables = value;
            }
        }

        /// <summary>
        /// WiiU向けのデフォルトのサンプリングレートを取得します。
        /// </summary>
        public int WiiUDefaultSamplingRateIndex
        {
            get
            {
                // 0 in the default set, where the WiiU table reuses the HCA built-in entries.
                return this.wiiUDefaultSamplingRateIndex;
            }
            set
            {
                this.wiiUDefaultSamplingRateIndex = value;
            }
        }

        /// <summary>
        /// WiiU向けのリサンプリングレート設定を取得します。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<FensaRaResamplingRateObject> WiiUResamplingRateTables
        {
            get
            {
                return this.wiiUResamplingRateTables;
            }
            set
            {
                this.wiiUResamplingRateTables = value;
            }
        }

        /// <summary>
        /// Nintendo 3DS向けのデフォルトのサンプリングレートを取得します。
        /// </summary>
        public int Nintendo3dsDefaultSamplingRateIndex
        {
            get
            {
                // 0 in the default set, which fills the 3DS table from
                // DefaultAdx2Adpcm3DSResamplingRateObjects.
                return this.nintendo3dsDefaultSamplingRateIndex;
            }
            set
            {
                this.nintendo3dsDefaultSamplingRateIndex = value;
            }
        }

        /// <summary>
        /// Nintendo 3DS向けのリサンプリングレート設定を取得します。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<FensaRaResamplingRateObject> Nintendo3dsResamplingRateTables
        {
            get
            {
                return this.nintendo3dsResamplingRateTables;
            }
            set
            {
                this.nintendo3dsResamplingRateTables = value;
            }
        }

        /// <summary>
        /// VAG向けのデフォルトのサンプリングレートを取得します。
        /// </summary>
        public int VagDefaultSamplingRateIndex
        {
            get
            {
                // 1 in the default set, over the HCA built-in entries.
                return this.vagDefaultSamplingRateIndex;
            }
            set
            {
                this.vagDefaultSamplingRateIndex = value;
            }
        }

        /// <summary>
        /// VAGリサンプリングレート設定を取得します。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<FensaRaResamplingRateObject> VagResamplingRateTables
        {
            get
            {
                return this.vagResamplingRateTables;
            }
            set
            {
                this.vagResamplingRateTables = value;
            }
        }

        /// <summary>
        /// ATRAC3plus向けのデフォルトのサンプリングレートを取得します。
        /// </summary>
        public int Atrac3DefaultSamplingRateIndex
        {
            get
            {
                // ATRAC3plus and PSP ATRAC3 both start from DefaultAdx2Atrac3ResamplingRateObjects
                // with index 0 in the default set, each in its own list.
                return this.atrac3DefaultSamplingRateIndex;
            }
            set
            {
                this.atrac3DefaultSamplingRateIndex = value;
            }
        }

        /// <summary>
        /// ATRAC3plusリサンプリングレート設定を取得します。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<FensaRaResamplingRateObject> Atrac3ResamplingRateTables
        {
            get
            {
                return this.atrac3ResamplingRateTables;
            }
            set
            {
                this.atrac3ResamplingRateTables = value;
            }
        }

        /// <summary>
        /// ATRAC3向けのデフォルトのサンプリングレートを取得します。
        /// </summary>
        public int PspAtrac3DefaultSamplingRateIndex
        {
            get
            {
                return this.pspAtrac3DefaultSamplingRateIndex;
            }
            set
            {
                this.pspAtrac3DefaultSamplingRateIndex = value;
            }
        }

        /// <summary>
        /// ATRAC3リサンプリングレート設定を取得します。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<FensaRaResamplingRateObject> PspAtrac3ResamplingRateTables
        {
            get
            {
                return this.pspAtrac3ResamplingRateTables;
            }
            set
            {
                this.pspAtrac3ResamplingRateTables = value;
            }
        }

        /// <summary>
        /// VAG2(PSVITA)向けのデフォルトのサンプリングレートを取得します。
        /// </summary>
        public int Vag2DefaultSamplingRateIndex
        {
            get
            {
                // 0 in the default set, which fills the VAG2 table from the HCA built-in entries.
                return this.vag2DefaultSamplingRateIndex;
            }
            set
            {
                this.vag2DefaultSamplingRateIndex = value;
            }
        }

        /// <summary>
        /// VAG2(PSVITA)リサンプリングレート設定を取得します。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<FensaRaResamplingRateObject> Vag2ResamplingRateTables
        {
            get
            {
                return this.vag2ResamplingRateTables;
            }
            set
            {
                this.vag2ResamplingRateTables = value;
            }
        }

        /// <summary>
        /// ATRAC9向けのデフォルトのサンプリングレートを取得します。
        /// </summary>
        public int Atrac9DefaultSamplingRateIndex
        {
            get
            {
                // Shared by two setting objects: GetSounrSettings copies it into both the Vita and
                // the PS4 ATRAC9 entries. When LoadSoundSetting swaps in the built-in ATRAC9
                // table, this keeps the value read from the file.
                return this.atrac9DefaultSamplingRateIndex;
            }
            set
            {
                this.atrac9DefaultSamplingRateIndex = value;
            }
        }

        /// <summary>
        /// ATRAC9リサンプリングレート設定を取得します。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<FensaRaResamplingRateObject> Atrac9ResamplingRateTables
        {
            get
            {
                // When a loaded file carries this table and Atrac9Encoder.CanRateOf12And24kHz
                // returns true, LoadSoundSetting discards the file's entries and uses
                // DefaultAtrac9ResamplingRateObjects. GetCommandLineSamplingRateTable returns this
                // list for both ATRAC9 codecs.
                return this.atrac9ResamplingRateTables;
            }
            set
            {
                this.atrac9ResamplingRateTables = value;
            }
        }

        #endregion

        /// <summary>
        /// コーデックごとの音声設定を取得します。
        /// </summary>
        /// <returns>コーデックごとの音声設定のリスト。</returns>
        public List<FensaRaSoundSettingObject> GetSounrSettings()
        {
            // Starts empty and stays empty when every table below is null or has no entries, as on
            // a freshly constructed instance.
            var settings = new List<FensaRaSoundSettingObject>();

            #region adpcm

            // A table that is null or empty produces no entry, so the result has no fixed length.
            // Entries appear in this order: ADPCM, ADX, AHX, HCA, HCAMX, WiiU, 3DS, VAG2, Vita
            // ATRAC9, PS4 ATRAC9, XMA. Position in the result is not a reliable key; ComplressType
            // identifies each entry.
            if (adpcmResamplingRateTables != null && adpcmResamplingRateTables.Count > 0)
            {
                var obj = new FensaRaSoundSettingObject();
                obj.DisplayName = adpcmDisplayName;
                obj.ComplressType = EnumEncodeCodecs.DSADPCM;
                // Copied as is, with no clamp to the array length set on the next line. A stored
                // index of 3 over a two-entry table reaches the object unchanged.
                obj.DefaultSamplingRateIndex = adpcmDefaultSamplingRateIndex;
                // ToArray fixes the set and order of entries at this moment, so later Add or
                // Remove calls on the list do not reach this object. The entries are the same
                // objects, so edits to an entry's fields show in both places.
                obj.ResamplingRateTables = adpcmResamplingRateTables.ToArray();
                settings.Add(obj);
            }

            #endregion

            #region adx

            // The null test uses the field and the Count test uses the property. Both refer to the
            // same list, so the null check protects the property access.
            if (adxResamplingRateTables != null && AdxResamplingRateTables.Count > 0)
            {
                var obj = new FensaRaSoundSettingObject();
                obj.DisplayName = adxDisplayName;
                obj.ComplressType = EnumEncodeCodecs.ADX;
                obj.DefaultSamplingRateIndex = adxDefaultSamplingRateIndex;
                obj.ResamplingRateTables = AdxResamplingRateTables.ToArray();
                settings.Add(obj);
            }

            #endregion

            #region ahx

            if (ahxResamplingRateTables != null && AhxResamplingRateTables.Count > 0)
            {
                var obj = new FensaRaSoundSettingObject();
                obj.DisplayName = ahxDisplayName;
                obj.ComplressType = EnumEncodeCodecs.AHX;
                obj.DefaultSamplingRateIndex = ahxDefaultSamplingRateIndex;
                obj.ResamplingRateTables = AhxResamplingRateTables.ToArray();
                settings.Add(obj);
            }

            #endregion

            #region hca

            // With the default set, HCA, HCAMX, WiiU, VAG2 and XMA all come from the same built-in
            // source, so each produces an entry with the same entries but its own default index.
            if (hcaResamplingRateTables != null && hcaResamplingRateTables.Count > 0)
            {
                var obj = new FensaRaSoundSettingObject();
                obj.DisplayName = hcaDisplayName;
                obj.ComplressType = EnumEncodeCodecs.HCA;
                obj.DefaultSamplingRateIndex = hcaDefaultSamplingRateIndex;
                obj.ResamplingRateTables = hcaResamplingRateTables.ToArray();
                settings.Add(obj);
            }

            #endregion

            #region hcaMx

            if (hcaMxResamplingRateTables != null && hcaMxResamplingRateTables.Count > 0)
            {
                var obj = new FensaRaSoundSettingObject();
                obj.DisplayName = hcaMxDisplayName;
                obj.ComplressType = EnumEncodeCodecs.HCAMX;
                obj.DefaultSamplingRateIndex = hcaMxDefaultSamplingRateIndex;
                obj.ResamplingRateTables = hcaMxResamplingRateTables.ToArray();
                settings.Add(obj);
            }

            #endregion

            #region WiiU

            // Wii ADPCM, VAG, ATRAC3plus and PSP ATRAC3 have no block in this method, so the WiiU
            // entry follows HCAMX directly.
            if (wiiUResamplingRateTables != null && wiiUResamplingRateTables.Count > 0)
            {
                var obj = new FensaRaSoundSettingObject();
                obj.DisplayName = wiiUAdpcmDisplayName;
                obj.ComplressType = EnumEncodeCodecs.WIIUADPCM;
                obj.DefaultSamplingRateIndex = wiiUDefaultSamplingRateIndex;
                obj.ResamplingRateTables = wiiUResamplingRateTables.ToArray();
                settings.Add(obj);
            }

            #endregion

            #region Nintendo 3DS

            if (nintendo3dsResamplingRateTables != null && nintendo3dsResamplingRateTables.Count > 0)
            {
                var obj = new FensaRaSoundSettingObject();
                obj.DisplayName = nintendo3dsDisplayName;
                obj.ComplressType = EnumEncodeCodecs._3DSADPCM;
                obj.DefaultSamplingRateIndex = nintendo3dsDefaultSamplingRateIndex;
                obj.ResamplingRateTables = nintendo3dsResamplingRateTables.ToArray();
                settings.Add(obj);
            }

            #endregion

            #region vag2(PS Vita)

            // VAG2 is emitted only when its own table is non-empty; the VAG table is not used as a
            // fallback.
            if (vag2ResamplingRateTables != null && vag2ResamplingRateTables.Count > 0)
            {
                var obj = new FensaRaSoundSettingObject();
                obj.DisplayName = vag2DisplayName;
                obj.ComplressType = EnumEncodeCodecs.VITAVAG;
                obj.DefaultSamplingRateIndex = vag2DefaultSamplingRateIndex;
                obj.ResamplingRateTables = vag2ResamplingRateTables.ToArray();
                settings.Add(obj);
            }

            // A single non-empty ATRAC9 table yields two entries, one for Vita and one for PS4.
            // They have the same default index and separate arrays that hold the same entry
            // objects.
            if (atrac9ResamplingRateTables != null && atrac9ResamplingRateTables.Count > 0)
            {
                {
                    var obj = new FensaRaSoundSettingObject();
                    obj.DisplayName = atrac9DisplayName;
                    obj.ComplressType = EnumEncodeCodecs.VITAATRAC9;
                    obj.DefaultSamplingRateIndex = atrac9DefaultSamplingRateIndex;
                    obj.ResamplingRateTables = atrac9ResamplingRateTables.ToArray();
                    settings.Add(obj);
                }

                {
                    var obj = new FensaRaSoundSettingObject();
                    // Goes through the property rather than the field; the getter returns the
                    // field directly, so the value is the same.
                    obj.DisplayName = Atrac9Ps4DisplayName;
                    obj.ComplressType = EnumEncodeCodecs.PS4ATRAC9;
                    obj.DefaultSamplingRateIndex = atrac9DefaultSamplingRateIndex;
                    obj.ResamplingRateTables = atrac9ResamplingRateTables.ToArray();
                    settings.Add(obj);
                }
            }

            #endregion

            #region XMA

            // XMA is placed after both ATRAC9 entries, making it the last entry whenever its table
            // is non-empty.
            if (xmaResamplingRateTables != null && xmaResamplingRateTables.Count > 0)
            {
                var obj = new FensaRaSoundSettingObject();
                obj.DisplayName = xmaDisplayName;
                obj.ComplressType = EnumEncodeCodecs.XMA;
                obj.DefaultSamplingRateIndex = xmaDefaultSamplingRateIndex;
                obj.ResamplingRateTables = xmaResamplingRateTables.ToArray();
                settings.Add(obj);
            }

            #endregion

            // Never null; callers get an empty list when nothing qualifies.
            return settings;
        }

        /// <summary>Soundの設定値をロードします。</summary>
        /// <param name="settingFileName">設定ファイル名。</param>
        /// <returns>Soundの設定値を返します。</returns>
        public static FensaRaSoundSettings LoadSoundSetting(string settingFileName)
        {
            // Null here means nothing usable was read. It stays null when the file is missing,
            // when the read throws before assignment, or when the read returns something that is
            // not this type, and the fallback further down then builds the default set.
            FensaRaSoundSettings setting = null;
            // File.Exists returns false rather than throwing for a null, empty or invalid path, so
            // such input leads straight to the default set.
            if (File.Exists(settingFileName) == true)
            {//設定ファイルが存在する場合。
                // Any exception in the read or in the repairs below is caught and dropped. If it
                // is thrown after setting has been assigned, the partly adjusted object is
                // returned instead of the defaults.
                try
                {
                    // The as cast turns a result of another type into null instead of throwing,
                    // which sends it to the same default branch as a missing file.
                    setting = FensaRaObjectUtility.XmlDeserialize(settingFileName, typeof(FensaRaSoundSettings)) as FensaRaSoundSettings;
                    if (setting != null)
                    {
                        // Example: TargetType DS with Version 1.0 enters here, and DS with Version
                        // 0.9 goes to the else branch. Only the ADPCM, ADX, AHX and HCA tables are
                        // replaced. The other tables keep their deserialized entries, and this
                        // branch does not renumber them or change ResamplingQuality.
                        if (
                            (setting.TargetType == TargetType.DS) &&
                            (setting.Version > StartedVersion)
                            )
                        {//DS版設定ファイルを再設定する。
                            #region DSAdpcm

                            // A new list is created before AddRange so the built-in entries
                            // replace, rather than append to, whatever the file held.
                            setting.AdpcmResamplingRateTables = new List<FensaRaResamplingRateObject>();
                            // かぶせる場合
                            setting.AdpcmResamplingRateTables.AddRange(FensaRaObjectUtility.DefaultAdpcmResamplingRateObjects());
                            // 2 is a position in the built-in ADPCM entries just added, so the
                            // built-in list must have at least three entries for this index to
                            // point at one.
                            setting.AdpcmDefaultSamplingRateIndex = 2;

                            #endregion

                            #region DSAdx

                            setting.AdxResamplingRateTables = new List<FensaRaResamplingRateObject>();
                            // かぶせる場合
                            setting.AdxResamplingRateTables.AddRange(FensaRaObjectUtility.DefaultAdxResamplingRateObjects());
                            // 3 assumes at least four built-in ADX entries.
                            setting.AdxDefaultSamplingRateIndex = 3;

                            #endregion

                            #region DSAhx

                            setting.AhxResamplingRateTables = new List<FensaRaResamplingRateObject>();
                            // かぶせる場合
                            setting.AhxResamplingRateTables.AddRange(FensaRaObjectUtility.DefaultAhxResamplingRateObjects());
                            // 2 assumes at least three built-in AHX entries.
                            setting.AhxDefaultSamplingRateIndex = 2;

                            #endregion

                            #region HCA

                            setting.HcaResamplingRateTables = new List<FensaRaResamplingRateObject>();
                            // かぶせる場合
                            setting.HcaResamplingRateTables.AddRange(FensaRaObjectUtility.DefaultHcaResamplingRateObjects());
                            // HCAMX is not rebuilt on this path; only the HCA table and its index
                            // are replaced.
                            setting.HcaDefaultSamplingRateIndex = 2;

                            #endregion
                        }
                        else
                        {
                            //ADX7の場合には最高品質を選択させる。
                            if (setting.TargetType == TargetType.ADX7)
                            {
                                // Runs before the table checks and does not depend on them. A DS
                                // file never reaches this line, so ADX7 is the only target that
                                // changes quality here.
                                setting.ResamplingQuality = EnumQualityResampling.MaximumQuality;
                            }

                            // Each non-null table is passed to RefreshResamplingDisplayIndex,
                            // which renumbers it only when some entry lacks a display index. Null
                            // tables stay null, and GetSounrSettings skips them later.
                            if (setting.AdpcmResamplingRateTables != null)
                            {
                                RefreshResamplingDisplayIndex(setting.AdpcmResamplingRateTables);
                            }

                            if (setting.AdxResamplingRateTables != null)
                            {
                                RefreshResamplingDisplayIndex(setting.AdxResamplingRateTables);
                            }

                            if (setting.AhxResamplingRateTables != null)
                            {
                                RefreshResamplingDisplayIndex(setting.AhxResamplingRateTables);
                            }

                            if (setting.HcaResamplingRateTables != null)
                            {
                                RefreshResamplingDisplayIndex(setting.HcaResamplingRateTables);
                            }

                            if (setting.HcaMxResamplingRateTables != null)
                            {
                                RefreshResamplingDisplayIndex(setting.HcaMxResamplingRateTables);
                            }

                            // The private fields are read directly here; they are the same lists
                            // the properties return, so there is no difference from the property
                            // form used above.
                            if (setting.wiiResamplingRateTables != null)
                            {
                                RefreshResamplingDisplayIndex(setting.wiiResamplingRateTables);
                            }

                            if (setting.wiiUResamplingRateTables != null)
                            {
                                RefreshResamplingDisplayIndex(setting.wiiUResamplingRateTables);
                            }

                            if (setting.Nintendo3dsResamplingRateTables != null)
                            {
                                RefreshResamplingDisplayIndex(setting.Nintendo3dsResamplingRateTables);
                            }

                            if (setting.vagResamplingRateTables != null)
                            {
                                RefreshResamplingDisplayIndex(setting.vagResamplingRateTables);
                            }

                            if (setting.atrac3ResamplingRateTables != null)
                            {
                                RefreshResamplingDisplayIndex(setting.atrac3ResamplingRateTables);
                            }

                            if (setting.pspAtrac3ResamplingRateTables != null)
                            {
                                RefreshResamplingDisplayIndex(setting.pspAtrac3ResamplingRateTables);
                            }

                            if (setting.vag2ResamplingRateTables != null)
                            {
                                RefreshResamplingDisplayIndex(setting.vag2ResamplingRateTables);
                            }

                            // The ATRAC9 table is examined only when the file supplied one. A file
                            // without it leaves the table null on this path, because the default
                            // set is built only when setting itself is null.
                            if (setting.atrac9ResamplingRateTables != null)
                            {
                                //12kHz/24kHzに対応している場合は初期のテーブルに置き換える。
                                if (Atrac9Encoder.CanRateOf12And24kHz())
                                {
                                    setting.Atrac9ResamplingRateTables = new List<FensaRaResamplingRateObject>();
                                    setting.Atrac9ResamplingRateTables.AddRange(FensaRaObjectUtility.DefaultAtrac9ResamplingRateObjects());
                                }

                                // Renumbers whichever list is now stored, so the built-in entries
                                // are also checked for missing display indexes.
                                RefreshResamplingDisplayIndex(setting.Atrac9ResamplingRateTables);
                            }

                            // XMA is the last table checked. Tables not named in this branch are
                            // returned exactly as deserialized.
                            if (setting.xmaResamplingRateTables != null)
                            {
                                RefreshResamplingDisplayIndex(setting.xmaResamplingRateTables);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            // Reached when no file was found or nothing usable was read. The default set fills
            // every table except ADPCM and AHX, so GetSounrSettings emits no entries for those
            // two. TargetType, Version and ResamplingQuality keep their initial values.
            if (setting == null)
            {//設定値を初期化する。
                setting = new FensaRaSoundSettings();

                #region ADX2ADX

                // Each table below gets a new List filled by AddRange, so it is a separate list
                // even where two codecs share a source.
                setting.AdxResamplingRateTables = new List<FensaRaResamplingRateObject>();
                setting.AdxResamplingRateTables.AddRange(FensaRaObjectUtility.DefaultAdx2AdxResamplingRateObjects());
                // 1 is a position in the ADX built-in entries, so the built-in list must have at
                // least two entries.
                setting.AdxDefaultSamplingRateIndex = 1;

                #endregion

                #region ADX2HCA

                // The HCA entries are the most reused source in this set. HCA, HCAMX, WiiU, VAG,
                // VAG2 and XMA are all filled from DefaultAdx2HcaResamplingRateObjects.
                setting.HcaResamplingRateTables = new List<FensaRaResamplingRateObject>();
                setting.HcaResamplingRateTables.AddRange(FensaRaObjectUtility.DefaultAdx2HcaResamplingRateObjects());
                setting.HcaDefaultSamplingRateIndex = 1;


                setting.HcaMxResamplingRateTables = new List<FensaRaResamplingRateObject>();
                setting.HcaMxResamplingRateTables.AddRange(FensaRaObjectUtility.DefaultAdx2HcaResamplingRateObjects());
                setting.HcaMxDefaultSamplingRateIndex = 1;

                #endregion

                #region ADX2WiiADPCM

                // The Wii table gets its own built-in source, unlike WiiU below.
                setting.wiiResamplingRateTables = new List<FensaRaResamplingRateObject>();
                setting.wiiResamplingRateTables.AddRange(FensaRaObjectUtility.DefaultAdx2AdpcmWiiResamplingRateObjects());
                setting.wiiDefaultSamplingRateIndex = 0;

                #endregion

                #region WiiU

                setting.wiiUResamplingRateTables = new List<FensaRaResamplingRateObject>();
                setting.wiiUResamplingRateTables.AddRange(FensaRaObjectUtility.DefaultAdx2HcaResamplingRateObjects());
                setting.wiiUDefaultSamplingRateIndex = 0;

                #endregion

                #region Nintendo 3DS

                // The 3DS table has its own source, DefaultAdx2Adpcm3DSResamplingRateObjects.
                setting.Nintendo3dsResamplingRateTables = new List<FensaRaResamplingRateObject>();
                setting.Nintendo3dsResamplingRateTables.AddRange(FensaRaObjectUtility.DefaultAdx2Adpcm3DSResamplingRateObjects());
                setting.Nintendo3dsDefaultSamplingRateIndex = 0;

                #endregion

                #region VAG

                // VAG uses index 1 while VAG2 below uses 0, even though both are filled from the
                // same source.
                setting.vagResamplingRateTables = new List<FensaRaResamplingRateObject>();
                setting.vagResamplingRateTables.AddRange(FensaRaObjectUtility.DefaultAdx2HcaResamplingRateObjects());
                setting.vagDefaultSamplingRateIndex = 1;

                #endregion

                #region ATRAC3+

                // ATRAC3plus and PSP ATRAC3 share the Atrac3 source and index 0.
                setting.atrac3ResamplingRateTables = new List<FensaRaResamplingRateObject>();
                setting.atrac3ResamplingRateTables.AddRange(FensaRaObjectUtility.DefaultAdx2Atrac3ResamplingRateObjects());
                setting.atrac3DefaultSamplingRateIndex = 0;

                #endregion

                #region ATRAC3

                setting.pspAtrac3ResamplingRateTables = new List<FensaRaResamplingRateObject>();
                setting.pspAtrac3ResamplingRateTables.AddRange(FensaRaObjectUtility.DefaultAdx2Atrac3ResamplingRateObjects());
                setting.pspAtrac3DefaultSamplingRateIndex = 0;

                #endregion

                #region VAG2(PSVITA)

                setting.vag2ResamplingRateTables = new List<FensaRaResamplingRateObject>();
                setting.vag2ResamplingRateTables.AddRange(FensaRaObjectUtility.DefaultAdx2HcaResamplingRateObjects());
                setting.vag2DefaultSamplingRateIndex = 0;

                #endregion

                #region ATRAC9(PSVITA)

                // Unlike the load path, this uses the built-in ATRAC9 entries without checking
                // Atrac9Encoder.CanRateOf12And24kHz.
                setting.atrac9ResamplingRateTables = new List<FensaRaResamplingRateObject>();
                setting.atrac9ResamplingRateTables.AddRange(FensaRaObjectUtility.DefaultAtrac9ResamplingRateObjects());
                setting.atrac9DefaultSamplingRateIndex = 0;

                #endregion

                #region XMA

                // No table in this default set is passed to RefreshResamplingDisplayIndex, so
                // entries keep whatever DisplayIndex the built-in objects carry.
                setting.xmaResamplingRateTables = new List<FensaRaResamplingRateObject>();
                setting.xmaResamplingRateTables.AddRange(FensaRaObjectUtility.DefaultAdx2HcaResamplingRateObjects());
                setting.xmaDefaultSamplingRateIndex = 0;

                #endregion

            }

            // Never null: either the loaded and adjusted object or the freshly built default set.
            return setting;
        }

        /// <summary>
        /// 表示用のインデックスを最新のインデックス構成に変更します。
        /// </summary>
        /// <param name="list">リスト。</param>
        private static void RefreshResamplingDisplayIndex(List<FensaRaResamplingRateObject> list)
        {
            // The check is all or nothing. One entry with a negative DisplayIndex causes the whole
            // list to be renumbered, while a list with no negative values is left exactly as it
            // is.
            bool validated = true;
            foreach (var obj in list)
            {
                // Example: DisplayIndex values 0, -1, 2 stop the scan at the second entry and lead
                // to renumbering. Values 3, 1, 0 pass unchanged because none is negative. An empty
                // list has nothing to scan, so nothing changes.
                if (obj.DisplayIndex < 0)
                {//表示用インデックスが登録されていない。
                    validated = false;
                    break;
                }
            }

            if (!validated)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    // Index is overwritten together with DisplayIndex, so any stored Index values
                    // are lost and list order becomes both numbers. After renumbering, 0, -1, 2
                    // becomes 0, 1, 2 for both fields.
                    list[i].Index = i;
                    list[i].DisplayIndex = i;
                }
            }
        }

        /// <summary>
        /// 指定したエンコードタイプのCommandLineSamplingRateTable配列を取得します。
        /// </summary>
        /// <returns>指定したエンコードタイプのCommandLineSamplingRateTable配列。</returns>
        public string[] GetCommandLineSamplingRateTable(EnumEncodeCodecs codecs)
        {
            // Collects the Template strings. The result is an empty array, not null, when the
            // codec has no case below or its table is null.
            var tables = new List<string>();

            List<FensaRaResamplingRateObject> targetList = null;
            // Maps each codec to one stored list. VITAATRAC9 and PS4ATRAC9 share the ATRAC9 list,
            // and any enum value without a case leaves targetList null.
            switch (codecs)
            {
                case EnumEncodeCodecs.DSADPCM:
                    targetList = this.adpcmResamplingRateTables;
                    break;

                case EnumEncodeCodecs.ADX:
                    targetList = this.adxResamplingRateTables;
                    break;

                case EnumEncodeCodecs.AHX:
                    targetList = this.ahxResamplingRateTables;
                    break;

                case EnumEncodeCodecs.HCA:
                    targetList = this.hcaResamplingRateTables;
                    break;

                case EnumEncodeCodecs.HCAMX:
                    targetList = this.hcaMxResamplingRateTables;
                    break;

                case EnumEncodeCodecs._3DSADPCM:
                    targetList = this.nintendo3dsResamplingRateTables;
                    break;

                case EnumEncodeCodecs.VAG:
                    targetList = this.vagResamplingRateTables;
                    break;

                case EnumEncodeCodecs.PSPATRAC3PLUS:
                    targetList = this.atrac3ResamplingRateTables;
                    break;

                case EnumEncodeCodecs.PSPATRAC3:
                    targetList = this.pspAtrac3ResamplingRateTables;
                    break;

                case EnumEncodeCodecs.WIIADPCM:
                    targetList = this.wiiResamplingRateTables;
                    break;

                case EnumEncodeCodecs.WIIUADPCM:
                    targetList = this.wiiUResamplingRateTables;
                    break;

                case EnumEncodeCodecs.VITAVAG:
                    targetList = this.vag2ResamplingRateTables;
                    break;

                case EnumEncodeCodecs.VITAATRAC9:
                case EnumEncodeCodecs.PS4ATRAC9:
                    targetList = this.atrac9ResamplingRateTables;
                    break;

                case EnumEncodeCodecs.XMA:
                    targetList = this.xmaResamplingRateTables;
                    break;

            }

            // A null table is skipped instead of dereferenced; an empty table also gives an empty
            // array.
            if (targetList != null)
            {
                for (int i = 0; i < targetList.Count; i++)
                {
                    // One string per entry, in list order, so position i in the result matches
                    // entry i of the table. A null Template is added as null.
                    tables.Add(targetList[i].Template);
                }
            }

            // A new array each call, so changing it does not touch the stored entries.
            return tables.ToArray();
        }

        /// <summary>Soundの設定ファイルパスを返します。</summary>
        /// <returns>Soundの設定ファイルパスを返します。</returns>
        public static string GetSettingConfigPath()
        {
            // The path is built by ProcessEncoder.GetEntryEncoderApplicationPath from the current
            // file name. The older name is tried only when no file exists at this path, so the
            // current name wins when both files exist.
            string path = ProcessEncoder.GetEntryEncoderApplicationPath(SettingFileName);
            // コンフィグファイル名が変更されたので、もし見つからなかったらフォールバック
            if(!File.Exists(path))
                path = ProcessEncoder.GetEntryEncoderApplicationPath(OldSettingFileName);
            // When neither file exists, the old-name path is returned anyway. LoadSoundSetting
            // then finds no file there and builds the default set.
            return path; 
        }
    }
}

/*
 * Builds the row objects of the configuration tables: each Make method turns one source object
 * into a table entry and appends it to an ArrayList supplied by the caller. Cross-references are
 * stored as positions found with IndexOf in the lists held by tomConfig or in a list passed in, so
 * those lists must be complete and in their final order before these methods run. Buses, DSP
 * settings and bus links are described by a count plus the lowest member position, which describes
 * a range in the shared list. DSP parameters and AISAC references are packed into byte arrays,
 * most significant byte first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using VellaNia.SolraTro.AcCore.AcCoreTomObject;

namespace VellaNia.Adx2.CodeGenerator
{
    /// <summary>
    /// SolraTroData形式ファイルをCode形式ファイルへ変換する機能を
    /// 提供します。
    /// </summary>
    public partial class CodeGen
    {
        /* カテゴリ名テーブルを作成する */
        private void MakeCategoryNameTable(
            AcTomCategoryName tomCategoryName,
            ArrayList categoryNameList, 
            List<AcTomCategory> CategoryList)
        {
            AcCdgnAcfCategoryNameTable name = new AcCdgnAcfCategoryNameTable();
            name.Name = tomCategoryName.Name;
            // The category is stored by its position in the CategoryList argument, narrowed to 16
            // bits, so the entries of that list decide the written index.
            name.Index = (ushort)CategoryList.IndexOf(tomCategoryName.Category);
            categoryNameList.Add(name);
        }

        /* カテゴリテーブルを作成する */
        private void MakeCategoryTable(
            AcTomCategory tomCategory,
            ArrayList categoryList,
            ArrayList commandList,
            HybridDictionary commandHash)
        {
            AcCdgnAcfCategoryTable category = new AcCdgnAcfCategoryTable();
            category.Id = tomCategory.Id;
            category.GroupIndex = tomCategory.GroupIndex;

            // Command and parameter pallet tables are built only when a command list is supplied;
            // otherwise both fields keep whatever the new table object holds.
            if (commandList != null)
            {
                if (tomCategory.CommandList.Count > 0)
                {
                    // MakeCommandTable shares commandList and commandHash across both calls, so
                    // the command entries and the pallet entries accumulate in the same table.
                    category.CommandIndex =
                                MakeCommandTable(
                                    tomCategory.CommandList,
                                    commandList,
                                    commandHash);
                }
                if (tomCategory.ParameterPallet.Count > 0)
                {
                    category.ParameterPallet =
                                MakeCommandTable(
                                    tomCategory.ParameterPallet,
                                    commandList,
                                    commandHash);
                }
            }

            if (tomCategory.AisacList.Count > 0)
            {
                // Each AISAC reference takes two bytes, so a category with 3 AISACs gets a 6-byte
                // array.
                byte[] AisacIndexList = new byte[tomCategory.AisacList.Count * 2];
                int pos = 0;
                int index = 0;
                for (pos = 0; pos < tomCategory.AisacList.Count; pos++)
                {
                    // Global AISACs are indexed in tomConfig.GlobalAisacList and tagged with the
                    // top bit, while other AISACs are indexed in tomConfig.AisacList with the top
                    // bit clear. For example, global position 5 becomes 0x8005 and is written as
                    // 0x80, 0x05, and local position 5 is written as 0x00, 0x05.
                    if(tomCategory.AisacList[pos].AisacReferenceType == AcTomAisac.EnumAisacReferenceType.Global)
                    {
                        ushort val = (ushort)tomConfig.GlobalAisacList.IndexOf(tomCategory.AisacList[pos]);
                        val |= 0x8000;
                        AisacIndexList[index++] = (byte)(val >> 8);
                        AisacIndexList[index++] = (byte)(val & 0xFF);
                    }
                    else
                    {
                        ushort val = (ushort)tomConfig.AisacList.IndexOf(tomCategory.AisacList[pos]);
                        AisacIndexList[index++] = (byte)(val >> 8);
                        AisacIndexList[index++] = (byte)(val & 0xFF);
                    }
                }
                category.Aisacs = AisacIndexList;
            }

            categoryList.Add(category);
        }

        /* グローバルAisacテーブルを作成する */
        private void MakeAisacNameTable(
            AcTomAisacName tomAisacName,
            ArrayList globalAisacNameList,
            List<AcTomAisac> AisacList)
        {
            AcCdgnAisacNameTable name = new AcCdgnAisacNameTable();
            name.Name = tomAisacName.Name;
            // Uses the same position-in-list scheme as the category name table, here against the
            // AISAC list passed in.
            name.Index = (ushort)AisacList.IndexOf(tomAisacName.Aisac);
            globalAisacNameList.Add(name);
        }

        /// <summary>
        /// Writes the four bytes of the float in reverse of BitConverter's order, which gives
        /// big-endian output on a little-endian host.
        /// </summary>
        private void WriteToStream(Stream stm, float val)
        {
            byte[] buff = BitConverter.GetBytes(val);
            for (int i = 0; i < 4; i++)
            {
                stm.Write(buff, 3 - i, 1);
            }
        }

        /// <summary>
        /// Same reversal as the float overload: on a little-endian host, 0x01020304 comes from
        /// GetBytes as 04 03 02 01 and is written as 01 02 03 04.
        /// </summary>
        private void WriteToStream(Stream stm, uint val)
        {
            byte[] buff = BitConverter.GetBytes(val);
            for (int i = 0; i < 4; i++)
            {
                stm.Write(buff, 3 - i, 1);
            }
        }

        private void WriteToStream(Stream stm, byte val)
        {
            stm.WriteByte(val);
        }

        /* DSP FXテーブルを作成する */
        private void MakeDspFxTable(
            AcTomFx tomFx,
            ArrayList dspFxList)
        {
            AcCdgnAcfDspFxTable dspFx = new AcCdgnAcfDspFxTable();

            dspFx.SrType = tomFx.SoundRendererType;
            dspFx.FxType = tomFx.FxType;

            // The parameter block is sized from GetParametersSize, and the MemoryStream wraps that
            // fixed array, so the written values must fit in it; a MemoryStream over a given array
            // cannot grow.
            if (tomFx.GetParametersSize() > 0)
            {
                dspFx.Parameters = new byte[tomFx.GetParametersSize()];

                MemoryStream st = new MemoryStream(dspFx.Parameters);

                // Only float, byte and uint values are written, at 4, 1 and 4 bytes; a value of
                // any other type is skipped and leaves its space in the array unwritten.
                foreach (object buf in tomFx.GetPrameters())
                {
                    if (buf is float)
                    {
                        WriteToStream(st, (float)buf);
                    }
                    else if (buf is byte)
                    {
                        WriteToStream(st, (byte)buf);
                    }
                    else if(buf is uint)
                    {
                        WriteToStream(st, (uint)buf);
                    }
                }
            }

            dspFx.BackupWorkOffset = tomFx.BackupWorkOffset;
            dspFxList.Add(dspFx);
        }

        /* DSP Settingテーブルを作成する */
        private void MakeDspSettingTable(
            AcTomDspSetting tomDspSetting,
            ArrayList dspSettingList)
        {
            AcCdgnAcfDspSettingTable dspSettingParameters = new AcCdgnAcfDspSettingTable();

            dspSettingParameters.Name = tomDspSetting.Name;

            // Counts are narrowed to a byte, so they hold the intended value only up to 255.
            dspSettingParameters.NumBuses = (byte)(tomDspSetting.BusList.Count);
            // Keeps the smallest bus position that is lower than the value StartIndex already
            // holds; together with NumBuses this gives the first entry and length of a run in
            // tomConfig.BusList.
            foreach(AcTomBus tomBus in tomDspSetting.BusList)
            {
                if(tomConfig.BusList.IndexOf(tomBus) < dspSettingParameters.StartIndex)
                {
                    dspSettingParameters.StartIndex = (ushort)(tomConfig.BusList.IndexOf(tomBus));
                }
            }

            dspSettingParameters.NumExtendBuses = (byte)(tomDspSetting.ExtendBusList.Count);
            // Extended buses are searched in the same tomConfig.BusList as ordinary buses, so both
            // ranges index one shared bus table.
            foreach(AcTomBus tomBus in tomDspSetting.ExtendBusList)
            {
                if(tomConfig.BusList.IndexOf(tomBus) < dspSettingParameters.StartExtendBusIndex)
                {
                    dspSettingParameters.StartExtendBusIndex = (ushort)tomConfig.BusList.IndexOf(tomBus);
                }
            }

            dspSettingParameters.NumSnapshots = (byte)(tomDspSetting.SnapshotList.Count);
            // Snapshot positions come from tomConfig.DspSettingSnapshotList, using the same
            // lowest-position rule as the buses.
            foreach(AcTomDspSettingSnapshot tomDspSettingSnap in tomDspSetting.SnapshotList)
            {
                if(tomConfig.DspSettingSnapshotList.IndexOf(tomDspSettingSnap) < dspSettingParameters.SnapshotStartIndex)
                {
                    dspSettingParameters.SnapshotStartIndex =  (ushort)tomConfig.DspSettingSnapshotList.IndexOf(tomDspSettingSnap);
                }
            }

            dspSettingParameters.SnapshotWorkSize = tomDspSetting.SnapshotWorkSize;

            dspSettingList.Add(dspSettingParameters);
        }

        /* DSPバステーブルを作成する */
        private void MakeBusTable(
            AcTomBus tomBus,
            ArrayList busList)
        {
            AcCdgnAcfBusTable dspbus = new AcCdgnAcfBusTable();

            dspbus.BusNo = tomBus.BusNo;
            dspbus.Volume = tomBus.Volume;
            dspbus.Pan3dVolume = tomBus.Pan3dVolume;
            dspbus.Pan3dAngle = tomBus.Pan3dAngle;
            dspbus.Pan3dDistance = tomBus.Pan3dDistance;
            dspbus.NumFxs = (byte)(tomBus.FxList.Count);
            dspbus.BackupWorkOffset = tomBus.BackupWorkOffset;

            // Finds the lowest position of this bus's effects in tomConfig.DspFxList, so the bus
            // refers to its effects as StartFxIndex plus NumFxs.
            foreach (AcTomFx tomFx in tomBus.FxList)
            {

                if (tomConfig.DspFxList.IndexOf(tomFx) < dspbus.StartFxIndex)
                {
                    dspbus.StartFxIndex = (ushort)(tomConfig.DspFxList.IndexOf(tomFx));
                }
            }

            dspbus.NumBusLinks = (byte)(tomBus.DspBusLinkList.Count);
            // Bus links are located the same way, in tomConfig.DspBusLinkList.
            foreach(AcTomBusLink tomBusLink in tomBus.DspBusLinkList)
            {
                if(tomConfig.DspBusLinkList.IndexOf(tomBusLink) < dspbus.StartBusLinkIndex)
                {
                    dspbus.StartBusLinkIndex = (ushort)tomConfig.DspBusLinkList.IndexOf(tomBusLink);
                }
            }

            // The bus name is referenced by its position in tomConfig.BusNameList, the same name
            // table that bus links use.
            dspbus.BusNameIndex = (ushort)tomConfig.BusNameList.IndexOf(tomBus.Name);

            busList.Add(dspbus);
        }

        /* DSPバスリンクテーブルを作成する */
        private void MakeBusLinkTable(
            AcTomBusLink tomBusLink,
            ArrayList busLinkList)
        {
            AcCdgnAcfBusLinkTable dspBusLink = new AcCdgnAcfBusLinkTable();

            dspBusLink.SendBusNo = tomBusLink.BusSendNo;
            dspBusLink.SendLevel = tomBusLink.BusSendLevel;
            dspBusLink.Type = (byte)tomBusLink.BusSendType;
            dspBusLink.BackupWorkOffset = tomBusLink.BackupWorkOffset;

            // A bus link holds only the name of its target bus. The matching name entry is found
            // by comparing StringValue with BusSendName, and its position becomes the link's name
            // index.
            AcTomStringValue tomName = tomConfig.BusNameList.Find(delegate(AcTomStringValue x)
            {
                return x.StringValue ==  tomBusLink.BusSendName;
            });
            dspBusLink.BusNameIndex = (ushort)tomConfig.BusNameList.IndexOf(tomName);

            busLinkList.Add(dspBusLink);
        }

        /* Voice Limit Groupのサイズ分のWorkを作成する */
        private void MakeVoiceLimitGroupWrok(
            ArrayList voiceLimitGroupList,
            ArrayList voiceLimitGroupWorkList)
        {
            AcCdgnAcfVoiceLimitWork voiceLimitGroupWork = new AcCdgnAcfVoiceLimitWork();
            // One work buffer is sized for all groups together: 8 bytes per group plus 24, so 3
            // groups need 48 bytes. The list must already hold every group entry when this is
            // called.
            voiceLimitGroupWork.Work = new byte[voiceLimitGroupList.Count * 8 + 24];
            voiceLimitGroupWorkList.Add(voiceLimitGroupWork);
        }
        /* Voice Limit Groupテーブルを作成する */
        private void MakeVoiceLimitGroupTable(
            AcTomVoiceLimitGroup tomVoiceLimitGroup,
            ArrayList voiceLimitGroupList)
        {
            AcCdgnAcfVoiceLimitGroupTable voiceLimitGroup = new AcCdgnAcfVoiceLimitGroupTable();
            voiceLimitGroup.GroupName = tomVoiceLimitGroup.VoiceLimitGroupName;
            // The voice limit is narrowed to a byte.
            voiceLimitGroup.MaxNumbers = (byte)tomVoiceLimitGroup.VoiceLimitNum;
            voiceLimitGroupList.Add(voiceLimitGroup);
        }

        /* Voice Limit Groupテーブルを作成する */
        private void MakeVoiceLimitGroupTable4Md5Hash(
            AcTomVoiceLimitGroup tomVoiceLimitGroup,
            ArrayList voiceLimitGroupList)
        {
            // This variant copies only the group name and leaves out the maximum count that
            // MakeVoiceLimitGroupTable stores.
            AcCdgnAcfVoiceLimitGroupTable4Md5Hash voiceLimitGroup = new AcCdgnAcfVoiceLimitGroupTable4Md5Hash();
            voiceLimitGroup.GroupName = tomVoiceLimitGroup.VoiceLimitGroupName;
            voiceLimitGroupList.Add(voiceLimitGroup);
        }
    }
}

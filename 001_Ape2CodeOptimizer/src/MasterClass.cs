using Ape2CodeOptimizer.Properties;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ape2CodeOptimizer
{
    /// <summary>
    /// AebFormat
    /// </summary>
	internal static class AebFormat
	{
        /// <summary>タグの値</summary>
		public const uint HEADER_TAG = ('A' << 24) + ('E' << 16) + ('B' << 8) + 'C';

        /// <summary>印字数値最大数</summary>
		public const int _CRI_AEROL_PRINT_NUMS = 16;

        /// <summary>全体管理テーブル</summary>
		public enum CRI_AEROL : int
		{
			/// <summary>背景</summary>
			CRI_AEROL_BACKGROUND = 0,
			/// <summary>静止画面</summary>
			CRI_AEROL_STATIC,
			/// <summary>前景</summary>
			CRI_AEROL_FOREGROUND,
			/// <summary>通常</summary>
			CRI_AEROL_STANDARD,
		};

        /// <summary>エフェクト</summary>
        public enum CRI_AEROL_EFFECT : int
		{
			/// <summary>なし</summary>
			CRI_AEROL_EFFECT_NONE = 0,
			/// <summary>画面振動</summary>
			CRI_AEROL_EFFECT_SHAKE = 1,
			/// <summary>背景面</summary>
			CRI_AEROL_EFFECT_BACKGROUND = 2,
			/// <summary>スタンプ3d</summary>
			CRI_AEROL_EFFECT_STAMP_3D = 3,
			/// <summary>スタンプ上</summary>
			CRI_AEROL_EFFECT_STAMP_UP = 4,
			/// <summary>スタンプ下</summary>
			CRI_AEROL_EFFECT_STAMP_DOWN = 5,
			/// <summary>スタンプ左</summary>
			CRI_AEROL_EFFECT_STAMP_LEFT = 6,
			/// <summary>スタンプ右</summary>
			CRI_AEROL_EFFECT_STAMP_RIGHT = 7,
			/// <summary>ボタン</summary>
			CRI_AEROL_EFFECT_BUTTON = 8,
		};

        /// <summary>エフェクト時印字タイプ</summary>
        public enum CRI_AEROL_PRINT : int
		{
			/// <summary>なし</summary>
			CRI_AEROL_PRINT_NONE = 0,
			/// <summary>数値</summary>
			CRI_AEROL_PRINT_NUMBER = 1,
		};

        /// <summary>テーマ構造体</summary>
        public enum CRI_AEROL_THEME : int
		{
			/// <summary>拡大入場</summary>
			CRI_AEROL_THEME_SCALE_UP = 0,
			///<summary> 拡大退場</summary>
			CRI_AEROL_THEME_SCALE_DOWN = 1,
			///<summary> 移動入場左</summary>
			CRI_AEROL_THEME_TRANS_LEFT= 2,
			/// <summary>移動入場右</summary>
			CRI_AEROL_THEME_TRANS_RIGHT = 3,
			/// <summary>移動入場下</summary>
			CRI_AEROL_THEME_TRANS_DOWN = 4,
			/// <summary>移動入場上</summary>
			CRI_AEROL_THEME_TRANS_UP = 5,
			/// <summary>2d効果</summary>
			CRI_AEROL_THEME_INOUT_2D = 6,
			/// <summary>3d効果</summary>
			CRI_AEROL_THEME_INOUT_3D = 7,
		};

        /// <summary>ボタン状態</summary>
        public enum CRI_BSTATE : int
		{
			/// <summary>なし</summary>
			CRI_BSTATE_NONE = 0,
			/// <summary>press</summary>
			CRI_BSTATE_PRESS,
			/// <summary>release</summary>
			CRI_BSTATE_RELEASE,
			/// <summary>cancel</summary>
			CRI_BSTATE_CANCEL,
		};
	}

    /// <summary>
    /// テンプレート
    /// </summary>
	internal static class AtreTemplate
	{
        /// <summary>
        /// テンプレートのテクスト
        /// </summary>
		public const string TEXT = @"<ATRT>
                <Data>
				    <Member type = ""POINTER"", name = ""SlideArray"", link = ""NAME"" />
				    <Member type = ""ARRAY_SIZE"", name = ""SlideNum"", size = 4, array = ""SlideArray"" />

                    <Member type = ""POINTER"", name = ""PrintNumberArray"", link = ""NAME"" />
				    <Member type = ""ARRAY_SIZE"", name = ""PrintNumberNum"", size = 4, array = ""PrintNumberArray"" />

                    <Member type = ""POINTER"", name = ""ParamCtrlArray"", link = ""NAME"" />
				    <Member type = ""ARRAY_SIZE"", name = ""ParamCtrlNum"", size = 4, array = ""ParamCtrlArray"" />

                    <Member type = ""POINTER"", name = ""AreaArray"", link = ""NAME"" />
				    <Member type = ""ARRAY_SIZE"", name = ""AreaNum"", size = 4, array = ""AreaArray"" />

                    <Member type = ""POINTER"", name = ""RegionArray"", link = ""NAME"" />
				    <Member type = ""ARRAY_SIZE"", name = ""RegionNum"", size = 4, array = ""RegionArray"" />

                    <Member type = ""POINTER"", name = ""SoundArray"", link = ""NAME"" />
				    <Member type = ""ARRAY_SIZE"", name = ""SoundNum"", size = 4, array = ""SoundArray"" />
                </Data>

		    	<SlideArray>
			    	<Member type = ""Slide"", name = ""Slide"", array = -1 />
			    </SlideArray>
		    	<Slide>
				    <Member type = ""POINTER"", name = ""ShapeArray"", link = ""NAME"" />
				    <Member type = ""ARRAY_SIZE"", name = ""ShapeNum"", size = 4, array = ""ShapeArray"" />
                    <Member type = ""SINT"", name = ""Page"", size = 4 />
                    <Member type = ""SINT"", name = ""Type"", size = 4 />
                    <Member type = ""SINT"", name = ""BgPage"", size = 4 />
                    <Member type = ""SINT"", name = ""FgPage"", size = 4 />
                    <Member type = ""SINT"", name = ""StPage"", size = 4 />
                    <Member type = ""SINT"", name = ""Theme"", size = 4 />
                    <Member type = ""UINT"", name = ""BgColorBGR"", size = 4 />
                    <Member type = ""SINT"", name = ""Transition"", size = 4 />
                    <Member type = ""UINT"", name = ""AdvanceTime"", size = 4 />
                    <Member type = ""SINT"", name = ""AdvanceOnClick"", size = 4 />
                    <Member type = ""UINT"", name = ""Camera"", size = 4 />
			    </Slide>

                <ShapeArray>
			    	<Member type = ""Shape"", name = ""Shape"", array = -1 />
			    </ShapeArray>
		    	<Shape>
                    <Member type = ""SINT"", name = ""BaseX"", size = 4 />
			    	<Member type = ""SINT"", name = ""BaseY"", size = 4 />
                    <Member type = ""SINT"", name = ""BaseW"", size = 4 />
			    	<Member type = ""SINT"", name = ""BaseH"", size = 4 />

			    	<Member type = ""UINT"", name = ""_Resized"", size = 4 />

                    <Member type = ""POINTER"", name = ""ParamCtrl"", link = ""NAME"" />
                    <Member type = ""SINT"", name = ""_ParentId"", size = 4 />

                    <Member type = ""UINT"", name = ""_IsDraw"", size = 4 />
                    <Member type = ""Point"", name = ""_Pos"" />
                    <Member type = ""SINT"", name = ""_Rot"", size = 4 />
                    <Member type = ""FLOAT"", name = ""_ScaleW"", size = 4 />
                    <Member type = ""FLOAT"", name = ""_ScaleH"", size = 4 />
                    <Member type = ""SINT"", name = ""_Alpha"", size = 4 />

    				<Member type = ""POINTER"", name = ""_pTexture"", link = ""FILE"" />

                    <Member type = ""POINTER"", name = ""PatternArray"", link = ""NAME"" />
				    <Member type = ""SINT"", name = ""_PatternNum"", size = 4 />
                    <Member type = ""SINT"", name = ""_PatternInit"", size = 4 />
                    <Member type = ""SINT"", name = ""_PatternNow"", size = 4 />
    				<Member type = ""STRING"", name = ""_pPatternName"", link = """", size = 4 />

                    <Member type = ""SINT"", name = ""_Phase"", size = 4 />
                    <Member type = ""SINT"", name = ""_InWait"", size = 4 />
                    <Member type = ""SINT"", name = ""_Count"", size = 4 />
                    <Member type = ""SINT"", name = ""_Effect"", size = 4 />

                    <Member type = ""UINT"", name = ""_ButtonState"", size = 4 />
                    <Member type = ""SINT"", name = ""_ButtonId"", size = 4 />
                    <Member type = ""SINT"", name = ""_SoundId"", size = 4 />
                    <Member type = ""SINT"", name = ""_OutSignalId"", size = 4 />
                    <Member type = ""SINT"", name = ""_OutOperationId"", size = 4 />
                    <Member type = ""SINT"", name = ""_TransPageId"", size = 4 />

                    <Member type = ""SINT"", name = ""_PrintType"", size = 4 />
                    <Member type = ""SINT"", name = ""_PrintDataIndex"", size = 4 />

                    <Member type = ""SINT"", name = ""_rotVec"", size = 4 />
                    <Member type = ""SINT"", name = ""_rotCalc"", size = 4 />
               </Shape>

		    	<PrintNumberArray>
			    	<Member type = ""PrintNumber"", name = ""PrintNumber"", array = -1 />
			    </PrintNumberArray>
		    	<PrintNumber>
                    <Member type = ""SINT"", name = ""_Width"", size = 4 />
                    <Member type = ""SINT"", name = ""_Height"", size = 4 />
                    <Member type = ""SINT"", name = ""_Max"", size = 4 />
                    <Member type = ""SINT"", name = ""_Min"", size = 4 />
                    <Member type = ""SINT"", name = ""_Init"", size = 4 />

			    	<Member type = ""SINT"", name = ""_Comma"", size = 4 />
                    <Member type = ""SINT"", name = ""_Align"", size = 4 />
			    	<Member type = ""SINT"", name = ""_Type"", size = 4 />
			    	<Member type = ""SINT"", name = ""_Format"", size = 4 />
			    	<Member type = ""SINT"", name = ""_Digit"", size = 4 />

			    	<Member type = ""SINT"", name = ""_TextureIndex"", size = 4 />
                    <Member type = ""SINT"", name = ""_OffsetWidth"", size = 4 />
			    	<Member type = ""SINT"", name = ""_Header"", size = 4 />
                    <Member type = ""SINT"", name = ""_Footer"", size = 4 />
                    <Member type = ""SINT"", name = ""_Nums"", size = 4, array = 16 />
                    <Member type = ""UINT"", name = ""_Updated"", size = 4 />
                    <Member type = ""SINT"", name = ""_DrawCount"", size = 4 />
                </PrintNumber>

		    	<ParamCtrlArray>
			    	<Member type = ""ParamCtrl"", name = ""ParamCtrl"", array = -1 />
			    </ParamCtrlArray>
		    	<ParamCtrl>
    				<Member type = ""STRING"", name = ""_pName"", link = """", size = 4 />

                    <Member type = ""UINT"", name = ""_UseFlag"", size = 4 />

                    <Member type = ""SINT"", name = ""_ParamMin"", size = 4 />
                    <Member type = ""SINT"", name = ""_ParamMax"", size = 4 />
			    	<Member type = ""SINT"", name = ""_ParamInit"", size = 4 />

			    	<Member type = ""SINT"", name = ""_Time"", size = 4 />
                    <Member type = ""SINT"", name = ""_SpeedType"", size = 4 />
			    	<Member type = ""SINT"", name = ""_Pivot"", size = 4 />

                    <Member type = ""UINT"", name = ""_AutoStart"", size = 4 />
                    <Member type = ""UINT"", name = ""_WaitStart"", size = 4 />
			    	<Member type = ""SINT"", name = ""_ParamTarget"", size = 4 />
			    	<Member type = ""SINT"", name = ""_AddAction"", size = 4 />

			    	<Member type = ""SINT"", name = ""_X_Min"", size = 4 />
                    <Member type = ""SINT"", name = ""_X_Max"", size = 4 />
			    	<Member type = ""SINT"", name = ""_Y_Min"", size = 4 />
                    <Member type = ""SINT"", name = ""_Y_Max"", size = 4 />

			    	<Member type = ""SINT"", name = ""_R_Min"", size = 4 />
                    <Member type = ""SINT"", name = ""_R_Max"", size = 4 />

                    <Member type = ""FLOAT"", name = ""_W_Min"", size = 4 />
                    <Member type = ""FLOAT"", name = ""_W_Max"", size = 4 />
                    <Member type = ""FLOAT"", name = ""_H_Min"", size = 4 />
                    <Member type = ""FLOAT"", name = ""_H_Max"", size = 4 />

                    <Member type = ""SINT"", name = ""_T_Min"", size = 4 />
                    <Member type = ""SINT"", name = ""_T_Max"", size = 4 />

                    <Member type = ""UINT"", name = ""_workFlags"", size = 4 />
                    <Member type = ""UINT"", name = ""_tarSet"", size = 4 />
                    <Member type = ""SINT"", name = ""_tarParam"", size = 4 />
                    <Member type = ""SINT"", name = ""_sttParam"", size = 4 />
                    <Member type = ""SINT"", name = ""_nowParam"", size = 4 />
                    <Member type = ""UINT"", name = ""_waitStartCount"", size = 4 />

                    <Member type = ""POINTER"", name = ""_pVirtualTex"", link = ""NAME"" />
                </ParamCtrl>

                <AreaArray>
			    	<Member type = ""Area"", name = ""Area"", array = -1 />
			    </AreaArray>
		    	<Area>
    				<Member type = ""STRING"", name = ""_pName"", link = """", size = 4 />
                    <Member type = ""UINT"", name = ""_Moved"", size = 4 />
                    <Member type = ""UINT"", name = ""_First"", size = 4 />

                    <Member type = ""SINT"", name = ""_X"", size = 4 />
                    <Member type = ""SINT"", name = ""_Y"", size = 4 />
                    <Member type = ""SINT"", name = ""_Width"", size = 4 />
                    <Member type = ""SINT"", name = ""_Height"", size = 4 />

                    <Member type = ""SINT"", name = ""_Count"", size = 4 />
                    <Member type = ""SINT"", name = ""_A"", size = 4 />
                    <Member type = ""SINT"", name = ""_R"", size = 4 />
                    <Member type = ""SINT"", name = ""_G"", size = 4 />
                    <Member type = ""SINT"", name = ""_B"", size = 4 />

                    <Member type = ""POINTER"", name = ""ParamCtrl"", link = ""NAME"" />
                    <Member type = ""SINT"", name = ""ParamCtrlNum"", size = 4 />
				    <Member type = ""POINTER"", name = ""ShapeArray"", link = ""NAME"" />
				    <Member type = ""ARRAY_SIZE"", name = ""ShapeNum"", size = 4, array = ""ShapeArray"" />
                </Area>

                <RegionArray>
			    	<Member type = ""Region"", name = ""Region"", array = -1 />
			    </RegionArray>
		    	<Region>
    				<Member type = ""STRING"", name = ""_pName"", link = """", size = 4 />
                    <Member type = ""POINTER"", name = ""ShapeArray"", link = ""NAME"" />
				    <Member type = ""ARRAY_SIZE"", name = ""ShapeNum"", size = 4, array = ""ShapeArray"" />
                </Region>

                <Point>
				    <Member type = ""SINT"", name = ""x"", size = 4 />
				    <Member type = ""SINT"", name = ""y"", size = 4 />
				</Point>

                <SoundArray>
			    	<Member type = ""Sound"", name = ""Sound"", array = -1 />
			    </SoundArray>
                <Sound>
    				<Member type = ""POINTER"", name = ""_pSound"", link = ""FILE"" />
				    <Member type = ""SINT"", name = ""_SoundSize"", size = 4 />
    				<Member type = ""STRING"", name = ""_pComment"", link = """", size = 4 />
				</Sound>

		    	<PatternArray>
			    	<Member type = ""Pattern"", name = ""Pattern"", array = -1 />
			    </PatternArray>
		    	<Pattern>
    				<Member type = ""POINTER"", name = ""_pTexture"", link = ""FILE"" />
			    	<Member type = ""UINT"", name = ""_Resized"", size = 4 />
		    	</Pattern>
            </ATRT>";
	}
}

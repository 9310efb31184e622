using LotusAPI.Errors;
using LotusAPI.Math;
using LotusAPI.Utils;
using System;

namespace WELDEFEN.Common.LaserSealer
{
    /// <summary>
    ///  Special sub_roi에 대한 스펙 정의 클래스 
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(LotusAPI.AbeoTypeConverter))]
    [LotusAPI.JsonSerializable]
    public class SpecialSealerSpec : SealerSpec
    {
        #region [+] Property

        #region [+][Ctrl] ROI       : LotusAPI.Math.Rect2i 

        /// <summary>
        ///  Main ROI가 포함하는 Sub ROI의 좌표 및 크기  
        /// </summary>
        [System.ComponentModel.Category("ROI"), System.ComponentModel.ReadOnly(true)]
        public LotusAPI.Math.Rect2i ROI { get; set; } = new LotusAPI.Math.Rect2i(-1, -1, 0, 0);

        /// <summary> Main ROI 이미지 Region이 유효한지 여부 </summary>
        [System.ComponentModel.Category("ROI")]
        [LotusAPI.JsonSkip]
        public bool Valid => ROI.Height > 0;
        #endregion

        #region [+][Ctrl] Index     : int

        /// <summary>
        /// Index is skipped by JSON and hidden from the editor, so a loaded entry keeps 0 until it
        /// is assigned again.
        /// </summary>
        [System.ComponentModel.Category("GENERAL"),
        System.ComponentModel.Browsable(false),
        LotusAPI.JsonSkip,
        System.ComponentModel.ReadOnly(true)]
        public int Index { get; set; } = 0;

        #endregion

        #region [+][Ctrl] Name      : string

        [System.ComponentModel.Category("GENERAL")]
        public string Name { get; set; } = "";
        #endregion


        #endregion


        /// <summary> 객체 초기화 </summary>
        public override void Init()
        {
            base.Init();
            // Name can come back null after JSON loading, so it is reset to an empty string and
            // ToString and the editor never see null.
            Name = Name ?? "";
        }

        /// <summary> 객체 정보 문자열 생성 </summary>
        /// <returns> 객체 정보 문자열 </returns>
        public override string ToString()
        {
            // A null or empty Name falls back to the ROI text, so an unnamed entry still shows a
            // distinct label, for example "[2] " followed by the ROI string.
            return $"[{Index}] " + (Name == "" || Name == null ? ROI.ToString() : Name);
        }
    }
}

namespace WELDEFEN.Common.LaserSealer
{
    /// <summary>
    /// GV 폭 측정 시 기준 경로 생성 방식(ADD-25.0629)
    /// </summary>
    public enum BaseLineMethod { Estimate, TwoPoints };

    /// <summary>
    /// GV 폭 측정 시 측정 폭 방향(추후 고객사별 Option. ADD-25.0629)
    /// </summary>
    public enum WidthMeasureMethod { Both, Left, Right };
}

namespace WELDEFEN.Common.GlassInstall
{
    /// <summary>
    /// Body 기준점 종류(Add-25.730 for A8055)
    /// </summary>
    public enum BodyRefTypeEnum { Circle, Edge };
}

namespace WELDEFEN.Common.BodyShop
{
    /// <summary>
    /// Add(-20.200214)
    /// </summary>
    public enum PointTypeEnum { Hole, Shape, Plane }

    /// <summary>
    /// Add(-20.200215)
    /// </summary>
    public enum ContourTypeEnum { None, Contour, Edge3D }
}

namespace Mivatix.Common
{
    /// <summary>
    /// Target coordinate systems of the coordinate converter.
    /// </summary>
    public enum CoordinateType
    {
        /// <summary>
        /// Convert(Geodetic) handles every value; Convert(Cartesian) handles only ECEF and gives an
        /// empty Geodetic otherwise.
        /// </summary>
        WGS84,
        ECEF,
        Tangent,
        UTM,
        NL_RD,
        BE_LM72,
        DE_LM72,
        DE_GK
    }

    /// <summary>
    /// Status of a task at a sample.
    /// </summary>
    public enum TaskStatus : byte
    {
        Paused = 0,
        Working = 1
    }

    /// <summary>
    /// Unit of a task's area.
    /// </summary>
    public enum AreaUnit
    {
        HectareDecimal
    }
}

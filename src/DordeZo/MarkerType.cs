using System;

namespace DordeZo
{
    /// <summary>
    /// Kinds of marker a data set may hold, as flags so one marker can carry several kinds. They
    /// follow the loaders of ObjectMarkerDataSetLoader: printed images, cards and models.
    /// </summary>
    [Flags]
    public enum MarkerType
    {
        None = 0,
        Image = 1 << 0,
        Card = 1 << 1,
        Model = 1 << 2
    }
}

/*
 * Pairs a path with its marker type. HasType tests flags: it is true only when every bit of target
 * is also set in self, so a zero target always matches.
 */
namespace DordeZo
{
    public class MarkerInfo
    {
        public MarkerInfo(string path, MarkerType markerType)
        {
            this.Path = path;
            this.MarkerType = markerType;
        }

        public string Path { get; set; }
        public MarkerType MarkerType { get; set; }
    }

    public static class MarkerTypeHelper
    {
        public static bool HasType(this MarkerType self, MarkerType target)
        {
            return (self & target) == target;
        }
    }
}

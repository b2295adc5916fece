// Stand-in for UnityEngine.SocialPlatforms.Range (Unity engine): a from/count pair of integers.
namespace UnityEngine.SocialPlatforms
{
    public struct Range
    {
        public int from;
        public int count;
        public Range(int fromValue, int valueCount) { from = fromValue; count = valueCount; }
    }
}

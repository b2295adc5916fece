/*
 * Shared numeric limits; MaxLocationLevel equals the default upper level used by
 * LocationSearchOptions.
 */
namespace DordeZo.Model
{
    public class Const
    {
        public const int Length32 = 32;
        public const int Length256 = 256;
        public const int MaxLocationLevel = 10;
    }
}

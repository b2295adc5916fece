/*
 * Display data for a planet: id, thumbnail, name and content text.
 */
namespace DordeZo.Model
{
    public class PlanetView
    {
        public PlanetView() { }

        public string Id { get; set; }

        public string Thumbnail{ get; set; }

        public string Name { get; set; }

        public string Content { get; set; }

    }
}

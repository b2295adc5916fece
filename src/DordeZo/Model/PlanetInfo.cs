/*
 * Localized text for a planet: Locale, Name and Content, tied to the planet by TargetId and the
 * Target reference.
 */
namespace DordeZo.Model
{
    public class PlanetInfo
    {
        public PlanetInfo() { }

		public string Id { get; set; }

		public string TargetId { get; set; }

		public Planet Target { get; set; }

		public string Locale { get; set; }

		public string Name { get; set; }

		public string Content { get; set; }
    }
}

/// <summary>
/// Planets that go round the Sun, as PlanetTransform body ids.
/// </summary>
public enum PlanetMarker
{
    Earth = PlanetTransform.Planet.Earth
}

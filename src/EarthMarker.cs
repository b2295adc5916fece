/// <summary>
/// Bodies that go round the Earth, as PlanetTransform body ids: the Moon.
/// </summary>
public enum EarthMarker
{
    Marker = PlanetTransform.Planet.Lunar
}

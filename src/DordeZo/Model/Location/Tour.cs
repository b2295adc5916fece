namespace DordeZo.Model.Location
{
}

using Matrix.Api;
using UnityEngine;

namespace DordeZo.Model
{
}

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace XRoad
{
}

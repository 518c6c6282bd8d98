// Stand-in for the radial blur post-process of the renderer (outside code): it draws nothing.
using Microsoft.Xna.Framework;

namespace RadialBlurPostprocess
{
    public class RadialBlurComponent : DrawableGameComponent
    {
        public RadialBlurComponent(Game game)
            : base(game)
        {
        }
    }
}

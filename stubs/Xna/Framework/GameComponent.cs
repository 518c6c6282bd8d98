// Stand-in for XNA Framework 1.0: IGameComponent, IUpdateable, IDrawable, GameComponent, DrawableGameComponent.
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    public interface IGameComponent
    {
        void Initialize();
    }

    public interface IUpdateable
    {
        bool Enabled { get; }
        int UpdateOrder { get; }
        void Update(GameTime gameTime);
    }

    public interface IDrawable
    {
        bool Visible { get; }
        int DrawOrder { get; }
        void Draw(GameTime gameTime);
    }

    public class GameComponent : IGameComponent, IUpdateable
    {
        Game game;
        bool enabled = true;
        int updateOrder;

        public GameComponent(Game game)
        {
            this.game = game;
        }

        public Game Game { get { return game; } }
        /// <summary>
        /// Setting Enabled or UpdateOrder here raises no event, unlike XNA, whose setters raise
        /// EnabledChanged and UpdateOrderChanged when the value changes.
        /// </summary>
        public bool Enabled { get { return enabled; } set { enabled = value; } }
        public int UpdateOrder { get { return updateOrder; } set { updateOrder = value; } }

        public virtual void Initialize()
        {
        }

        public virtual void Update(GameTime gameTime)
        {
        }
    }

    public class DrawableGameComponent : GameComponent, IDrawable
    {
        bool visible = true;
        int drawOrder;

        public DrawableGameComponent(Game game)
            : base(game)
        {
        }

        /// <summary>
        /// Setting Visible or DrawOrder here raises no event, unlike XNA, which raises
        /// VisibleChanged and DrawOrderChanged.
        /// </summary>
        public bool Visible { get { return visible; } set { visible = value; } }
        public int DrawOrder { get { return drawOrder; } set { drawOrder = value; } }

        public GraphicsDevice GraphicsDevice
        {
            get { return ((IGraphicsDeviceService)Game.Services.GetService(typeof(IGraphicsDeviceService))).GraphicsDevice; }
        }

        protected virtual void LoadGraphicsContent(bool loadAllContent)
        {
        }

        protected virtual void UnloadGraphicsContent(bool unloadAllContent)
        {
        }

        public virtual void Draw(GameTime gameTime)
        {
        }

        // The game calls these: the component's content comes with the game's start or with its
        // being added later, and goes with its removal or the game's end.
        internal void LoadAll()
        {
            LoadGraphicsContent(true);
        }

        internal void UnloadAll()
        {
            UnloadGraphicsContent(true);
        }
    }
}

// Stand-in for XNA Framework 1.0: Game, the loop of fixed 1/60 s frames that Run paces and tests step.
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    public class Game : IDisposable
    {
        // 1/60 s rounded up to the tick, so that 12 frames make at least 0.2 s.
        static readonly TimeSpan FrameTime = TimeSpan.FromTicks(166667);

        GameComponentCollection components;
        GameServiceContainer services = new GameServiceContainer();
        internal GraphicsDeviceManager graphicsDeviceManager;
        internal bool ExitRequested;
        internal bool ComponentsStarted;
        bool started;
        TimeSpan totalTime;

        public Game()
        {
            components = new GameComponentCollection(this);
        }

        public GameComponentCollection Components { get { return components; } }
        public GameServiceContainer Services { get { return services; } }

        /// <summary>
        /// Runs frames at 60 Hz of real time until Exit, printing the screen's text.
        /// </summary>
        public void Run()
        {
            GraphicsDevice.PrintFrames = true;
            KeyFeed.StartConsoleReader();
            Stopwatch clock = Stopwatch.StartNew();
            long frames = 0;
            while (!ExitRequested)
            {
                Tick();
                frames++;
                TimeSpan wait = TimeSpan.FromTicks(frames * TimeSpan.TicksPerSecond / 60) - clock.Elapsed;
                if (wait > TimeSpan.Zero)
                {
                    Thread.Sleep(wait);
                }
            }
            UnloadGraphicsContent(true);
            // A component's unloading may remove others (which unloads them): each is unloaded once.
            foreach (IGameComponent component in components.ToArray())
            {
                DrawableGameComponent drawable = component as DrawableGameComponent;
                if (drawable != null && components.Contains(drawable))
                {
                    drawable.UnloadAll();
                }
            }
        }

        /// <summary>
        /// One frame of 1/60 s; the first call starts the game.
        /// </summary>
        public void Tick()
        {
            if (!started)
            {
                started = true;
                KeyFeed.Reset();
                if (graphicsDeviceManager != null)
                {
                    graphicsDeviceManager.CreateDevice();
                }
                Initialize();
                LoadGraphicsContent(true);
                BeginRun();
            }
            totalTime += FrameTime;
            KeyFeed.Now = totalTime;
            GameTime gameTime = new GameTime(totalTime, totalTime, FrameTime);
            Update(gameTime);
            Draw(gameTime);
            if (graphicsDeviceManager != null)
            {
                graphicsDeviceManager.GraphicsDevice.Present();
            }
        }

        public void Exit()
        {
            ExitRequested = true;
        }

        /// <summary>
        /// Initializes and loads the components; those added later are started as they come.
        /// </summary>
        protected virtual void Initialize()
        {
            for (int i = 0; i < components.Count; i++)
            {
                StartComponent(components[i]);
            }
            ComponentsStarted = true;
        }

        internal static void StartComponent(IGameComponent component)
        {
            component.Initialize();
            DrawableGameComponent drawable = component as DrawableGameComponent;
            if (drawable != null)
            {
                drawable.LoadAll();
            }
        }

        protected virtual void LoadGraphicsContent(bool loadAllContent)
        {
        }

        protected virtual void UnloadGraphicsContent(bool unloadAllContent)
        {
        }

        protected virtual void BeginRun()
        {
        }

        /// <summary>
        /// Updates the enabled components by UpdateOrder; components may come and go meanwhile.
        /// </summary>
        protected virtual void Update(GameTime gameTime)
        {
            IUpdateable[] updateables = components.OfType<IUpdateable>().OrderBy(u => u.UpdateOrder).ToArray();
            foreach (IUpdateable updateable in updateables)
            {
                if (updateable.Enabled)
                {
                    updateable.Update(gameTime);
                }
            }
        }

        /// <summary>
        /// Draws the visible components by DrawOrder.
        /// </summary>
        protected virtual void Draw(GameTime gameTime)
        {
            IDrawable[] drawables = components.OfType<IDrawable>().OrderBy(d => d.DrawOrder).ToArray();
            foreach (IDrawable drawable in drawables)
            {
                if (drawable.Visible)
                {
                    drawable.Draw(gameTime);
                }
            }
        }

        /// <summary>
        /// Nothing to release: neither the game nor its components hold anything to dispose.
        /// </summary>
        public void Dispose()
        {
        }
    }
}

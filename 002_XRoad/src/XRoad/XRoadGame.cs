/*
 * Sets up and runs the game. The constructor configures the graphics device manager and content
 * manager, then creates the screen manager, sound, input, particle systems, radial blur and
 * scoreboard as components. It keeps them in static fields for other code to reach and fixes their
 * draw and update order. Initialize hands the device and game to Actor and DisplayManager. Each
 * Update derives the actors' time step from real elapsed time, an optional slow mode and a
 * TimeScale that halves on SlowDown and recovers once the slow-down timer ends or no active
 * hostile remains.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using GameStateManagement;
using RadialBlurPostprocess;
using Particle3DSample;

namespace XRoad
{
    public class XRoadGame : Microsoft.Xna.Framework.Game
    {
        private int preferredWindowWidth = 1280;
        private int preferredWindowHeight = 720;
        /// <summary>
        /// Multiplier on the actors' per-frame step: 1 is normal speed, SlowDown halves it, and
        /// Update lets it climb back to at most 1.
        /// </summary>
        public float TimeScale = 1.0f;
        private static GraphicsDeviceManager graphics;
        private ContentManager content;
        public SpriteBatch spriteBatch;
        public SpriteFont GameFont;
        public static GraphicsDevice Device
        {
            get { return graphics.GraphicsDevice; }
        }
        public ContentManager ContentManager 
        {
            get { return content; }
        }
        /// <summary>
        /// When set, the actor step is cut to 7% before TimeScale is applied.
        /// </summary>
        public bool SlowMode;
        private static SoundManager soundManager;
        public static SoundManager SoundManager
        {
            get { return soundManager; }
            set { soundManager = value; }
        }
        private static RocketSmokeParticleSystem rocketSmokeParticleSystem;
        public static RocketSmokeParticleSystem RocketSmokeParticleSystem 
        {
            get { return rocketSmokeParticleSystem; }
            set { rocketSmokeParticleSystem = value; }
        }
        private static PropulsionParticleSystem propulsionSmokeParticleSystem;
        public static PropulsionParticleSystem PropulsionParticleSystem 
        {
            get { return propulsionSmokeParticleSystem; }
            set { propulsionSmokeParticleSystem = value; }
        }
        private static Propulsion2ParticleSystem propulsion2ParticleSystem;
        public static Propulsion2ParticleSystem Propulsion2ParticleSystem
        {
            get { return propulsion2ParticleSystem; }
            set { propulsion2ParticleSystem = value; }
        }
        private static GroundDustParticleSystem groundDustParticleSystem;
        public static GroundDustParticleSystem GroundDustParticleSystem
        {
            get { return groundDustParticleSystem; }
            set { groundDustParticleSystem = value; }
        }
        private static SparkParticleSystem sparkParticleSystem;
        public static SparkParticleSystem SparkParticleSystem
        {
            get { return sparkParticleSystem; }
            set { sparkParticleSystem = value; }
        }
        private static ExplosionParticleSystem explosionParticleSystem;
        public static ExplosionParticleSystem ExplosionParticleSystem
        {
            get { return explosionParticleSystem; }
            set { explosionParticleSystem = value; }
        }
        private static ExplosionSmokeParticleSystem explosionSmokeParticleSystem;
        public static ExplosionSmokeParticleSystem ExplosionSmokeParticleSystem
        {
            get { return explosionSmokeParticleSystem; }
            set { explosionSmokeParticleSystem = value; }
        }
        private static BoomParticleSystem boomParticleSystem;
        public static BoomParticleSystem BoomParticleSystem
        {
            get { return boomParticleSystem; }
        }
        private static ScoreBoard scoreBoard;
        public static ScoreBoard ScoreBoard
        {
            get { return scoreBoard; }
        }
        private static BulletManager bulletManager;
        public static BulletManager BulletManager 
        {
            get { return bulletManager; }
            set { bulletManager = value; }
        }
        private static ScreenManager screenManager;
        public static ScreenManager ScreenManager
        {
            get { return screenManager; }
        }
        private static RadialBlurComponent radialBlur;
        public static RadialBlurComponent RadialBlur
        {
            get { return radialBlur; }
            set { radialBlur = value; }
        }
        private static InputManager inputManager;
        public static InputManager InputManager
        {
            get { return inputManager; }
        }

        public static bool bTwoPlayerMode;
        /// <summary>
        /// Seconds left before TimeScale starts recovering; it counts down using the step after
        /// slow mode but before TimeScale.
        /// </summary>
        public float SlowDownTime;
        /// <summary>
        /// Set each Update to whether no active Hostile was found among Actor.AllActors.
        /// </summary>
        public static bool NoMoreHostiles;

        public XRoadGame()
            : base()
        {
            graphics = new GraphicsDeviceManager(this);
            content = new ContentManager(Services);

            graphics.PreferredBackBufferWidth = preferredWindowWidth;
            graphics.PreferredBackBufferHeight = preferredWindowHeight;
            graphics.PreferMultiSampling = true;
            graphics.SynchronizeWithVerticalRetrace = true;
            graphics.PreferredBackBufferFormat = SurfaceFormat.Color;
            graphics.MinimumVertexShaderProfile = ShaderProfile.VS_2_0;
            graphics.MinimumPixelShaderProfile = ShaderProfile.PS_2_0;

            screenManager = new ScreenManager(this);
            Components.Add(screenManager);
            // Draw order runs low to high: particle systems use 12 to 18, radial blur 29,
            // scoreboard 31 and screens 32, so screens draw after every other component given an
            // order here.
            screenManager.DrawOrder = 32;

            SoundManager = new SoundManager(this);
            Components.Add(SoundManager);

            inputManager = new InputManager(this);
            Components.Add(inputManager);
            // UpdateOrder -1 runs input ahead of components left at the default 0, so pad state is
            // fresh before they read it.
            inputManager.UpdateOrder = -1;

            RocketSmokeParticleSystem = new RocketSmokeParticleSystem(this, content);
            Components.Add(RocketSmokeParticleSystem);
            RocketSmokeParticleSystem.DrawOrder = 12;

            PropulsionParticleSystem = new PropulsionParticleSystem(this, content);
            Components.Add(PropulsionParticleSystem);
            PropulsionParticleSystem.DrawOrder = 13;

            Propulsion2ParticleSystem = new Propulsion2ParticleSystem(this, content);
            Components.Add(Propulsion2ParticleSystem);
            Propulsion2ParticleSystem.DrawOrder = 13;

            SparkParticleSystem = new SparkParticleSystem(this, content);
            Components.Add(SparkParticleSystem);
            SparkParticleSystem.DrawOrder = 14;

            ExplosionParticleSystem = new ExplosionParticleSystem(this, content);
            Components.Add(ExplosionParticleSystem);
            ExplosionParticleSystem.DrawOrder = 17;

            ExplosionSmokeParticleSystem = new ExplosionSmokeParticleSystem(this, content);
            Components.Add(ExplosionSmokeParticleSystem);
            // Explosion smoke (16) is placed before the explosion particles (17) in draw order.
            ExplosionSmokeParticleSystem.DrawOrder = 16;

            boomParticleSystem = new BoomParticleSystem(this, content);
            Components.Add(boomParticleSystem);
            boomParticleSystem.DrawOrder = 18;

            RadialBlur = new RadialBlurComponent(this);
            Components.Add(RadialBlur);
            RadialBlur.DrawOrder = 29;

            scoreBoard = new ScoreBoard(this);
            Components.Add(scoreBoard);
            scoreBoard.DrawOrder = 31;

            screenManager.AddScreen(new BackgroundScreen());
            screenManager.AddScreen(new MainMenuScreen());
            screenManager.AddScreen(new TitleScreen());
            screenManager.AddScreen(new TeamScreen());
        }

        protected override void Initialize()
        {
            // These static references are set before base.Initialize, which initializes the
            // components that may rely on them.
            Actor.GraphicsDevice = graphics.GraphicsDevice;
            Actor.Game = this;
            DisplayManager.GraphicsDevice = graphics.GraphicsDevice;
            base.Initialize();
        }

        /// <summary>
        /// Loads the font, sprite batch, models and textures only when loadAllContent is true;
        /// calls with false load nothing here.
        /// </summary>
        protected override void LoadGraphicsContent(bool loadAllContent)
        {
            if (loadAllContent)
            {
                GameFont = content.Load<SpriteFont>(@"Content/Fonts/gamefont");
                spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
                ModelManager.LoadGraphicsContent(content);
                TextureManager.LoadGraphicsContent(content);
            }
        }

        protected override void UnloadGraphicsContent(bool unloadAllContent)
        {
            if (unloadAllContent)
            {
                content.Unload();
            }
        }

        /// <summary>
        /// True once TimeScale is above 0.9. After one SlowDown from 1 to 0.5 and the 8-second
        /// hold, climbing at 0.35 per second takes about 1.15 seconds of normal-speed step to pass
        /// 0.9.
        /// </summary>
        public bool TimeIsNormal
        {
            get
            {
                return TimeScale > (0.9f);
            }
        }

        /// <summary>
        /// Halves TimeScale, so repeated calls compound (1, 0.5, 0.25), and restarts the 8-second
        /// hold.
        /// </summary>
        public void SlowDown()
        {
            TimeScale *= 0.5f;
            SlowDownTime = 8.0f;
        }

        protected override void Update(GameTime gameTime)
        {
            float dT = (float)(gameTime.ElapsedGameTime.TotalSeconds);

            // Real time and step are stored before slow mode or TimeScale change dT, so code
            // reading RealdT, such as pad rumble, ignores slow-downs.
            Actor.RealTimeSeconds = (float)(gameTime.TotalGameTime.TotalSeconds);
            Actor.RealdT = dT;

            if (SlowMode)
            {
                dT *= 0.07f;
            }

            // Counts active Hostile actors; with none left, the hold is cleared so TimeScale
            // begins recovering this same frame.
            int Count = 0;
            foreach (Actor A in Actor.AllActors)
            {
                Hostile H = A as Hostile;
                if (H != null)
                {
                    if (H.IsActive)
                    {
                        Count++;
                    }
                }
            }
            NoMoreHostiles = (Count == 0);
            if (Count == 0)
            {
                SlowDownTime = 0.0f;
            }

            // While the hold runs, TimeScale stays fixed; afterwards it rises by 0.35 per second
            // of step, capped at 1. From 0.5 with dT 0.016, it becomes 0.5056 next frame.
            if (SlowDownTime > 0.0f)
            {
                SlowDownTime -= dT;
            }
            else
            {
                TimeScale = MathHelper.Min(1.0f, TimeScale + 0.35f * dT);
            }

            // Final actor step is the real step, times 0.07 if SlowMode is on, times TimeScale;
            // 1/60 s at TimeScale 0.5 gives about 0.0083 s.
            dT *= TimeScale;

            // Actor clock and step are set before base.Update, so components updated in this frame
            // see the new values.
            Actor.TimeSeconds += dT;
            Actor.dT = dT;
            Actor.gameTime = gameTime;

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }

        protected override void BeginRun()
        {
            base.BeginRun();
        }
    }
}

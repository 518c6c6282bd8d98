/*
 * Builds the game world, advances it each frame and renders it with a shadow pass. Initialize
 * clears and repopulates shared static state: the Actor lists, the players, camera, level and
 * effect managers, plus the score. It also creates the shadow render target that Draw relies on,
 * so it must run before the first Update or Draw. Update steps the level, actors and managers in a
 * fixed order unless a pause is requested. Draw first renders shadow casters from a fixed light
 * into the off-screen target, then draws the scene and hands that texture to the background.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using SkinnedModel;

namespace XRoad
{
	public class GameCore : DrawableGameComponent
	{
		/// <summary>
		/// Width and height in pixels shared by the shadow render target and its depth buffer; the
		/// two are bound together, so their sizes must match.
		/// </summary>
		const int shadowTextureSize = 512;
		ContentManager content;
		IGraphicsDeviceService graphicsDeviceService;
		Background background;

		RenderTarget2D shadowTarget;
		DepthStencilBuffer shadowDepthStencilBuffer;

		public GraphicsDevice Device
		{
			get { return graphicsDeviceService.GraphicsDevice; }
		}
		
		/// <summary>
		/// Construction fails at once if the game has no registered IGraphicsDeviceService, because
		/// Device reads through it.
		/// </summary>
		public GameCore(Game game)
			: base(game)
		{
			content = new ContentManager(game.Services);
			graphicsDeviceService = (IGraphicsDeviceService)game.Services.GetService(typeof(IGraphicsDeviceService));

			if (graphicsDeviceService == null)
			{
				throw new InvalidOperationException("No graphics device service.");
			}

		}

		protected override void LoadGraphicsContent(bool loadAllContent)
		{
		}

		/// <summary>
		/// Clears the actor list and resets the score before anything is rebuilt, so a repeated
		/// call starts the world from empty.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();

			Actor.AllActors.Clear();
			XRoadGame.ScoreBoard.Reset();
			
			RocketManager.Initialize();
			FragmentManager.Initialize();
			BeamManager.Initialize();
			ShieldManager.Initialize();
			HealthGaugeManager.Initialize();
			XRoadGame.BulletManager = new BulletManager((XRoadGame)Game);
			XRoadGame.BulletManager.Initialize();
			XRoadGame.BulletManager.LoadGraphicsContent();

			SurfaceFormat format = SurfaceFormat.Color;

			MultiSampleType ptType = MultiSampleType.None;

			// Single-level Color shadow map without multisampling; the depth buffer below uses the
			// same size and multisample type so it can be paired with it.
			shadowTarget = new RenderTarget2D(Device, shadowTextureSize, shadowTextureSize, 1, format, ptType, 0);
			shadowDepthStencilBuffer = new DepthStencilBuffer(Device, shadowTextureSize, shadowTextureSize, DepthFormat.Depth24, ptType, 0);

			// One camera instance is shared by Actor and DisplayManager so both work from the same
			// view.
			Camera cam = new NewCamera();
			Actor.Camera = cam;
			DisplayManager.Camera = cam;

			Level level = new Level();
			level.Initialize();
			Actor.Level = level;
			
			background = new Background();
			
			MainCharacter mainChar = new MainCharacter(0);
			Actor.MainChars[0] = mainChar;
			XRoadGame.PropulsionParticleSystem.AttachTo(Actor.MainChars[0]);
			// With two players they start 2 units either side of the origin on X; otherwise slot 1
			// is set to null and the second propulsion system is detached, and code that checks
			// MainChars[1] for null then skips it.
			if (XRoadGame.bTwoPlayerMode)
			{
				Actor.MainChars[0].Location = new Vector3(2, 0, 0);
				Actor.MainChars[1] = new MainCharacter(1);
				Actor.MainChars[1].Location = new Vector3(-2, 0, 0);
				XRoadGame.Propulsion2ParticleSystem.AttachTo(Actor.MainChars[1]);
			}
			else
			{
				Actor.MainChars[1] = null;
				XRoadGame.Propulsion2ParticleSystem.AttachTo(null);
			}
		}

		/// <summary>
		/// The shadow target and depth buffer are disposed only when unloadAllContent is true.
		/// </summary>
		protected override void UnloadGraphicsContent(bool unloadAllContent)
		{
			if (unloadAllContent)
			{
				content.Unload();
				shadowTarget.Dispose();
				shadowDepthStencilBuffer.Dispose();
			}

			base.UnloadGraphicsContent(unloadAllContent);
		}

        public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);

			// A frame with no elapsed game time skips every simulation step.
			if (gameTime.ElapsedGameTime.TotalSeconds == 0)
				return;

			// The last screen in the array is the topmost one; gameplay counts as active only when
			// that screen is exactly GameplayScreen, and any overlay on top just clears held
			// buttons while the world update below still runs.
			GameStateManagement.GameScreen[] screens = XRoadGame.ScreenManager.GetScreens();
			GameStateManagement.GameScreen currentScreen = screens[screens.Length-1];
			bool gameplayOn = (currentScreen.GetType()==typeof(GameStateManagement.GameplayScreen));
			

			if (!gameplayOn)
			{
				// avoid player error
				if (Actor.MainChars[0] != null)
					Actor.MainChars[0].NoHoldButtons();
				if (Actor.MainChars[1] != null)
					Actor.MainChars[1].NoHoldButtons();
			}
			
			// pause
			if (gameplayOn && InputManager.PlayerPads[0].JustPressed.Start)
			{
				XRoadGame.ScreenManager.AddScreen(new GameStateManagement.PauseMenuScreen());
				return;
			}
			
			Actor.Level.Update(Actor.dT);
			BeamManager.Update(Actor.dT);
			Actor.UpdateAllActors();
			Entity.UpdateAllEntities(Actor.dT);
			RocketManager.Update(Actor.dT);
			// Fragments advance by the mean of the real and scaled deltas, e.g. RealdT 0.02 and dT
			// 0.01 give 0.015.
			FragmentManager.Update((Actor.RealdT + Actor.dT) * 0.5f);
			ShieldManager.Update(Actor.dT);
			XRoadGame.BulletManager.Update(gameTime);
		}

		public override void Draw(GameTime gameTime)
		{
			base.Draw(gameTime);
			
			// we need to make sure that nothing has left us in a bad
			// render state (for instance, a game component that
			// doesn't set all the renderstates back to its default
			// values)
			Device.ClipPlanes.DisableAll();
			Device.RenderState.AlphaBlendEnable = false;
			Device.RenderState.DepthBufferWriteEnable = true;
			Device.RenderState.CullMode = CullMode.CullCounterClockwiseFace;

			// Create the light view projection matrix.  Light's direction is hardcoded for convenience.
			Vector3 lightPosition = new Vector3(0, 10, 10);
			Vector3 lightTarget = new Vector3(0, 0, 0);
			Vector3 lightUp = new Vector3(1, 0, 0);
			Matrix lightView = Matrix.CreateLookAt(lightPosition, lightTarget, lightUp);
			
			// The light sees a 5×5 unit orthographic window between depths 1 and 100, so casters
			// outside that square leave no mark in the shadow map.
			float OrthoSize = 5;
			Matrix lightOrtho = Matrix.CreateOrthographic(OrthoSize, OrthoSize, 1f, 100);
			
			Actor.LightViewProjection = lightView * lightOrtho;

			// Render to texture
			Device.SetRenderTarget(0, shadowTarget);
			DepthStencilBuffer previousDepthStencilBuffer = Device.DepthStencilBuffer;
			Device.DepthStencilBuffer = shadowDepthStencilBuffer;
			
			Device.RenderState.DepthBufferEnable = true;
			
			// Colour is cleared to white and depth to 1, so texels that no caster reaches keep
			// those values.
			Device.Clear(ClearOptions.DepthBuffer | ClearOptions.Target, Color.White, 1, 0);
			
			foreach (Actor actor in Actor.AllActors)
			{
				// Only main characters and hostiles that are neither fragmented nor compressed
				// cast shadows.
				if (actor is MainCharacter || (actor is Hostile && !(((Hostile) actor).IsFragmented) && !(((Hostile)actor).IsCompressed)))
					actor.RenderShadowFromMesh();
			}
			
			// Resolve the render target & clean the render states

			Device.ResolveRenderTarget(0);

			// Restores the back buffer and the depth buffer saved above before the normal pass.
			Device.SetRenderTarget(0, null);		//RenderTarget
			Device.DepthStencilBuffer = previousDepthStencilBuffer;

			// Standard rendering
			Device.Clear(Color.CornflowerBlue);	//ClearBuffer

			FragmentManager.RenderFragments();
			Actor.DrawAllActors(gameTime);
			if (background != null)
				background.RenderShadowToMesh(shadowTarget.GetTexture(), lightView);
			RocketManager.RenderRockets();
			BeamManager.RenderBeams();
            ShieldManager.RenderShields();
			XRoadGame.BulletManager.Draw(gameTime);
			Actor.Level.Draw();
			HealthGaugeManager.RenderItems();

			// Okay, we don't know how the *last* thing drawn renderd, and we must return things to Default for SpriteBatch to work.

			Device.RenderState.DepthBufferEnable = true;
			
			// Sampler 0 addressing is set back to Wrap on both axes after the scene.
			Device.SamplerStates[0].AddressU = TextureAddressMode.Wrap;
			Device.SamplerStates[0].AddressV = TextureAddressMode.Wrap;
		}

	}
}

using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SkinnedModel;

namespace XRoad
{
	/// <summary>
	/// Anything placed in the world with a model: heroes, hostiles, weapons and the scenery. The
	/// statics hold the world shared by every actor: the actor list, the heroes, the camera, the
	/// level and the clocks XRoadGame sets each frame.
	/// </summary>
	public abstract class Actor
	{
		#region Statics

		static List<Actor> Actors = new List<Actor>();

		/// <summary>
		/// Actors join AllActors at the end of the next UpdateAllActors, so the list never changes
		/// while it is walked.
		/// </summary>
		public static List<Actor> ActorsToBeAdded = new List<Actor>();

		static List<Actor> ActorsToBeDeleted = new List<Actor>();

		public static MainCharacter[] MainChars = new MainCharacter[2];
		public static Camera Camera;
		public static Level Level;
		public static XRoadGame Game;

		static GraphicsDevice device;

		public static GraphicsDevice GraphicsDevice
		{
			set { device = value; }
		}

		public static GraphicsDevice Device
		{
			get { return device; }
		}

		/// <summary>
		/// Game time runs slower than real time during slow-downs: dT and TimeSeconds are scaled,
		/// RealdT and RealTimeSeconds are not.
		/// </summary>
		public static float TimeSeconds;
		public static float RealTimeSeconds;
		public static float dT;
		public static float RealdT;
		public static GameTime gameTime;

		/// <summary>
		/// The light's view and projection for this frame's shadow map, set by GameCore.Draw.
		/// </summary>
		public static Matrix LightViewProjection;

		/// <summary>
		/// Returns the live list, not a copy.
		/// </summary>
		public static List<Actor> AllActors
		{
			get { return Actors; }
		}

		/// <summary>
		/// Updates every actor, then applies the queued removals and additions. An actor queued
		/// twice (MainCharacter queues itself again) joins the list once.
		/// </summary>
		public static void UpdateAllActors()
		{
			foreach (Actor actor in Actors)
			{
				actor.Update();
			}
			foreach (Actor actor in ActorsToBeDeleted)
			{
				Actors.Remove(actor);
			}
			ActorsToBeDeleted.Clear();
			foreach (Actor actor in ActorsToBeAdded)
			{
				if (!Actors.Contains(actor))
				{
					Actors.Add(actor);
				}
			}
			ActorsToBeAdded.Clear();
		}

		public static void DrawAllActors(GameTime gameTime)
		{
			foreach (Actor actor in Actors)
			{
				actor.Draw();
			}
		}

		#endregion

		#region Fields

		public Vector3 Location = Vector3.Zero;
		public Matrix Rotation = Matrix.Identity;
		public Matrix World = Matrix.Identity;
		public float UniformScale = 1.0f;
		public float CollisionRadius;
		/// <summary>
		/// Melee reach beyond the other actor's CollisionRadius. The hero is pushed out of a
		/// hostile to the sum of their radii (1.4), so the reach must go past that.
		/// </summary>
		public float InteractionRadius = 1.5f;
		public Color DiffuseColor = Color.White;
		public bool Alive = true;

		public Model Model3D;
		protected AnimationPlayer animationPlayer;

		bool locked;
		protected float lockedStartTime;
		public int LockerIndex;
		public GameData.ProjectileType LockType;

		/// <summary>
		/// Kicks raise the factor toward 1 and double the damage a hurl carries.
		/// </summary>
		public float CompressionFactor;
		public float CompressionDamage;

		public delegate void Behavior();
		protected Behavior CurrentBehavior;

		#endregion

		#region Properties

		public Matrix ScaleMatrix
		{
			get { return Matrix.CreateScale(UniformScale); }
		}

		/// <summary>
		/// The third row of Rotation: the way the model faces.
		/// </summary>
		public Vector3 Forward
		{
			get { return new Vector3(Rotation.M31, Rotation.M32, Rotation.M33); }
		}

		/// <summary>
		/// Each bone's transform in model space (multiply by World to place it), as the last
		/// Update posed it. Null for an actor without animation.
		/// </summary>
		public Matrix[] Bones
		{
			get { return animationPlayer == null ? null : animationPlayer.GetWorldTransforms(); }
		}

		/// <summary>
		/// The skinning matrices for the effect's "Bones". Null for an actor without animation.
		/// </summary>
		protected Matrix[] bones
		{
			get { return animationPlayer == null ? null : animationPlayer.GetSkinTransforms(); }
		}

		/// <summary>
		/// Turning the lock on starts the marker's zoom (Hostile.Draw).
		/// </summary>
		public bool Locked
		{
			get { return locked; }
			set
			{
				if (value && !locked)
				{
					lockedStartTime = RealTimeSeconds;
				}
				locked = value;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Setup runs before the subclass constructor's body, and the actor is queued for the actor
		/// list.
		/// </summary>
		public Actor()
		{
			Setup();
			ActorsToBeAdded.Add(this);
		}

		protected virtual void Setup()
		{
		}

		protected void SetMesh(ModelManager.ModelID modelID)
		{
			Model3D = ModelManager.GetModel(modelID);
		}

		/// <summary>
		/// World is built from this frame's scale, rotation and location before the subclass moves
		/// the actor. The skeleton is posed in model space. The heroes live in real time (they move
		/// by RealdT, and a lock's LockStart must not last for the whole slow-down), the rest of the
		/// world in game time.
		/// </summary>
		public virtual void Update()
		{
			World = ScaleMatrix * Rotation * Matrix.CreateTranslation(Location);
			if (animationPlayer != null)
			{
				animationPlayer.Update(TimeSpan.FromSeconds(this is MainCharacter ? RealdT : dT));
			}
		}

		public virtual void Draw()
		{
			Device.RenderState.AlphaBlendEnable = false;
			Device.RenderState.DepthBufferEnable = true;
			Device.RenderState.DepthBufferWriteEnable = true;
			Device.RenderState.CullMode = CullMode.CullCounterClockwiseFace;
			DrawMesh(Camera.View, Camera.Projection, DiffuseColor);
		}

		/// <summary>
		/// Draws the mesh seen from the light into the shadow map, which is cleared to white: the
		/// caster is drawn black.
		/// </summary>
		public void RenderShadowFromMesh()
		{
			if (!Alive)
				return;

			DrawMesh(Matrix.Identity, LightViewProjection, Color.Black);
		}

		/// <summary>
		/// Draws the mesh again with the shadow map projected on it from the light.
		/// </summary>
		public void RenderShadowToMesh(Texture2D shadowTexture, Matrix lightView)
		{
			Device.RenderState.AlphaBlendEnable = false;
			Device.RenderState.CullMode = CullMode.CullCounterClockwiseFace;
			foreach (ModelMesh mesh in Model3D.Meshes)
			{
				foreach (Effect effect in mesh.Effects)
				{
					effect.Parameters["ShadowMap"].SetValue(shadowTexture);
					effect.Parameters["LightView"].SetValue(lightView);
					effect.Parameters["LightViewProjection"].SetValue(LightViewProjection);
				}
			}
			DrawMesh(Camera.View, Camera.Projection, DiffuseColor);
		}

		void DrawMesh(Matrix view, Matrix projection, Color color)
		{
			foreach (ModelMesh mesh in Model3D.Meshes)
			{
				foreach (Effect effect in mesh.Effects)
				{
					effect.Parameters["World"].SetValue(World);
					effect.Parameters["View"].SetValue(view);
					effect.Parameters["Projection"].SetValue(projection);
					effect.Parameters["LightColor"].SetValue(color.ToVector4());
					effect.Parameters["CompressionBlendFactor"].SetValue(CompressionFactor);
					if (bones != null)
					{
						effect.Parameters["Bones"].SetValue(bones);
					}
				}
				mesh.Draw();
			}
		}

		public virtual void Destroy()
		{
			ActorsToBeDeleted.Add(this);
		}

		public virtual void Hurt(float Amount, GameData.ProjectileType Type, MainCharacter Instigator)
		{
		}

		#endregion
	}
}

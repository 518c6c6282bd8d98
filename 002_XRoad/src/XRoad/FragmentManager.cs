using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GameData;

namespace XRoad
{
	/// <summary>
	/// The pieces of slashed hostiles and the hurled compressed ones, in a fixed static pool used
	/// as a ring. A piece without a target hovers around the hostile it came from (its owner) until
	/// a slash lock's release sends it to a locked hostile. A piece with a target homes on it and
	/// strikes it through TestHit and Hurt, credited to its instigator.
	/// </summary>
	class FragmentManager : DisplayManager
	{
		/// <summary>
		/// Mutable struct: state changes only stick when made through Items[i].
		/// </summary>
		private struct Fragment
		{
			public bool Active;
			public Vector3 Location;
			public Vector3 Velocity;
			public float Speed;
			/// <summary>
			/// Place in the cloud around the owner while the piece waits.
			/// </summary>
			public Vector3 Offset;
			public Vector3 RotationAxis;
			public float RotationPace;
			public float Angle;
			public float Radius;
			public float Age;
			public float Damage;
			public ProjectileType Type;
			public Hostile Owner;
			public Hostile Target;
			public MainCharacter Instigator;

			public void Initialize(Vector3 Location, Vector3 Velocity, float Radius, float Damage, ProjectileType Type, Hostile Owner, Hostile Target, MainCharacter Instigator)
			{
				this.Active = true;
				this.Location = Location;
				this.Velocity = Velocity;
				this.Speed = Velocity.Length();
				this.Offset = RandomVector() * CloudRadius;
				this.RotationAxis = Vector3.Normalize(RandomVector());
				this.RotationPace = 2.0f + 4.0f * (float)Rand.NextDouble();
				this.Angle = 0.0f;
				this.Radius = Radius;
				this.Age = 0.0f;
				this.Damage = Damage;
				this.Type = Type;
				this.Owner = Owner;
				this.Target = Target;
				this.Instigator = Instigator;
			}

			public void Update(float dT)
			{
				Age += dT;
				Angle += RotationPace * dT;

				if (Target == null)
				{
					// The pieces of a hostile that is gone, or whole again after a respawn, vanish.
					if (!Owner.Alive || !Owner.IsFragmented)
					{
						Active = false;
						return;
					}
					// The cloud turns slowly and follows the owner, which slashes lift.
					Offset = Vector3.Transform(Offset, Matrix.CreateRotationY(CloudTurnSpeed * dT));
					Location = Vector3.Lerp(Location, Owner.Location + Vector3.Up + Offset, Math.Min(1.0f, 5.0f * dT));
					return;
				}

				if (!Target.Alive)
				{
					Active = false;
					return;
				}
				// The steering grows with age: after 0.25 s the piece heads straight for the
				// target's chest at its full speed, so it can't circle it and always arrives.
				Vector3 aim = Target.Location + Vector3.Up - Location;
				Velocity = Vector3.Lerp(Velocity, Vector3.Normalize(aim) * Speed, Math.Min(1.0f, Age * 4.0f));
				Location += Velocity * dT;
				// TestHit hurts only an unshielded target; a raised shield takes the piece through
				// Hurt, so thrown pieces are what wears shields down.
				bool shielded = Target.ShieldIsUp;
				if (Target.TestHit(Location, Radius, Type, Damage, Instigator))
				{
					if (shielded)
					{
						Target.Hurt(Damage, Type, Instigator);
					}
					Active = false;
				}
			}
		}

		const int MaxItemCount = 4096;
		/// <summary>
		/// A whole hostile's size: its pieces share this volume, so 16 pieces have a radius of
		/// 0.6 / 16^(1/3), about 0.24.
		/// </summary>
		const float BodyRadius = 0.6f;
		const float CloudRadius = 0.8f;
		const float CloudTurnSpeed = 1.0f;
		const float BallSpeed = 15.0f;
		/// <summary>
		/// n slashes give 2^n pieces worth 2 each, as n kicks give a hurl 2 * 2^n damage.
		/// </summary>
		const float BallDamage = 2.0f;
		const float MegaRadius = 0.5f;

		static Fragment[] Items = new Fragment[MaxItemCount];
		static int NextItemIndex = 0;
		static Random Rand = new Random();

		static Model FragmentModel;
		static Matrix[] transforms;
		static float ModelRadius;

		public static void Initialize()
		{
			FragmentModel = ModelManager.GetModel(ModelManager.ModelID.FSpe01);
			transforms = new Matrix[FragmentModel.Bones.Count];
			FragmentModel.CopyAbsoluteBoneTransformsTo(transforms);
			ModelRadius = FragmentModel.Meshes[0].BoundingSphere.Radius;
			Clear();
		}

		static Vector3 RandomVector()
		{
			return new Vector3(-1.0f + 2.0f * (float)Rand.NextDouble(), -1.0f + 2.0f * (float)Rand.NextDouble(), -1.0f + 2.0f * (float)Rand.NextDouble());
		}

		static void Spawn(Vector3 Location, Vector3 Velocity, float Radius, float Damage, ProjectileType Type, Hostile Owner, Hostile Target, MainCharacter Instigator)
		{
			Items[NextItemIndex].Initialize(Location, Velocity, Radius, Damage, Type, Owner, Target, Instigator);
			// Ring index: a full pool reuses the oldest slot.
			NextItemIndex = (NextItemIndex + 1) % MaxItemCount;
		}

		/// <summary>
		/// Brings the owner's pieces up to its FragmentationCount. Its waiting pieces shrink to the
		/// new size, and the new ones burst out of its body into the cloud.
		/// </summary>
		public static void SpawnFragments(Hostile Owner)
		{
			float radius = BodyRadius / (float)Math.Pow(Owner.FragmentationCount, 1.0 / 3.0);
			int count = 0;
			for (int i = 0; i < Items.Length; i++)
			{
				if (Items[i].Active && Items[i].Owner == Owner)
				{
					++count;
					if (Items[i].Target == null)
					{
						Items[i].Radius = radius;
					}
				}
			}
			for (; count < Owner.FragmentationCount; ++count)
			{
				Spawn(Owner.Location + Vector3.Up, Vector3.Zero, radius, 0.0f, ProjectileType.Fragment, Owner, null, null);
			}
		}

		/// <summary>
		/// A projectile with a target from the start (a hurled hostile).
		/// </summary>
		public static void SpawnFragment(Vector3 Origin, Vector3 Velocity, float Damage, Actor Target, ProjectileType Type, MainCharacter Instigator)
		{
			Spawn(Origin, Velocity, MegaRadius, Damage, Type, null, (Hostile)Target, Instigator);
		}

		/// <summary>
		/// Sends the waiting pieces of Owner (of every hostile when Owner is null) to the targets in
		/// turn, as Ball projectiles credited to Instigator.
		/// </summary>
		public static void Disperse(Hostile Owner, LinkedList<Actor> Targets, MainCharacter Instigator)
		{
			List<Hostile> hostiles = new List<Hostile>();
			foreach (Actor actor in Targets)
			{
				hostiles.Add((Hostile)actor);
			}

			int next = 0;
			for (int i = 0; i < Items.Length; i++)
			{
				if (Items[i].Active && Items[i].Target == null && (Owner == null || Items[i].Owner == Owner))
				{
					Items[i].Target = hostiles[next];
					next = (next + 1) % hostiles.Count;
					Items[i].Type = ProjectileType.Ball;
					Items[i].Damage = BallDamage;
					Items[i].Instigator = Instigator;
					Items[i].Speed = BallSpeed;
					Items[i].Age = 0.0f;
					// Out of the cloud and upward first, then the steering takes over.
					Items[i].Velocity = (Items[i].Offset + Vector3.Up) * BallSpeed * 0.5f;
				}
			}
		}

		public static void Clear()
		{
			for (int i = 0; i < Items.Length; i++)
			{
				Items[i].Active = false;
			}
		}

		public static void ClearOwnedFragmentsWithoutTarget(Hostile Owner)
		{
			for (int i = 0; i < Items.Length; i++)
			{
				if (Items[i].Active && Items[i].Owner == Owner && Items[i].Target == null)
				{
					Items[i].Active = false;
				}
			}
		}

		public static void Update(float dT)
		{
			for (int i = 0; i < Items.Length; i++)
			{
				if (Items[i].Active)
				{
					Items[i].Update(dT);
				}
			}
		}

		public static void RenderFragments()
		{
			gfxDev.RenderState.AlphaBlendEnable = false;
			gfxDev.RenderState.DepthBufferEnable = true;
			gfxDev.RenderState.DepthBufferWriteEnable = true;
			gfxDev.RenderState.CullMode = CullMode.CullCounterClockwiseFace;

			foreach (ModelMesh mesh in FragmentModel.Meshes)
			{
				ModelMeshPart part = mesh.MeshParts[0];
				gfxDev.VertexDeclaration = part.VertexDeclaration;
				gfxDev.Vertices[0].SetSource(mesh.VertexBuffer, part.StreamOffset, part.VertexStride);
				gfxDev.Indices = mesh.IndexBuffer;

				// Assumes the fragment model's effect is a BasicEffect, as for the rocket.
				BasicEffect e = (BasicEffect)mesh.Effects[0];
				e.EnableDefaultLighting();
				e.View = Camera.View;
				e.Projection = Camera.Projection;
				e.Begin();
				e.Techniques[0].Passes[0].Begin();
				for (int i = 0; i < Items.Length; i++)
				{
					if (!Items[i].Active)
						continue;

					e.World = transforms[mesh.ParentBone.Index] * Matrix.CreateScale(Items[i].Radius / ModelRadius)
						* Matrix.CreateFromAxisAngle(Items[i].RotationAxis, Items[i].Angle) * Matrix.CreateTranslation(Items[i].Location);
					// Waiting pieces are white; thrown ones take the colour of their lock beam.
					switch (Items[i].Type)
					{
						case ProjectileType.Ball:
							e.DiffuseColor = Color.LightGreen.ToVector3();
							break;
						case ProjectileType.Mega:
							e.DiffuseColor = new Color(255, 128, 128).ToVector3();
							break;
						default:
							e.DiffuseColor = Color.White.ToVector3();
							break;
					}
					e.CommitChanges();
					gfxDev.DrawIndexedPrimitives(PrimitiveType.TriangleList, part.BaseVertex, 0, part.NumVertices, part.StartIndex, part.PrimitiveCount);
				}
				e.Techniques[0].Passes[0].End();
				e.End();
			}
		}
	}
}

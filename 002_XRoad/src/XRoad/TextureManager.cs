using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XRoad
{
	public class TextureManager
	{
		/// <summary>
		/// Each id is loaded from Content/Textures/ under its own name. Vitalite00 to Vitalite25
		/// must stay consecutive: PlayerScore picks the hitpoint picture by adding to Vitalite00.
		/// </summary>
		public enum TextureID
		{
			Perlin,
			Shield,
			LockingCircle,
			LockingDisc,
			MainCharacter1,
			MainCharacter2,
			Grunt1,
			GruntR,
			Fragment0,
			Fragment1,
			Compression0,
			Compression1,
			HealthGauge,
			Vitalite00,
			Vitalite01,
			Vitalite02,
			Vitalite03,
			Vitalite04,
			Vitalite05,
			Vitalite06,
			Vitalite07,
			Vitalite08,
			Vitalite09,
			Vitalite10,
			Vitalite11,
			Vitalite12,
			Vitalite13,
			Vitalite14,
			Vitalite15,
			Vitalite16,
			Vitalite17,
			Vitalite18,
			Vitalite19,
			Vitalite20,
			Vitalite21,
			Vitalite22,
			Vitalite23,
			Vitalite24,
			Vitalite25
		}

		static Dictionary<TextureID, Texture2D> Textures = new Dictionary<TextureID, Texture2D>();

		public static void LoadGraphicsContent(ContentManager _Content)
		{
			foreach (TextureID id in Enum.GetValues(typeof(TextureID)))
			{
				Textures[id] = _Content.Load<Texture2D>("Content/Textures/" + id);
			}
		}

		public static Texture2D GetTexture(TextureID _textureID)
		{
			return Textures[_textureID];
		}
	}
}

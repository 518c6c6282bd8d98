/*
 * Loads a fixed set of models into a static dictionary keyed by ModelID and hands them out by ID.
 * LoadGraphicsContent must run before any GetModel call. A second call throws ArgumentException,
 * because Dictionary.Add rejects duplicate keys.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XRoad
{
    public class ModelManager
    {
        static Dictionary<ModelManager.ModelID, Model> ModelDictionnary = new Dictionary<ModelID, Model> ();
        
        public enum ModelID { 
            Xana, 
            Yana, 
            BulletGun, 
            Rocket, 
            RocketGun, 
            LaserGun, 
            LaserBullet, 
            Grunt, 
            Lieutenant, 
            Background, 
            FSpe01
        }

        public static void LoadGraphicsContent(ContentManager _Content)
        {
            // Each ID maps to one content asset, and every caller of GetModel receives that same
            // Model instance.
            ModelDictionnary.Add(ModelID.BulletGun, _Content.Load<Model>("Content/Models/machinegun02"));
            ModelDictionnary.Add(ModelID.RocketGun, _Content.Load<Model>("Content/Models/rocketlauncher02"));
            ModelDictionnary.Add(ModelID.Xana, _Content.Load<Model>("Content/Models/XanaPlot"));
            ModelDictionnary.Add(ModelID.Yana, _Content.Load<Model>("Content/Models/YanaPlot"));
            ModelDictionnary.Add(ModelID.Grunt, _Content.Load<Model>("Content/Models/gruntAnims"));
            ModelDictionnary.Add(ModelID.Lieutenant, _Content.Load<Model>("Content/Models/lieutenantAnim"));
            ModelDictionnary.Add(ModelID.Rocket, _Content.Load<Model>("Content/Models/Rocket"));
			ModelDictionnary.Add(ModelID.Background, _Content.Load<Model>("Content/Models/Background/decor"));
            ModelDictionnary.Add(ModelID.FSpe01, _Content.Load<Model>("Content/Models/Fragments/sp_01"));
        }

        /// <summary>
        /// Throws KeyNotFoundException for an ID that was never loaded, which includes LaserGun and
        /// LaserBullet because LoadGraphicsContent adds nothing for them.
        /// </summary>
        public static Model GetModel(ModelID _modelID)
        {
            return ModelDictionnary[_modelID];
        }
    }
}

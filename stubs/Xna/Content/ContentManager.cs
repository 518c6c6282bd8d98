// Stand-in for XNA Framework 1.0: ContentManager, loading <program folder>/<name>.xml (see ContentReader); art is placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager
    {
        IServiceProvider serviceProvider;
        Dictionary<string, object> assets = new Dictionary<string, object>();

        public ContentManager(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
        }

        /// <summary>
        /// The asset of that name, loaded once. Textures, effects and fonts are blank placeholders
        /// that need no file; a model is a placeholder whose bone count and Tag come from its file
        /// when there is one; any other asset is read from its file.
        /// </summary>
        public virtual T Load<T>(string assetName)
        {
            string name = assetName.Replace('\\', '/');
            object asset;
            if (!assets.TryGetValue(name, out asset))
            {
                asset = LoadAsset(typeof(T), name);
                assets.Add(name, asset);
            }
            return (T)asset;
        }

        public virtual void Unload()
        {
            assets.Clear();
        }

        object LoadAsset(Type type, string name)
        {
            if (type == typeof(Texture2D))
            {
                return Texture2D.CreatePlaceholder(Device);
            }
            if (type == typeof(Effect))
            {
                return Effect.CreatePlaceholder(Device);
            }
            if (type == typeof(SpriteFont))
            {
                return SpriteFont.CreatePlaceholder();
            }
            string path = Path.Combine(AppContext.BaseDirectory, name + ".xml");
            if (type == typeof(Model))
            {
                int boneCount = 1;
                object tag = null;
                if (File.Exists(path))
                {
                    ContentReader input = Open(path, name);
                    boneCount = input.ReadInt32();
                    if (input.HasMore)
                    {
                        tag = input.ReadObject<object>();
                    }
                }
                return Model.CreatePlaceholder(Device, boneCount, tag);
            }
            if (!File.Exists(path))
            {
                throw new ContentLoadException("Error loading \"" + name + "\". File not found.");
            }
            return Open(path, name).ReadAsset(type);
        }

        ContentReader Open(string path, string name)
        {
            return new ContentReader(name, XDocument.Load(path).Root.Element("Asset"));
        }

        GraphicsDevice Device
        {
            get
            {
                IGraphicsDeviceService service = serviceProvider == null ? null
                    : (IGraphicsDeviceService)serviceProvider.GetService(typeof(IGraphicsDeviceService));
                return service == null ? null : service.GraphicsDevice;
            }
        }
    }
}

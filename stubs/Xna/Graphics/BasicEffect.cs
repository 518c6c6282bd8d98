// Stand-in for XNA Framework 1.0: the built-in effect, its properties kept in its parameters.
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Each property is the parameter of its name, so code that sets Parameters["World"] on a
    /// model's BasicEffect and code that sets World change the same value.
    /// </summary>
    public class BasicEffect : Effect
    {
        public BasicEffect(GraphicsDevice device, EffectPool effectPool)
            : base(device)
        {
            World = Matrix.Identity;
            View = Matrix.Identity;
            Projection = Matrix.Identity;
            DiffuseColor = Vector3.One;
            AmbientLightColor = Vector3.Zero;
            Alpha = 1.0f;
            TextureEnabled = false;
        }

        public Matrix World
        {
            get { return (Matrix)Parameters["World"].Value; }
            set { Parameters["World"].SetValue(value); }
        }

        public Matrix View
        {
            get { return (Matrix)Parameters["View"].Value; }
            set { Parameters["View"].SetValue(value); }
        }

        public Matrix Projection
        {
            get { return (Matrix)Parameters["Projection"].Value; }
            set { Parameters["Projection"].SetValue(value); }
        }

        public Vector3 DiffuseColor
        {
            get { return (Vector3)Parameters["DiffuseColor"].Value; }
            set { Parameters["DiffuseColor"].SetValue(value); }
        }

        public Vector3 AmbientLightColor
        {
            get { return (Vector3)Parameters["AmbientLightColor"].Value; }
            set { Parameters["AmbientLightColor"].SetValue(value); }
        }

        public float Alpha
        {
            get { return (float)Parameters["Alpha"].Value; }
            set { Parameters["Alpha"].SetValue(value); }
        }

        public bool TextureEnabled
        {
            get { return (bool)Parameters["TextureEnabled"].Value; }
            set { Parameters["TextureEnabled"].SetValue(value); }
        }

        /// <summary>
        /// Turns lighting on with XNA's default ambient colour (the three key lights are not
        /// modelled: nothing is lit here).
        /// </summary>
        public void EnableDefaultLighting()
        {
            Parameters["LightingEnabled"].SetValue(true);
            AmbientLightColor = new Vector3(0.05333332f, 0.09882354f, 0.1819608f);
        }
    }
}

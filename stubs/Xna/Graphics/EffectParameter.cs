// Stand-in for XNA Framework 1.0: effect parameters, which keep the values set.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public class EffectParameter
    {
        internal EffectParameter()
        {
        }

        internal object Value { get; private set; }

        public void SetValue(bool value)
        {
            Value = value;
        }

        public void SetValue(int value)
        {
            Value = value;
        }

        public void SetValue(float value)
        {
            Value = value;
        }

        public void SetValue(Vector2 value)
        {
            Value = value;
        }

        public void SetValue(Vector3 value)
        {
            Value = value;
        }

        public void SetValue(Vector4 value)
        {
            Value = value;
        }

        public void SetValue(Matrix value)
        {
            Value = value;
        }

        public void SetValue(Matrix[] value)
        {
            Value = value.Clone();
        }

        public void SetValue(Texture value)
        {
            Value = value;
        }
    }

    public class EffectParameterCollection
    {
        readonly Dictionary<string, EffectParameter> parameters = new Dictionary<string, EffectParameter>();

        internal EffectParameterCollection()
        {
        }

        public EffectParameter this[string name]
        {
            // Where XNA gives null for a name the effect does not declare, this stub makes and
            // keeps a parameter of that name, so later reads see it.
            get
            {
                EffectParameter parameter;
                if (!parameters.TryGetValue(name, out parameter))
                {
                    parameter = new EffectParameter();
                    parameters.Add(name, parameter);
                }
                return parameter;
            }
        }
    }
}

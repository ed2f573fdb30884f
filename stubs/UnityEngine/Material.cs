// Stands in for the Unity engine: Material, holding the colour and the shader values set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        private Color colorValue = Color.white;

        public Color color
        {
            get { return colorValue; }
            set { colorValue = value; }
        }

        internal Material() : this("")
        {
        }

        internal Material(string name)
        {
            this.name = name;
        }

        public void SetInt(string name, int value)
        {
            ints[name] = value;
        }
    }
}

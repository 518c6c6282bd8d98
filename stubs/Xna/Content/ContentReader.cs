// Stand-in for XNA Framework 1.0: ContentReader, a cursor over the elements of an XML content file (in place of .xnb).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Microsoft.Xna.Framework.Content
{
    /// <summary>
    /// Each Read takes the next child element of the current container, in document order (the
    /// element names are only labels). ReadObject reads the element as a whole object: through the
    /// ContentTypeReader of its type when the loaded assemblies have one (the element is then the
    /// container while it reads), else as a string, number, bool, enum (integer text), vector,
    /// matrix, array or List (each child an item) or Dictionary (children Item with Key and Value).
    /// A Type attribute (full type name) names the concrete type.
    /// </summary>
    public sealed class ContentReader
    {
        static readonly Dictionary<Type, ContentTypeReader> readers = new Dictionary<Type, ContentTypeReader>();

        string assetName;
        XElement asset;
        XElement container;
        List<XElement> children;
        int next;

        internal ContentReader(string assetName, XElement asset)
        {
            this.assetName = assetName;
            this.asset = asset;
            Enter(asset);
        }

        internal bool HasMore { get { return next < children.Count; } }

        /// <summary>
        /// Takes the element's text, where the real reader reads a length-prefixed string from the
        /// stream.
        /// </summary>
        public string ReadString()
        {
            return Next().Value;
        }

        public int ReadInt32()
        {
            return int.Parse(Next().Value, CultureInfo.InvariantCulture);
        }

        public float ReadSingle()
        {
            return float.Parse(Next().Value, CultureInfo.InvariantCulture);
        }

        public bool ReadBoolean()
        {
            return bool.Parse(Next().Value);
        }

        public Vector2 ReadVector2()
        {
            return ToVector2(Next().Value);
        }

        public Matrix ReadMatrix()
        {
            return ToMatrix(Next().Value);
        }

        /// <summary>
        /// XNA reads a type-reader index from the stream, with zero giving null. Here the concrete
        /// type comes from a Type attribute, and nothing reads as null.
        /// </summary>
        public T ReadObject<T>()
        {
            return (T)Read(typeof(T), Next());
        }

        internal object ReadAsset(Type type)
        {
            return Read(type, asset);
        }

        XElement Next()
        {
            // Running out of elements throws ContentLoadException here, where the real reader,
            // being a BinaryReader, throws EndOfStreamException at the end of the stream.
            if (next >= children.Count)
            {
                throw new ContentLoadException("Error loading \"" + assetName + "\": <" + container.Name + "> has no more elements.");
            }
            return children[next++];
        }

        void Enter(XElement element)
        {
            container = element;
            children = element.Elements().ToList();
            next = 0;
        }

        object Read(Type type, XElement element)
        {
            XAttribute typeName = element.Attribute("Type");
            if (typeName != null)
            {
                type = FindType(typeName.Value);
            }
            ContentTypeReader reader = FindReader(type);
            if (reader != null)
            {
                XElement outer = container;
                List<XElement> outerChildren = children;
                int outerNext = next;
                Enter(element);
                object result = reader.ReadObject(this);
                container = outer;
                children = outerChildren;
                next = outerNext;
                return result;
            }
            string text = element.Value;
            if (type == typeof(string))
            {
                return text;
            }
            if (type == typeof(int))
            {
                return int.Parse(text, CultureInfo.InvariantCulture);
            }
            if (type == typeof(float))
            {
                return float.Parse(text, CultureInfo.InvariantCulture);
            }
            if (type == typeof(bool))
            {
                return bool.Parse(text);
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, int.Parse(text, CultureInfo.InvariantCulture));
            }
            if (type == typeof(Vector2))
            {
                return ToVector2(text);
            }
            if (type == typeof(Vector3))
            {
                return ToVector3(text);
            }
            if (type == typeof(Matrix))
            {
                return ToMatrix(text);
            }
            if (type.IsArray)
            {
                Type itemType = type.GetElementType();
                List<XElement> items = element.Elements().ToList();
                Array array = Array.CreateInstance(itemType, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(Read(itemType, items[i]), i);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type itemType = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (XElement item in element.Elements())
                {
                    list.Add(Read(itemType, item));
                }
                return list;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                Type[] argumentTypes = type.GetGenericArguments();
                IDictionary dictionary = (IDictionary)Activator.CreateInstance(type);
                foreach (XElement item in element.Elements())
                {
                    List<XElement> pair = item.Elements().ToList();
                    dictionary.Add(Read(argumentTypes[0], pair[0]), Read(argumentTypes[1], pair[1]));
                }
                return dictionary;
            }
            throw new ContentLoadException("Error loading \"" + assetName + "\": no reader for " + type.FullName + ".");
        }

        Type FindType(string fullName)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(fullName);
                if (type != null)
                {
                    return type;
                }
            }
            throw new ContentLoadException("Error loading \"" + assetName + "\": unknown type " + fullName + ".");
        }

        /// <summary>
        /// The ContentTypeReader of that type among the assemblies built against this one (null
        /// when there is none), found once.
        /// </summary>
        static ContentTypeReader FindReader(Type target)
        {
            lock (readers)
            {
                ContentTypeReader reader;
                if (readers.TryGetValue(target, out reader))
                {
                    return reader;
                }
                // XNA takes the readers named in the content file's header. This instead scans
                // every loaded assembly that references the framework assembly. When several
                // readers target one type, the last one scanned is kept.
                string framework = typeof(ContentTypeReader).Assembly.GetName().Name;
                IEnumerable<Assembly> assemblies = AppDomain.CurrentDomain.GetAssemblies().Append(target.Assembly).Distinct()
                    .Where(a => a.GetReferencedAssemblies().Any(r => r.Name == framework));
                foreach (Assembly assembly in assemblies)
                {
                    foreach (Type type in assembly.GetTypes())
                    {
                        if (!type.IsAbstract && !type.ContainsGenericParameters && TargetOf(type) == target)
                        {
                            reader = (ContentTypeReader)Activator.CreateInstance(type);
                        }
                    }
                }
                readers.Add(target, reader);
                return reader;
            }
        }

        static Type TargetOf(Type readerType)
        {
            for (Type type = readerType.BaseType; type != null; type = type.BaseType)
            {
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(ContentTypeReader<>))
                {
                    return type.GetGenericArguments()[0];
                }
            }
            return null;
        }

        static float[] Numbers(string text)
        {
            return text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        }

        static Vector2 ToVector2(string text)
        {
            float[] v = Numbers(text);
            return new Vector2(v[0], v[1]);
        }

        static Vector3 ToVector3(string text)
        {
            float[] v = Numbers(text);
            return new Vector3(v[0], v[1], v[2]);
        }

        static Matrix ToMatrix(string text)
        {
            float[] m = Numbers(text);
            return new Matrix(m[0], m[1], m[2], m[3], m[4], m[5], m[6], m[7],
                m[8], m[9], m[10], m[11], m[12], m[13], m[14], m[15]);
        }
    }
}

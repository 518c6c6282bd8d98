// Stand-in for XNA Framework 1.0: ContentLoadException.
using System;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentLoadException : Exception
    {
        /// <summary>
        /// XNA's class also has parameterless and inner-exception constructors.
        /// </summary>
        public ContentLoadException(string message)
            : base(message)
        {
        }
    }
}

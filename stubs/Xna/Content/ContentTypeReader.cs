// Stand-in for XNA Framework 1.0: ContentTypeReader, the base of the project's content readers.
namespace Microsoft.Xna.Framework.Content
{
    public abstract class ContentTypeReader
    {
        internal abstract object ReadObject(ContentReader input);
    }

    public abstract class ContentTypeReader<T> : ContentTypeReader
    {
        protected abstract T Read(ContentReader input, T existingInstance);

        internal override object ReadObject(ContentReader input)
        {
            return Read(input, default(T));
        }
    }
}

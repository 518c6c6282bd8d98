// Stand-in for XNA Framework 1.0: a model (its meshes, its bones and the content's tag).
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.Graphics
{
    public class Model
    {
        internal Model(IList<ModelBone> bones, IList<ModelMesh> meshes, object tag)
        {
            Bones = new ModelBoneCollection(bones);
            Meshes = new ModelMeshCollection(meshes);
            Tag = tag;
        }

        public ModelBoneCollection Bones { get; }

        public ModelMeshCollection Meshes { get; }

        public object Tag { get; }

        /// <summary>
        /// Each bone's transform relative to the model: its own transform times its parent's
        /// absolute one (a parent comes before its children).
        /// </summary>
        public void CopyAbsoluteBoneTransformsTo(Matrix[] destinationBoneTransforms)
        {
            foreach (ModelBone bone in Bones)
            {
                destinationBoneTransforms[bone.Index] = bone.Parent == null
                    ? bone.Transform
                    : bone.Transform * destinationBoneTransforms[bone.Parent.Index];
            }
        }

        /// <summary>
        /// The model the content manager gives for a model asset (the art is missing): one mesh
        /// of one part drawn with a BasicEffect, no geometry, a bounding sphere of radius 1, and
        /// boneCount bones at identity, bone 0 the root and the parent of the others.
        /// </summary>
        internal static Model CreatePlaceholder(GraphicsDevice d, int boneCount, object tag)
        {
            ModelBone[] bones = new ModelBone[boneCount];
            for (int i = 0; i < boneCount; i++)
            {
                bones[i] = new ModelBone(i, i == 0 ? null : bones[0]);
            }

            ModelMeshPart part = new ModelMeshPart(new BasicEffect(d, null));
            ModelMesh mesh = new ModelMesh(bones[0], new BoundingSphere(Vector3.Zero, 1.0f), new[] { part });
            return new Model(bones, new[] { mesh }, tag);
        }
    }

    public class ModelBone
    {
        internal ModelBone(int index, ModelBone parent)
        {
            Index = index;
            Parent = parent;
            Transform = Matrix.Identity;
        }

        public int Index { get; }

        public ModelBone Parent { get; }

        public Matrix Transform { get; }
    }

    public class ModelMesh
    {
        internal ModelMesh(ModelBone parentBone, BoundingSphere boundingSphere, IList<ModelMeshPart> meshParts)
        {
            ParentBone = parentBone;
            BoundingSphere = boundingSphere;
            MeshParts = new ModelMeshPartCollection(meshParts);
            List<Effect> effects = new List<Effect>();
            foreach (ModelMeshPart part in meshParts)
            {
                effects.Add(part.Effect);
            }
            Effects = new ModelEffectCollection(effects);
        }

        public ModelBone ParentBone { get; }

        public BoundingSphere BoundingSphere { get; }

        public ModelMeshPartCollection MeshParts { get; }

        public ModelEffectCollection Effects { get; }

        public VertexBuffer VertexBuffer { get; }

        public IndexBuffer IndexBuffer { get; }

        /// <summary>
        /// Runs each part's effect through its passes; the mesh has no geometry to draw.
        /// </summary>
        public void Draw()
        {
            foreach (ModelMeshPart part in MeshParts)
            {
                Effect effect = part.Effect;
                effect.Begin();
                foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                {
                    pass.Begin();
                    pass.End();
                }
                effect.End();
            }
        }
    }

    /// <summary>
    /// A part of a placeholder mesh: an effect and no vertices.
    /// </summary>
    public class ModelMeshPart
    {
        internal ModelMeshPart(Effect effect)
        {
            Effect = effect;
        }

        public Effect Effect { get; }

        public VertexDeclaration VertexDeclaration { get; }

        public int StreamOffset { get; }

        public int VertexStride { get; }

        public int BaseVertex { get; }

        public int NumVertices { get; }

        public int StartIndex { get; }

        public int PrimitiveCount { get; }
    }

    public class ModelBoneCollection : ReadOnlyCollection<ModelBone>
    {
        internal ModelBoneCollection(IList<ModelBone> list)
            : base(list)
        {
        }
    }

    public class ModelMeshCollection : ReadOnlyCollection<ModelMesh>
    {
        internal ModelMeshCollection(IList<ModelMesh> list)
            : base(list)
        {
        }
    }

    public class ModelMeshPartCollection : ReadOnlyCollection<ModelMeshPart>
    {
        internal ModelMeshPartCollection(IList<ModelMeshPart> list)
            : base(list)
        {
        }
    }

    public class ModelEffectCollection : ReadOnlyCollection<Effect>
    {
        internal ModelEffectCollection(IList<Effect> list)
            : base(list)
        {
        }
    }
}

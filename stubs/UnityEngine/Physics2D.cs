// Stand-in for UnityEngine (Unity's engine): plain replacement so the app's code runs outside Unity.
// 2D colliders, for hit tests only (no physics).
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        public virtual bool OverlapPoint(Vector2 point)
        {
            return false;
        }

        internal override void CopyStateFrom(Component source, Func<Object, Object> remap)
        {
            base.CopyStateFrom(source, remap);
            offset = ((Collider2D)source).offset;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        /// <summary>
        /// Whether a world point is in the box: centre = position + offset * lossyScale, half
        /// extents = size * |lossyScale| / 2 (rotation ignored).
        /// </summary>
        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 position = transform.position;
            Vector3 scale = transform.lossyScale;
            float centreX = position.x + offset.x * scale.x;
            float centreY = position.y + offset.y * scale.y;
            float halfWidth = size.x * Math.Abs(scale.x) / 2f;
            float halfHeight = size.y * Math.Abs(scale.y) / 2f;
            return Math.Abs(point.x - centreX) <= halfWidth && Math.Abs(point.y - centreY) <= halfHeight;
        }

        internal override void CopyStateFrom(Component source, Func<Object, Object> remap)
        {
            base.CopyStateFrom(source, remap);
            size = ((BoxCollider2D)source).size;
        }
    }
}

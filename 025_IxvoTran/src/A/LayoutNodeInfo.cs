/*
 * Abstract base for layout node wrappers that implements CB, KB, IComparable<CB> and IKQ.
 * Subclasses supply geometry, links, hierarchy, data and JCQ, which the factories' VQ calls with
 * the factory for each queued entry.
 */
extern alias common;
using System;
using System.Windows.Media.Media3D;

namespace A
{
    /// <summary>
    /// LayoutNode.
    /// </summary>
    internal abstract class LayoutNodeInfo : CB, KB, IComparable<CB>, IKQ
    {
        public abstract void JCQ(AKQ cluster);

        /// <summary>
        /// Shortcut for EQQ(false, 0, 0); the EQQ overloads and PQQ do nothing unless overridden.
        /// </summary>
        public void EQQ()
        {
            EQQ(false, 0, 0);
        }

        public virtual void EQQ(bool flag, double first, double second)
        {
        }

        public virtual void EQQ(bool flag, double first, double second, common::IxvoTran.Animations.AnimationOptions options, System.Collections.Generic.List<common::IxvoTran.Animations.Animation> animations)
        {
        }

        public virtual void PQQ()
        {
        }

        public abstract System.Windows.Rect Bounds { get; set; }
        /// <summary>
        /// Null until set; unlike most members it is stored here, not in subclasses.
        /// </summary>
        public System.Windows.Media.Media3D.Point3D? Position3D { get => position3D; set => position3D = value; }
        public abstract WB OutLinks { get; }
        public abstract WB InLinks { get; }
        public abstract System.Windows.Point Center { get; set; }
        public abstract CB Master { get; }
        public abstract BB Subordinates { get; }
        public abstract System.Collections.IDictionary Traits { get; }
        public abstract double Weight { get; }
        public abstract System.Collections.IDictionary RuntimeData { get; }
        public abstract object Owner { get; }
        public abstract bool IsFrozen { get; }
        public abstract bool IgnoreLayout { get; }

        /// <summary>
        /// Returns Bounds unless a subclass overrides it.
        /// </summary>
        public virtual System.Windows.Rect GQQ()
        {
            return Bounds;
        }

        /// <summary>
        /// False until set; subclasses may override.
        /// </summary>
        public virtual bool IsVirtual { get => isVirtual; set => isVirtual = value; }

        public abstract int CompareTo(CB other);

        private Point3D? position3D;
        private bool isVirtual;
    }
}

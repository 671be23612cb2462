using System.Windows;
using System.Drawing;

#if XAMARIN
using DrawingImage = Xamarin.Forms.ImageSource;
#elif MAUI
using DrawingImage = Microsoft.Maui.Graphics.IImage;
#else
using DrawingImage = System.Drawing.Image;
#endif

namespace IxvoTran.Diagramming.Fluent
{
    /// <summary>
    /// Provides extension methods for <see cref="ShapeNode"/>.
    /// </summary> 
    public static class ShapeNodeExtensions
    {
        /// <summary>
        /// Sets the <see cref="ShapeNode.Shape"/> property.
        /// </summary>
        public static T Shape<T>(this T shapeNode, Diagramming.Shape value) where T : ShapeNode
        {
            // Qualified as Diagramming.Shape so it is not confused with the Shape extension method
            // name.
            shapeNode.Shape = value;
            return shapeNode;
        }

        /// <summary>
        /// Sets the <see cref="ShapeNode.ShapeOrientation"/> property.
        /// </summary>
        public static T ShapeOrientation<T>(this T shapeNode, float value) where T : ShapeNode
        {
            shapeNode.ShapeOrientation = value;
            return shapeNode;
        }

        /// <summary>
        /// Sets the <see cref="ShapeNode.FlipX"/> property.
        /// </summary>
        public static T FlipX<T>(this T shapeNode, bool value) where T : ShapeNode
        {
            shapeNode.FlipX = value;
            return shapeNode;
        }

        /// <summary>
        /// Sets the <see cref="ShapeNode.FlipY"/> property.
        /// </summary>
        public static T FlipY<T>(this T shapeNode, bool value) where T : ShapeNode
        {
            shapeNode.FlipY = value;
            return shapeNode;
        }

        /// <summary>
        /// Sets the <see cref="ShapeNode.AllowFlip"/> property.
        /// </summary>
        public static T AllowFlip<T>(this T shapeNode, bool value) where T : ShapeNode
        {
            shapeNode.AllowFlip = value;
            return shapeNode;
        }

        /// <summary>
        /// Sets the <see cref="ShapeNode.RotateText"/> property.
        /// </summary>
        public static T RotateText<T>(this T shapeNode, bool value) where T : ShapeNode
        {
            shapeNode.RotateText = value;
            return shapeNode;
        }

        /// <summary>
        /// Sets the <see cref="ShapeNode.RotateImage"/> property.
        /// </summary>
        public static T RotateImage<T>(this T shapeNode, bool value) where T : ShapeNode
        {
            shapeNode.RotateImage = value;
            return shapeNode;
        }

        /// <summary>
        /// Sets the <see cref="ShapeNode.Image"/> property.
        /// </summary>
        public static ShapeNode Image(this ShapeNode shapeNode, DrawingImage value)
        {
            // Image, ImageAlign, ImagePadding, Text, EnableStyledText and CustomDraw return
            // ShapeNode, so a chain through any of them loses the subclass type.
            shapeNode.Image = value;
            return shapeNode;
        }

        /// <summary>
        /// Sets the <see cref="ShapeNode.ImageUrl"/> property.
        /// </summary>
        public static T ImageUrl<T>(this T shapeNode, string value) where T : ShapeNode
        {
            shapeNode.ImageUrl = value;
            return shapeNode;
        }

        /// <summary>
        /// Sets the <see cref="ShapeNode.ImageAlign"/> property.
        /// </summary>
        public static ShapeNode ImageAlign(this ShapeNode shapeNode, Drawing.ImageAlign value)
        {
            shapeNode.ImageAlign = value;
            return shapeNode;
        }

        /// <summary>
        /// Sets the <see cref="ShapeNode.ImagePadding"/> property.
        /// </summary>
        public static ShapeNode ImagePadding(this ShapeNode shapeNode, Thickness? value)
        {
            // Nullable, so null can be passed as the padding value.
            shapeNode.ImagePadding = value;
            return shapeNode;
        }

        /// <summary>
        /// Sets the <see cref="ShapeNode.Transparent"/> property.
        /// </summary>
        public static T Transparent<T>(this T shapeNode, bool value) where T : ShapeNode
        {
            shapeNode.Transparent = value;
            return shapeNode;
        }

        /// <summary>
        /// Sets the <see cref="ShapeNode.Text"/> property.
        /// </summary>
        public static ShapeNode Text(this ShapeNode shapeNode, string value)
        {
            shapeNode.Text = value;
            return shapeNode;
        }

        /// <summary>
        /// Sets the <see cref="ShapeNode.TextFormat"/> property.
        /// </summary>
        public static T TextFormat<T>(this T shapeNode, StringFormat value) where T : ShapeNode
        {
            shapeNode.TextFormat = value;
            return shapeNode;
        }

        /// <summary>
        /// Sets the <see cref="ShapeNode.EnableStyledText"/> property.
        /// </summary>
        public static ShapeNode EnableStyledText(this ShapeNode shapeNode, bool value)
        {
            shapeNode.EnableStyledText = value;
            return shapeNode;
        }

        /// <summary>
        /// Sets the <see cref="ShapeNode.PolygonalTextLayout"/> property.
        /// </summary>
        public static T PolygonalTextLayout<T>(this T shapeNode, bool value) where T : ShapeNode
        {
            // Set independently of Text and TextFormat; each is a separate assignment.
            shapeNode.PolygonalTextLayout = value;
            return shapeNode;
        }

        /// <summary>
        /// Sets the <see cref="ShapeNode.CustomDraw"/> property.
        /// </summary>
        public static ShapeNode CustomDraw(this ShapeNode shapeNode, CustomDraw value)
        {
            shapeNode.CustomDraw = value;
            return shapeNode;
        }
    }
}

using System;
using IxvoTran.Json;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Provides data for serializing/deserializing the tag objects of items.
    /// </summary>
    /// <include file='Doc/Common.xml' path='Common/docs/JsonSerializeTagEventArgs/class/*'/>
    public class JsonSerializeTagEventArgs : EventArgs
    {
        #region Methods

        /// <summary>
        /// Handled starts false, so a handler that does nothing leaves the tag to the generic
        /// object writer or reader.
        /// </summary>
        internal JsonSerializeTagEventArgs(object obj, object tag, JsonObject representation, JsonSerializationContext context)
        {
            this.obj = obj;
            this.tag = tag;
            this.representation = representation;
            this.context = context;
            this.handled = false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the item which owns the value being serialized.
        /// </summary>
        /// <include file='Doc/Common.xml' path='Common/docs/JsonSerializeTagEventArgs/Object/*'/>
        public object Object
        {
            get { return obj; }
        }

        /// <summary>
        /// Gets or sets the tag object.
        /// </summary>
        /// <include file='Doc/Common.xml' path='Common/docs/JsonSerializeTagEventArgs/Tag/*'/>
        public object Tag
        {
            get { return tag; }
            // When loading, a handler sets the tag rebuilt from Representation and sets Handled so
            // that tag is used.
            set { tag = value; }
        }

        /// <summary>
        /// Gets or sets the JSON raw representation of the tag object.
        /// </summary>
        /// <include file='Doc/Common.xml' path='Common/docs/JsonSerializeTagEventArgs/Representation/*'/>
        public JsonObject Representation
        {
            get { return representation; }
            // When saving, a handler fills or replaces this object with the tag's JSON form; it is
            // written only if Handled is true.
            set { representation = value; }
        }

        /// <summary>
        /// Gets or sets whether the tag serialization has been handled.
        /// </summary>
        /// <include file='Doc/Common.xml' path='Common/docs/JsonSerializeTagEventArgs/Handled/*'/>
        public bool Handled
        {
            get { return handled; }
            // Must be set to true for Tag or Representation from the handler to be used instead of
            // the generic object handling.
            set { handled = value; }
        }

        /// <summary>
        /// Gets the JSON serialization context.
        /// </summary>
        /// <include file='Doc/Common.xml' path='Common/docs/JsonSerializeTagEventArgs/Context/*'/>
        public JsonSerializationContext Context
        {
            get { return context; }
        }

        #endregion

        #region Fields

        private object obj;
        private object tag;
        private JsonObject representation;
        private JsonSerializationContext context;
        private bool handled;

        #endregion
    }
}

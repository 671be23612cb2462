using System.Windows;
using System.Windows.Controls;

namespace App.MultiCalendarCells
{
    /// <summary>
    /// Provides metadata for a <see cref="DependencyProperty" />.
    /// </summary>
    internal class UpdateTypeMetadata : PropertyMetadata
    {
        /// <summary>
        /// Extends property metadata with an UpdateType tag, so a property registration can record
        /// what kind of refresh a change to it needs.
        /// </summary>
        private UpdateType updateType;

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateTypeMetadata" /> class.
        /// </summary>
        /// <param name="defaultValue">The default value for this metadata.</param>
        public UpdateTypeMetadata(object defaultValue) : base(defaultValue)
        {
            // Constructors that take no update type default to UpdateType.None.
            updateType = UpdateType.None;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateTypeMetadata" /> class.
        /// </summary>
        /// <param name="propertyChangedCallback">The <see cref="PropertyChangedCallback" /> implementation.</param>
        public UpdateTypeMetadata(PropertyChangedCallback propertyChangedCallback) : base(propertyChangedCallback)
        {
            updateType = UpdateType.None;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateTypeMetadata" /> class.
        /// </summary>
        /// <param name="defaultValue">The default value for this metadata.</param>
        /// <param name="propertyChangedCallback">The <see cref="PropertyChangedCallback" /> implementation.</param>
        public UpdateTypeMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback) : base(defaultValue, propertyChangedCallback)
        {
            updateType = UpdateType.None;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateTypeMetadata" /> class.
        /// </summary>
        /// <param name="defaultValue">The default value for this metadata.</param>
        /// <param name="propertyChangedCallback">The <see cref="PropertyChangedCallback" /> implementation.</param>
        /// <param name="updateType">The <see cref="UpdateType" /> value.</param>
        public UpdateTypeMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback, UpdateType updateType) : base(defaultValue, propertyChangedCallback)
        {
            // Only this overload records a specific update type; the UpdateType setter can still
            // change it after construction.
            this.updateType = updateType;
        }

        /// <summary>
        /// Gets or sets the <see cref="UpdateType" /> value.
        /// </summary>
        /// <value>The <see cref="UpdateType" /> value.</value>
        public UpdateType UpdateType
        {
            get { return updateType; }
            set { updateType = value; }
        }
    }
}

namespace IxvoTran.Scheduling.DataBinding
{
    /// <summary>
    /// Interface for value converters.
    /// </summary>
    public interface IValueConverter
    {
        /// <summary>
        /// Converts a value of a data object's property to a value of a calendar item's property.
        /// </summary>
        /// <param name="value">Value read from a data object.</param>
        /// <param name="destination">Issuer of the conversion.</param>
        /// <param name="destinationMember">Member for which the conversion is made.</param>
        /// <param name="destinationType">Type of the member for which the conversion is made.</param>
        /// <returns>A converted value, compatible with the requested type.</returns>
        object Convert(object value, object destination, string destinationMember, Type destinationType);

        /// <summary>
        /// Indicates whether a converter supports a particular conversion.
        /// </summary>
        /// <param name="value">Value read from a data object.</param>
        /// <param name="destination">Issuer of the conversion.</param>
        /// <param name="destinationMember">Member for which the conversion is made.</param>
        /// <param name="destinationType">Type of the member for which the conversion is made.</param>
        bool Supports(object value, object destination, string destinationMember, Type destinationType);
    }
}

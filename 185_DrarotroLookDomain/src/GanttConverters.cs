namespace Drarotro.Look.Domain
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Media;
  

    /// <summary>
    /// Converter from an Activity code type color to a System.Windows.Media.Color
    /// </summary>
    public class CodeTypeToColorConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        /// <summary>
        ///   Converts an Activity to its code type color i.e. Activity User Defined Field value
        /// </summary>
        /// <param name = "values">The Activity and the code type pUID, in that order.</param>
        /// <param name = "targetType">The type of the binding target property.</param>
        /// <param name = "parameter">Other information.</param>
        /// <param name = "culture">The culture to use in the converter.</param>
        /// <returns>A Color</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Must have Two elements, the Activity, and the CodeType pUID.
            if (values.Length < 2)
            {
                // Bad or incomplete bindings give Transparent rather than throwing, so a missing
                // code shows no colour.
                return Colors.Transparent;
            }

            // Must be an Activity first
            if (!(values[0] is Activity))
            {
                return Colors.Transparent;
            }

            // Must be an integer pUID second
            if (!(values[1] is Int32))
            {
                return Colors.Transparent;
            }

            Activity activity = (Activity)values[0];
            ActivityCode code = activity[(int)values[1]];

            // If no code is found then the color will be Transparent
            if (code == null)
            {
                return Colors.Transparent;
            }

            // If there is no color is found then the color will be Transparent
            if(string.IsNullOrEmpty(code.Color) )
            {
                return Colors.Transparent;
            }

            // Convert the Color string to a Color object - inserting the # if it is missing
            string usableColorString = code.Color[0] == '#' ? code.Color : '#' + code.Color;
            return (Color)ColorConverter.ConvertFromString(usableColorString);
        }

        /// <summary>
        /// Only targets to Color.  No conversion back is possible. 
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetTypes"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Returning null means no values are pushed back to the sources.
            return null;
        }


        #endregion
    }

    /// <summary>
    /// Converter from Background color of type String to a Brush
    /// </summary>
    public class CodeTypeToBrushConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Must have Two elements, the Activity, and the CodeType pUID.
            if (values.Length < 2)
            {
                return Brushes.Transparent;
            }

            // Must be an Activity first
            if (!(values[0] is Activity))
            {
                return Brushes.Transparent;
            }

            // Must be an integer pUID second
            if (!(values[1] is Int32))
            {
                return Brushes.Transparent;
            }

            Activity activity = (Activity)values[0];
            ActivityCode code = activity[(int)values[1]];

            // If no code is found then the color will be Transparent
            if (code == null)
            {
                return Brushes.Transparent;
            }

            // If there is no color is found then the color will be Transparent
            if (string.IsNullOrEmpty(code.Color))
            {
                return Brushes.Transparent;
            }
            
            // Convert the Color string to a Brush object - inserting the # if it is missing
            string usableColorString = code.Color[0] == '#' ? code.Color : '#' + code.Color;
            return (Brush)(new BrushConverter()).ConvertFrom(usableColorString);
        }

        /// <summary>
        /// Only targets to Brush.  No conversion back is possible. 
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetTypes"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion
    }

    /// <summary>
    /// Converter creating New Completion Date
    /// </summary>
    public class ProgressPercentageToDateConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Values are start, finish, percent, and then optionally two constraint dates that
            // clamp the range.
            if (values.Length < 3)
            {
                return null;
            }
            if (!(values[0] is DateTime))
            {
                return null;
            }
            if (!(values[1] is DateTime))
            {
                return null;
            }
            var start = (DateTime)values[0];
            var finish = (DateTime)values[1];
            // The third value must be a boxed double.
            if (!(values[2] is double))
            {
                return null;
            }
            var percent = (double)values[2];

            // Applying constraints
            if (values.Length == 5)
            {
                var constraintOne = values[3] as DateTime?;
                var constraintTwo = values[4] as DateTime?;
                start = start < constraintOne ? constraintOne.Value : start;
                finish = finish > constraintTwo ? constraintTwo.Value : finish;
            }

            // Getting completion date from @percent %
            return start.AddSeconds((finish - start).TotalSeconds * percent / 100.0);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Converter for formatting Dates, Durations and Quantities.
    /// </summary>
    public class UserPreferenceFormatConverter : IValueConverter
    {
        /// <summary>
        /// Used when Convert receives no FieldTypeEnum parameter.
        /// </summary>
        private FieldTypeEnum _fieldType = FieldTypeEnum.FT_STRING;
        
        /// <summary>
        /// Gets/Sets whether the origibal value should be converted into 
        /// a blank or some string constant.
        /// </summary>
        public string BlankCaptionStr { get; set; }

        /// <summary>
        /// The initial value of _fieldType is FieldTypeEnum.FT_STRING. 
        /// It can be overriden by the Parameter of Convert. 
        /// </summary>
        public FieldTypeEnum FieldType
        {
            get
            {
                return _fieldType;
            }
            set
            {
                // just set the field value
                _fieldType = value;
            }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // gets the blank caption or the original value back if there is no value.
            if (value == null)
            {
                // A null value shows BlankCaptionStr when it is set, or else stays null.
                if (!String.IsNullOrEmpty(BlankCaptionStr))
                {
                    return BlankCaptionStr;
                }
                else
                {
                    return value;
                }
            }

            // gets the original value back if there isn't a domain context set.
            if (DomainRepository.DomainContext == null)
            {
                return value;
            }

            // gets the original value back if there aren't any UserPreferences.
            UserPreferences preferences = DomainRepository.DomainContext.Preference;
            if (preferences == null)
            {
                return value;
            }

            // Setup the value formater.
            UserPreferenceFormatter formatter = new UserPreferenceFormatter(preferences);

            // Set the filed type either from the _fieldType or from the parameter
            FieldTypeEnum fieldType =
                parameter == null || !(parameter is FieldTypeEnum) ? FieldType : (FieldTypeEnum)parameter; 

            // Format the output.
            switch (fieldType)
            {
                case FieldTypeEnum.FT_START_DATE:
                case FieldTypeEnum.FT_END_DATE:
                case FieldTypeEnum.FT_DATETIME:
                    // The value must be a DateTime for date types, or the cast throws.
                    return formatter.Format((DateTime)value);

                case FieldTypeEnum.FT_QTY:
                case FieldTypeEnum.FT_DURATION:
                    // Quantities and durations need a boxed double; the field type is passed on so
                    // the formatter can choose the units.
                    return formatter.Format((double)value, fieldType);

                case FieldTypeEnum.FT_STATICTYPE:
                    return formatter.FormatStaticValue(value);

                default:
                    return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

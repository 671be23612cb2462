using System.Windows;

namespace A
{
    /// <summary>
    /// Property metadata that also carries the kind of update a property change should trigger.
    /// </summary>
    internal class WSJ : PropertyMetadata
    {
        private WZJ updateType;
        /// <summary>
        /// Every constructor without an explicit update type defaults to WZJ.AJ.
        /// </summary>
        public WSJ() 
        {
            updateType = WZJ.AJ;
        }
        
        public WSJ(object defaultValue) 
            : base(defaultValue) 
        {
            this.updateType = WZJ.AJ;
        }
        
        public WSJ(PropertyChangedCallback propertyChangedCallback)
            : base(propertyChangedCallback) 
        {
            this.updateType = WZJ.AJ;
        }
        
        public WSJ(object defaultValue,  PropertyChangedCallback propertyChangedCallback)
            : base(defaultValue, propertyChangedCallback) 
        {
            this.updateType = WZJ.AJ;
        }
        
        public WSJ(object defaultValue, PropertyChangedCallback propertyChangedCallback, WZJ updateType)
            : base(defaultValue, propertyChangedCallback) 
        {
            this.updateType = updateType;
        }
        
        public WSJ(object defaultValue, PropertyChangedCallback propertyChangedCallback, CoerceValueCallback coerceValueCallback)
            : base(defaultValue, propertyChangedCallback, coerceValueCallback)
        {
            this.updateType = WZJ.AJ;
        }
        
        public WSJ(object defaultValue, PropertyChangedCallback propertyChangedCallback, CoerceValueCallback coerceValueCallback, WZJ updateType)
            : base(defaultValue, propertyChangedCallback, coerceValueCallback)
        {
            this.updateType = updateType;
        }
        public WZJ UpdateType
        {
            get
            {
                return this.updateType;
            }
            set
            {
                this.updateType = value;
            }
        }
    }
}

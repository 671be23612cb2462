using System.Collections.Generic;
using System.Xml.Serialization;

namespace Drarotro.Look.Infrastructure
{
    /// <summary>
    /// An observable object held by a parent object: each change it raises, or that a child of it
    /// forwards, is forwarded to the parent. It keeps the properties whose validation failed.
    /// </summary>
    public class ChildAwareObservableObject : ObservableObject, IErrorProvider
    {
        private readonly HashSet<string> _failedProperties = new HashSet<string>();

        [XmlIgnore]
        public ChildAwareObservableObject Parent { get; set; }

        public override void RaisePropertyChanged(string propertyName)
        {
            base.RaisePropertyChanged(propertyName);
            if (Parent != null)
            {
                Parent.NotifyChildChanged(this);
            }
        }

        protected virtual void NotifyChildChanged(ObservableObject aChild)
        {
            if (Parent != null)
            {
                Parent.NotifyChildChanged(this);
            }
        }

        [XmlIgnore]
        public virtual bool HasError
        {
            get { return _failedProperties.Count > 0; }
        }

        public void SetValidationPass(string propertyName)
        {
            _failedProperties.Remove(propertyName);
        }

        public void SetValidationFail(string propertyName)
        {
            _failedProperties.Add(propertyName);
        }
    }
}

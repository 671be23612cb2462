namespace ValmeZo.Model
{
    /// <summary>
    /// The view model of a model object.
    /// </summary>
    public abstract class ViewModelBase<T> : NotifyPropertyChanged
    {
        public T Model { get; }

        protected ViewModelBase(T model) => Model = model;
    }
}

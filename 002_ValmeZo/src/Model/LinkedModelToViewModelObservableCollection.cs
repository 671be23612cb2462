using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace ValmeZo.Model
{
    /// <summary>
    /// The view models of a collection of models, one each, in the same order: adding, removing
    /// or moving view models does the same to the models, and changes of the models are followed.
    /// </summary>
    public class LinkedModelToViewModelObservableCollection<TModel, TViewModel> : ObservableCollection<TViewModel> where TViewModel : ViewModelBase<TModel>
    {
        readonly ObservableCollection<TModel> Models;
        readonly Func<TModel, TViewModel> Create;
        bool Syncing;

        public LinkedModelToViewModelObservableCollection(ObservableCollection<TModel> models, Func<TModel, TViewModel> create)
            : base(models.Select(create))
        {
            Models = models;
            Create = create;
            models.CollectionChanged += OnModelsChanged;
        }

        public TViewModel GetViewModel(TModel model) => this.FirstOrDefault(vm => Equals(vm.Model, model));

        void OnModelsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Syncing) return;
            Syncing = true;
            ClearItems();
            foreach (var m in Models) Add(Create(m));
            Syncing = false;
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            if (Syncing || Models == null) return;
            Syncing = true;
            if (e.Action == NotifyCollectionChangedAction.Move) Models.Move(e.OldStartingIndex, e.NewStartingIndex);
            else
            {
                Models.Clear();
                foreach (var vm in this) Models.Add(vm.Model);
            }
            Syncing = false;
        }
    }
}

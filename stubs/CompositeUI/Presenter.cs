// Stand-in for the host's infrastructure presenter base (not available here): a view and the work item it runs in.
using Microsoft.Practices.CompositeUI;

namespace LANNOLOR.Amelia.Infrastructure.Interface
{
    public abstract class Presenter<TView>
    {
        private TView _view;

        [ServiceDependency]
        public WorkItem WorkItem { get; set; }

        /// <summary>Stores the view, then calls OnViewSet.</summary>
        public TView View
        {
            get { return _view; }
            set
            {
                _view = value;
                OnViewSet();
            }
        }

        protected virtual void OnViewSet()
        {
        }
    }
}

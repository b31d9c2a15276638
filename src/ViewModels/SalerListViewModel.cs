/*
 * Lists all salespeople and handles editing and lay-off toggling from the grid. The list loads in
 * the constructor and reloads whenever SalerAddedEventArgs arrives; SalerFormViewModel publishes
 * that message after it saves. A double-click publishes the selected salesperson in Edit mode and
 * shows SalerFormViewModel as a modal dialog. A lay-off button in a row toggles and saves that
 * salesperson's state.
 */
using Caliburn.Micro;
using System.Collections.ObjectModel;
using SimpleCRM.ViewDAO;
using Telerik.Windows.Controls;
using System.Windows.Input;
using SimpleCRM.Service;
using System;
using System.Windows;
using Telerik.Windows.Controls.GridView;
using System.Windows.Controls;
using SimpleCRM.Units;

namespace SimpleCRM.ViewModels
{
    public class SalerListViewModel : PropertyChangedBase, IHandle<SalerAddedEventArgs>
    {
        private readonly IWindowManager windowManager;
        private readonly IEventAggregator eventAggregator;
        private readonly SalerService salerService;

        public SalerListViewModel(IWindowManager _windowManager, IEventAggregator _eventAggregator, SalerService _SalerService)
        {
            windowManager = _windowManager;

            eventAggregator = _eventAggregator;
            eventAggregator.Subscribe(this);
            
            salerService = _SalerService;

            BindListDatas();
        }

        private ObservableCollection<Saler> items = new ObservableCollection<Saler>();

        public ObservableCollection<Saler> Items
        {
            get { return items; }
            set
            {
                items = value;
                NotifyOfPropertyChange(() => Items);
            }
        }

        private void BindListDatas()
        {
            // Passes an empty condition, so the service is given no filter.
            Items = salerService.GetSalers(string.Empty);
        }

        public void Handle(SalerAddedEventArgs message)
        {
            BindListDatas();
        }

        public void GridView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Saler selectedSaler = ((RadGridView)sender).SelectedItem as Saler;
            // With no row selected there is nothing to edit.
            if (selectedSaler == null)
            {
                return;
            }
            // Resolving the form before publishing matters: if IoC builds a new instance, its
            // constructor subscribes it, so it is listening when the salesperson is published
            // below.
            object myViewModel = IoC.Get<SalerFormViewModel>();
            eventAggregator.PublishOnUIThread(new SalerEventArgs() { Saler = selectedSaler, FormViewModel = FormViewModel.Edit });

            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            settings.AllowsTransparency = true;
            settings.WindowStyle = WindowStyle.None;


            // ShowDialog returns only when the dialog closes; after a save the form publishes
            // SalerAddedEventArgs, which reloads this list.
            windowManager.ShowDialog(myViewModel, null, settings);
        }
             
        public void Layoff_Click(object sender)
        {
            RadButton button = (RadButton)sender;
            GridViewCell cell = (GridViewCell)button.Parent;
            // The button sits directly in a grid cell whose DataContext is that row's salesperson.
            Saler model = cell.DataContext as Saler;
            
            // IsLayoff flips between 0 and 1: 0 becomes 1, and 1 or any other value becomes 0.
            model.IsLayoff = model.IsLayoff == 0 ? 1 : 0;

            salerService.UpdateSalerLayoffState(model);

            // After saving, the list is reloaded from the service and the cached salesperson data
            // is dropped, so later lookups under that key see the new lay-off state.
            BindListDatas();
                        
            CacheHelper.RemoveCacheItem(DictionarysService.SALER_CACHE_KEY);//有更新,清除缓存
        }
    }
}

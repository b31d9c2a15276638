/*
 * Backs a data form that adds or edits one salesperson. The first SalerEventArgs message sets the
 * form mode and puts the salesperson into Items, and then the instance unsubscribes. Once the view
 * loads, the form's EditEnded event saves that item through SalerService according to the mode. It
 * then clears the cached salesperson data, publishes SalerAddedEventArgs so the list reloads, and
 * closes the screen.
 */
using Caliburn.Micro;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Data.DataForm;
using SimpleCRM.ViewDAO;
using SimpleCRM.Service;
using SimpleCRM.Units;

namespace SimpleCRM.ViewModels
{
    public class SalerFormViewModel : Screen, IHandle<SalerEventArgs>
    {
        private readonly IEventAggregator eventAggregator;
        private readonly SalerService salerService;

        /// <summary>
        /// 集合，方便自定义 CommandProvider
        /// </summary>
        private ObservableCollection<Saler> items = new ObservableCollection<Saler>();

        public ObservableCollection<Saler> Items
        {
            get { return items; }
            set
            {
                // No change notification is raised, so the form sees new contents only through
                // changes to this collection, which is how Handle updates it with Clear and Add.
                items = value;
            }
        }        

        /// <summary>
        /// 打印用
        /// </summary>
        public RadDataForm MyRadDataForm { get; set; } 
        /// <summary>
        /// RadDataForm 的模式
        /// </summary>
        public FormViewModel FormViewModel { get; set; }
                
        public SalerFormViewModel(IEventAggregator _eventAggregator, SalerService _SalerService)
        {
            eventAggregator = _eventAggregator;
            eventAggregator.Subscribe(this);

            salerService = _SalerService;
        }

        protected override void OnViewLoaded(object view)
        {
            // The view must be a ContentControl whose content is the RadDataForm; any other layout
            // makes this cast throw.
            MyRadDataForm = (RadDataForm)((ContentControl)view).Content;

            MyRadDataForm.EditEnded += this.MyRadDataForm_EditEnded;
            MyRadDataForm.CommandProvider = new CustomCommandProvider(MyRadDataForm, this);
        }

        private void MyRadDataForm_EditEnded(object sender, EditEndedEventArgs e)
        {
            // A cancelled edit saves nothing.
            if (e.EditAction == EditAction.Cancel)
            {
                return;
            }
            // Only Insert and Edit save anything; in any other mode the list is still told to
            // reload and the screen still closes.
            if (FormViewModel == FormViewModel.Insert) AddItem();
            if (FormViewModel == FormViewModel.Edit) UpdateItem();

            eventAggregator.PublishOnUIThread(new SalerAddedEventArgs());
            this.TryClose();
        }

        private void AddItem()
        {
            salerService.AddSaler(GetCurrentItem());
            // Removing the cache entry means a later lookup under SALER_CACHE_KEY cannot return
            // the data that was cached before this insert.
            CacheHelper.RemoveCacheItem(DictionarysService.SALER_CACHE_KEY);//有添加,清除缓存
        }

        private void UpdateItem()
        {
            salerService.UpdateSaler(GetCurrentItem());
            CacheHelper.RemoveCacheItem(DictionarysService.SALER_CACHE_KEY);//有更新,清除缓存
        }

        private Saler GetCurrentItem()
        {
            // The form holds one item, so the first item is the one being edited; an empty
            // collection yields null.
            return Items.FirstOrDefault();
        }

        public void Handle(SalerEventArgs message)
        {
            eventAggregator.Unsubscribe(this);

            this.FormViewModel = message.FormViewModel;
            Saler item = message.Saler;

            // A new salesperson is created now; an edit keeps the stored creation time.
            if (message.FormViewModel == FormViewModel.Insert)
            {
                item.CreateTime = DateTime.Now;
            }

            // Clearing before adding leaves exactly one item, the one GetCurrentItem returns.
            Items.Clear();
            Items.Add(item);
        }
    }
}

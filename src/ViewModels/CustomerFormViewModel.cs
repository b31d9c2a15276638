/*
 * Edits one customer in a dialog. Handle receives the customer and Insert or Edit mode from a
 * CustomerEventArgs, and OnViewLoaded wires the view's RadDataForm. When the form commits an edit,
 * the customer is inserted or updated through CustomerService. The cached customer entry is then
 * dropped, CustomerAddedEventArgs is published so listeners can reload, and the dialog closes.
 * Handle must have run before the commit, since the saved record is read from Items.
 */
using Caliburn.Micro;
using SimpleCRM.Service;
using SimpleCRM.Units;
using SimpleCRM.ViewDAO;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Telerik.Windows.Controls;

namespace SimpleCRM.ViewModels
{
    public class CustomerFormViewModel:Screen,IHandle<CustomerEventArgs> 
    {
        #region Constructors

        private readonly IEventAggregator eventAggregator;
        private readonly CustomerService customerService;
        public CustomerFormViewModel(IEventAggregator _eventAggregator, CustomerService _CustomerService)
        {
            eventAggregator = _eventAggregator;
            // Subscribing in the constructor lets the instance receive the CustomerEventArgs
            // published right after it is resolved; Handle unsubscribes after the first one.
            eventAggregator.Subscribe(this);
            customerService = _CustomerService;
        }

        #endregion

        #region Properties
        /// <summary>
        /// Holds the single customer being edited. Handle refills this collection rather than
        /// replacing it, so the setter raises no change notification.
        /// </summary>
        private ObservableCollection<Customer> items = new ObservableCollection<Customer>();

        public ObservableCollection<Customer> Items
        {
            get { return items; }
            set { items = value; }
        }

        public RadDataForm MyRadDataForm { get; set; }
        public FormViewModel FormViewModel { get; set; }
        #endregion

        #region Methods

             #region event
                protected override void OnViewLoaded(object view)
                {
                    // The view must be a ContentControl whose Content is the RadDataForm;
                    // otherwise the casts throw.
                    MyRadDataForm = (RadDataForm)((System.Windows.Controls.ContentControl)view).Content;
                    MyRadDataForm.EditEnded += MyRadDataForm_EditEnded;
                    MyRadDataForm.CommandProvider = new CustomCommandProvider(MyRadDataForm, this);
                }

                private void MyRadDataForm_EditEnded(object sender, Telerik.Windows.Controls.Data.DataForm.EditEndedEventArgs e)
                {
                    // A cancelled edit saves nothing.
                    if (e.EditAction == Telerik.Windows.Controls.Data.DataForm.EditAction.Cancel)
                    {
                        return;
                    }
                    // The save runs when the data form commits the edit; the list is told to reload
                    // and the dialog closes even when FormViewModel is neither Insert nor Edit.
                    if (FormViewModel == FormViewModel.Insert)
                    { 
                         AddItem();
                    }
                    if (FormViewModel == FormViewModel.Edit)
                    {
                        UpdateItem();
                    }
                    eventAggregator.PublishOnUIThread(new CustomerAddedEventArgs() { });
                    this.TryClose();
                }
            #endregion

            private void AddItem()
            {
                customerService.AddCustomer(GetCurrentItem());
                // Dropping the cached customer entry after the write keeps later reads under that
                // key from serving the set as it was before this save.
                CacheHelper.RemoveCacheItem(DictionarysService.CUSTOMER_CACHE_KEY);
            }
            private void UpdateItem()
            {
                customerService.UpdateCustomer(GetCurrentItem());
                CacheHelper.RemoveCacheItem(DictionarysService.CUSTOMER_CACHE_KEY);
            }

             private Customer GetCurrentItem()
             {
                 // Returns null if Handle has not yet filled Items.
                 return Items.FirstOrDefault();
             }

            public void Handle(CustomerEventArgs message)
            {
                // Unsubscribing here means only the first CustomerEventArgs configures this
                // dialog; later ones are ignored.
                eventAggregator.Unsubscribe(this);
                FormViewModel = message.FormViewModel;
                var item = message.Customer;
                // A new customer is created now; an edit keeps the stored creation time.
                if (message.FormViewModel == FormViewModel.Insert)
                {
                    item.CreateTime = DateTime.Now;
                }
                Items.Clear();
                Items.Add(item);
            }
         #endregion
    }
   
}

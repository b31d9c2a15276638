/*
 * Shows the customer list and opens the edit dialog. The constructor loads the customers. A
 * double-click on a grid row hands the selected customer to a new CustomerFormViewModel through
 * the event aggregator and shows that form modally. A CustomerAddedEventArgs from the dialog then
 * triggers a reload.
 */
using Caliburn.Micro;
using SimpleCRM.Service;
using SimpleCRM.ViewDAO;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Telerik.Windows.Controls;

namespace SimpleCRM.ViewModels
{
    public class CustomerListViewModel : PropertyChangedBase,
        IHandle<CustomerAddedEventArgs>
    {
        #region Constructors

        private readonly IWindowManager windowManager;
        private readonly IEventAggregator eventAggregator;
        private readonly CustomerService customerService;
        public CustomerListViewModel(IWindowManager _windowManager,
            IEventAggregator _eventAggregator, CustomerService _CustomerService)
        {
            windowManager = _windowManager;
            eventAggregator = _eventAggregator;
            eventAggregator.Subscribe(this);
            customerService = _CustomerService;
            BindListDatas();
        }

        #endregion

        #region Properties
        private ObservableCollection<Customer> items = new ObservableCollection<Customer>();

        public ObservableCollection<Customer> Items
        {
            get { return items; }
            set
            {
                items = value;
                // The notification matters because each reload assigns a new collection from the
                // service rather than refilling this one.
                NotifyOfPropertyChange(() => Items);
            }
        }
       

        #endregion

        #region Methods

                private void BindListDatas()
                {
                    // Passes an empty filter string to the service and replaces Items with the
                    // collection it returns.
                    Items = customerService.GetCustomers(string.Empty);
                }

            #region event
                public void Handle(CustomerAddedEventArgs message)
                {
                    BindListDatas();
                }

            #endregion

            #region button event

                public void GridView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
                {
                    var user = ((DataControl)sender).SelectedItem as Customer;
                    // With no row selected there is nothing to edit.
                    if (user == null)
                    {
                        return;
                    }
                    // Resolving the form first matters: its constructor subscribes it to the
                    // aggregator, so it is already listening when the edit message is published on
                    // the next line.
                    var customerform = IoC.Get<CustomerFormViewModel>();
                    eventAggregator.PublishOnUIThread(new CustomerEventArgs() { Customer = user, FormViewModel = FormViewModel.Edit });
                    dynamic settings = new System.Dynamic.ExpandoObject();
                    // The dialog opens centered, borderless and with a transparent window
                    // background.
                    settings.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                    settings.AllowsTransparency = true;
                    settings.WindowStyle = System.Windows.WindowStyle.None;
                    // ShowDialog blocks until the form closes. By then a save has published
                    // CustomerAddedEventArgs, which Handle turns into a reload.
                    windowManager.ShowDialog(customerform, null, settings);
                }


            #endregion

        #endregion
    }
}

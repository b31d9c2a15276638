using System;
using System.Collections.Generic;
using System.Windows;

using Caliburn.Micro;
using Telerik.Windows.Controls;

using SimpleCRM.Service;
using SimpleCRM.ViewModels;

namespace SimpleCRM
{
    /// <summary>
    /// Starts the program: registers the services and view models, then shows the main window.
    /// </summary>
    public class AppBootstrapper : BootstrapperBase
    {
        private SimpleContainer container;

        public AppBootstrapper()
        {
            Initialize();
        }

        protected override void Configure()
        {
            container = new SimpleContainer();

            container.Singleton<IWindowManager, WindowManager>();
            container.Singleton<IEventAggregator, EventAggregator>();

            #region services
            container.Singleton<CustomerService>();
            container.Singleton<DictionarysService>();
            container.Singleton<GoodsService>();
            container.Singleton<OrderService>();
            container.Singleton<ReportService>();
            container.Singleton<SalerService>();
            #endregion

            #region view models
            // The shell and the lists subscribe once, in their constructors.
            container.Singleton<AppMainShellViewModel>();
            container.Singleton<OrderListViewModel>();
            container.Singleton<CustomerListViewModel>();
            container.Singleton<SalerListViewModel>();
            container.Singleton<ReportViewModel>();
            // Each dialog is a fresh instance that takes one message.
            container.PerRequest<CustomerFormViewModel>();
            container.PerRequest<SalerFormViewModel>();
            container.PerRequest<OrderFormViewModel>();
            container.PerRequest<OrderPrintViewModel>();
            #endregion

            // The date picker binds by its name, as the built-in controls do.
            ConventionManager.AddElementConvention<RadDateTimePicker>(RadDateTimePicker.SelectedValueProperty, "SelectedValue", "SelectionChanged");
        }

        protected override object GetInstance(Type service, string key)
        {
            return container.GetInstance(service, key);
        }

        protected override IEnumerable<object> GetAllInstances(Type service)
        {
            return container.GetAllInstances(service);
        }

        protected override void BuildUp(object instance)
        {
            container.BuildUp(instance);
        }

        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            DisplayRootViewFor<AppMainShellViewModel>();
        }
    }
}

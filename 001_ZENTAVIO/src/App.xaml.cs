/*
 * Starts the WPF application: it shows a splash screen, pins the process culture to en-US, applies
 * pending schema updates to the SQLite file, builds the dependency-injection container, seeds and
 * loads display settings, and then opens the main window. ConfigureServices must run before
 * InitializeSettingsParameter, because the latter resolves its unit of work through the static
 * ServiceProvider. Factory delegates registered in the container let view models be built with a
 * runtime argument (a model, an id or an invoice type) while still getting a fresh IUnitOfWork
 * from the container.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;

using ZENTAVIO.CommonViews;

using ZENTAVIO.Database;
using ZENTAVIO.Forms.ImportInvoiceFromOtherDatabase.ViewModel;

using ZENTAVIO.Forms.ImportMyCompanyFromotherDatabase.ViewModel;
using ZENTAVIO.Forms.ImportKalaKedmatFromOldDatabase;
using ZENTAVIO.Forms.ImportCustomersFromOldDatabase;

using System.Windows.Controls;
using System.Windows.Documents;

using System.Globalization;

using System.Threading;
using Microsoft.EntityFrameworkCore;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using ZENTAVIO.BaseModels;
using ZENTAVIO.CommonViewModels;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Forms;
using ZENTAVIO.Forms.ChoiceAllItemsInvoice;
using ZENTAVIO.Forms.ExportToExcell;
using ZENTAVIO.Forms.FillInvoice.ChoiceAllItemsInvoice.CommonView;
using ZENTAVIO.Forms.InvoiceFromExcel;
using ZENTAVIO.Forms.InvoiceFromExcel.View;
using ZENTAVIO.Forms.Invoices.View;
using ZENTAVIO.Forms.Invoices.ViewModel;
using ZENTAVIO.Forms.KalaKedmat.View;
using ZENTAVIO.Forms.KalaKedmat.ViewModel;
using ZENTAVIO.Forms.MyCompany;
using ZENTAVIO.Forms.Invoices;
using ZENTAVIO.Forms.Customers;
using ZENTAVIO.Forms.Customers.ViewModel;
using ZENTAVIO.Forms.MyCompany.ViewModel;
using ZENTAVIO.Forms.MyCompany.View;
using ZENTAVIO.Forms.Customers.View;
using ZENTAVIO.Utility;
namespace ZENTAVIO
{
    public partial class App : Application
    {
        /// <summary>
        /// Native call that marks the process as DPI-aware so Windows does not bitmap-scale the
        /// windows.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern bool SetProcessDPIAware();
        /// <summary>
        /// Set once in OnStartup and read elsewhere through the static property; it is null until
        /// ConfigureServices has run and the provider is built.
        /// </summary>
        public static IServiceProvider ServiceProvider { get; private set; }
        protected override void OnStartup(StartupEventArgs e)
        {


            

            SplashScreenWindow splashScreen = new SplashScreenWindow();
            splashScreen.Show();
            // Forces TLS 1.2 for outgoing connections made through ServicePointManager-based
            // networking in this process.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            // en-US is applied both as the default for new threads and to the current UI thread,
            // so number and date formatting stay the same whatever the machine's regional settings
            // are.
            var culture = new CultureInfo("en-US");
            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            
            base.OnStartup(e);

            // The DPI call is only made when the OS major version is 6 or higher.
            if (Environment.OSVersion.Version.Major >= 6)
            {
                SetProcessDPIAware();
            }

            // Schema updates run on the database file before any DbContext is created from the
            // container.
            DatabaseSchemaUpdater.ApplyPendingUpdates("ResanDataBase.db");


            ServiceCollection services = new ServiceCollection();
            ConfigureServices(services);
            ServiceProvider = services.BuildServiceProvider();


            InitializeSettingsParameter();

            // MainWindow is registered as a singleton, so this is the same instance any later
            // resolution returns; the splash screen is closed only after it is shown.
            var mainWindow = ServiceProvider.GetRequiredService<MainWindow>();
            mainWindow.Show();
            splashScreen.Close();

        }

        private void ConfigureServices(IServiceCollection services)
        {
            // The context itself is transient, so each IUnitOfWork resolution gets its own
            // context, while its options object is scoped.
            services.AddDbContext<AppDbContext>(options =>
                options.UseSqlite("Data Source=ResanDataBase.db"),
                ServiceLifetime.Transient,
                ServiceLifetime.Scoped);
            services.AddTransient<IUnitOfWork, UnitOfWork>();


            services.AddTransient<MainWindowViewModel>();

            services.AddTransient<ChoiceAllItemsInvoiceViewModel>();
            services.AddTransient<InvoicesViewModel>();
            services.AddTransient<MyCompanyViwModel>();
            services.AddTransient<KalaKedmatViewModel>();
            services.AddTransient<CustomerViewModel>();
            services.AddTransient<ChoiceDefaultCompanyWindow>();
            services.AddTransient<ShowReadInvoicesView>();
            services.AddTransient<ColumnSettingsWindow>();
            services.AddTransient<ImportInvoiceFromOtherDatabaseViewModel>();

            services.AddTransient<Main_ImportMyCompanyFromotherDatabaseViewModel>();
            services.AddTransient<Main_ImportKalaKedmatFromOldDatabaseViewModel>();
            services.AddTransient<Main_ImportCustomerFromOldDatabaseViewModel>();

            services.AddTransient<AddEditMyCompanyViewModel>();
            services.AddTransient<AddEditKalaKedmatViewModel>();
            services.AddTransient<AddEditMyCustomeViewModel>();

            services.AddTransient<CustomeChoiceViewModel>();
            services.AddTransient<KalaKedmatChoiceViewMode>();
            services.AddTransient<InvoiceFromExcelViewModel>();
            services.AddTransient<ExportToExcellViewModel>();


            // Each factory closes over the provider that resolved it and asks it for a new
            // IUnitOfWork on every call, pairing it with the argument passed by the caller.
            services.AddTransient<Func<CompanyModel, AddEditMyCompanyViewModel>>(serviceProvider => (CompanyModel companyModel) =>
            {
                var _unitOfWork = serviceProvider.GetRequiredService<IUnitOfWork>();
                return new AddEditMyCompanyViewModel(_unitOfWork, companyModel);
            });
            services.AddTransient<Func<KalaKedmatModel, AddEditKalaKedmatViewModel>>(serviceProvider => (KalaKedmatModel kalaModel) =>
            {
                var _unitOfWork = serviceProvider.GetRequiredService<IUnitOfWork>();
                return new AddEditKalaKedmatViewModel(_unitOfWork, kalaModel);
            });
            services.AddTransient<Func<CustomerModel, AddEditMyCustomeViewModel>>(serviceProvider => (CustomerModel customerModel) =>
            {
                var _unitOfWork = serviceProvider.GetRequiredService<IUnitOfWork>();
                return new AddEditMyCustomeViewModel(_unitOfWork, customerModel);
            });
            // Two factories for ChoiceAllItemsInvoiceViewModel exist: one takes an invoice id and
            // one takes an InvoiceModel; consumers pick one by the Func type they request.
            services.AddTransient<Func<int, ChoiceAllItemsInvoiceViewModel>>(serviceProvider => (invoiceId) =>
            {
                var _unitOfWork = serviceProvider.GetRequiredService<IUnitOfWork>();
                return new ChoiceAllItemsInvoiceViewModel(_unitOfWork, invoiceId);
            });


            services.AddTransient<Func<InvoiceModel, ChoiceAllItemsInvoiceViewModel>>(serviceProvider => (InvoiceModel invoice) =>
            {
                var _unitOfWork = serviceProvider.GetRequiredService<IUnitOfWork>();
                return new ChoiceAllItemsInvoiceViewModel(_unitOfWork, invoice);
            });
            services.AddTransient<Func<string, ColumnSettingsOfInvoiceItemWindow>>(serviceProvider => (invoiceType) =>
            {
                var _unitOfWork = serviceProvider.GetRequiredService<IUnitOfWork>();
                return new ColumnSettingsOfInvoiceItemWindow(_unitOfWork, invoiceType);
            });

            services.AddSingleton<MainWindow>();
        }

        /// <summary>
        /// Makes sure the database exists, seeds the invoice column-visibility table on first run,
        /// and loads shared settings into UtilityConstant and related helpers. Any exception in
        /// these steps is caught and shown in a dialog, and startup then carries on to the main
        /// window.
        /// </summary>
        private void InitializeSettingsParameter()
        {
            try
            {
                using (var unitOfWork = ServiceProvider.GetRequiredService<IUnitOfWork>())
                {
                    // EnsureCreated is only attempted when a connection cannot be opened.
                    if (!unitOfWork.Context.Database.CanConnect())
                    {
                        unitOfWork.Context.Database.EnsureCreated();
                    }

                    //برای تنظیمات نمایش در سیستم 

                    if (!unitOfWork.Context.tblColumnVisibilities.Any())
                    {
                        // Navigation and key properties of InvoiceModel that must not become
                        // visible-column rows.
                        HashSet<string> ignoredColumns = new HashSet<string>
                        {
                            "IsSelected", "Company","InvoiceItems","InvoiceId","CompanyId"
                        };
                        var properties = typeof(InvoiceModel).GetProperties();
                        foreach (var property in properties)
                        {
                            // رد شدن از ستون‌های مشخص شده
                            if (ignoredColumns.Contains(property.Name))
                                continue;

                            // One row per remaining public property, all visible except
                            // CreateForm; for example a property named CreateForm is stored with
                            // IsVisible false, while CompanyId is skipped entirely.
                            unitOfWork.Context.tblColumnVisibilities.Add(new ColumnVisibilityModel()
                            {
                                ColumnName = property.Name,
                                IsVisible = property.Name != "CreateForm" ? true : false
                            });
                        }
                        // Saved before the dictionary below is read, so a first run sees the
                        // seeded rows.
                        unitOfWork.SaveChanges();
                    }


                    // ToDictionary throws if two rows share a ColumnName; that exception is
                    // handled by the catch below like any other startup failure.
                    UtilityConstant.InvoiceColumnVisibility = unitOfWork.Context.tblColumnVisibilities.AsNoTracking().ToDictionary(s => s.ColumnName, s => s.IsVisible);

                    tableOfVisibility.InitializeColumnSettings();

                    // The first company returned becomes the default company, or null when the
                    // table is empty.
                    UtilityConstant.DefultCompany = unitOfWork.Companies.GetAll().FirstOrDefault();

                    SodOjratDefaultDarsad.LoadFromJson();


                }
            }
            catch(Exception e1)
            {
                // Builds a startup error text with user guidance and appends the exception message
                // at the end.
                string eejad = "خطا در راه‌اندازی اولیه" + Environment.NewLine;
                eejad += "لطفا نرم افزار را ببندید و روی Icon نرم افزار داخل Desktop راست کلیک کنید سپس Properties را بزنید و در تب Compatibility روی " + Environment.NewLine
                    + "Run This Program as an andminstrator" + Environment.NewLine + "کلیک کنید تا تیک آن فعال شود (دقت بفرمایید فقط تیک این گزینه فعال باشد) و سپس apply و ok را بزنید" + Environment.NewLine
                    + "سپس دوباره نرم افزار را اجرا کنید" + Environment.NewLine + Environment.NewLine+e1.Message;
                CustomMessageBox.ShowDialog(eejad, "خطا", "E", UtilityConstant.ParentWindow);

            }
        }

    }

}

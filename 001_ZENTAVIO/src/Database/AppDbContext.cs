using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ZENTAVIO.BaseModels;

namespace ZENTAVIO.Database
{
    /// <summary>
    /// EF Core context for the local SQLite store; the DbSet names determine table names used by
    /// the schema updater.
    /// </summary>
    public class AppDbContext : DbContext
    {
        // DbSet برای مدل InvoiceModel
        public DbSet<InvoiceModel> Invoices { get; set; }

        public DbSet<InvoiceItemModel> InvoiceItems { get; set; }

        // DbSet برای مدل CompanyModel
        public DbSet<CompanyModel> tblCompanies { get; set; }
        public DbSet<KalaKedmatModel> tblKalaKedmat { get; set; }


        public DbSet<CustomerModel> tblCustomer { get; set; }

        public DbSet<ColumnVisibilityModel> tblColumnVisibilities { get; set; }

        // سازنده بدون پارامتر
        public AppDbContext()
        {
        }

        // سازنده با پارامتر برای اضافه کردن تنظیمات دیتابیس
        public AppDbContext(DbContextOptions<AppDbContext> options)
            : base(options)
        {
        }

        // تنظیمات اتصال به دیتابیس
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // استفاده از SQLite به عنوان دیتابیس (فایل دیتابیس محلی)
            if (!optionsBuilder.IsConfigured)
            {
                // Relative path, so the database file resolves against the process working
                // directory; only used when no options were passed in.
                optionsBuilder.UseSqlite("Data Source=MelrefenDataBase.db");
            }
        }

        // پیکربندی مدل‌ها
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // Called first so model settings below override any defaults.
            base.OnModelCreating(modelBuilder);

            // تنظیمات مربوط به InvoiceModel
            modelBuilder.Entity<InvoiceModel>()
                .HasKey(i => i.InvoiceId); // تعریف کلید اصلی InvoiceId

            // An invoice is unique per InnoDecimal, CLIENT_ID and Tins together; inserting a
            // duplicate of this triple fails at SaveChanges.
            modelBuilder.Entity<InvoiceModel>()
                .HasIndex(i => new { i.InnoDecimal, i.CLIENT_ID, i.Tins })
                .IsUnique(true);

            // تنظیمات مربوط به InvoiceItemModel
            modelBuilder.Entity<InvoiceItemModel>()
                .HasKey(d => d.InvoiceItemId); // تعریف کلید اصلی InvoiceItemId

            // ایجاد رابطه بین InvoiceModel و InvoiceItemModel
            modelBuilder.Entity<InvoiceModel>()
                .HasMany(i => i.InvoiceItems)
                .WithOne(d => d.Invoice)
                .HasForeignKey(d => d.InvoiceId); // تعریف کلید خارجی InvoiceId در InvoiceItemModel

            // تنظیمات مربوط به CompanyModel
            modelBuilder.Entity<CompanyModel>()
                .HasKey(c => c.CompanyId); // تعریف کلید اصلی CompanyId
            // Company uniqueness covers all four fields; the repository's duplicate check uses the
            // same four so the user gets a message before the index rejects it.
            modelBuilder.Entity<CompanyModel>()
                .HasIndex(i => new { i.Tins, i.CLIENT_ID, i.BaseUlr, i.PrivatFilePath })
                .IsUnique(true);
            // ایجاد رابطه بین InvoiceModel و CompanyModel
            modelBuilder.Entity<InvoiceModel>()
                .HasOne(i => i.Company) // رابطه بین فاکتور و شرکت
                .WithMany() // ایجاد رابطه یک به چند
                .HasForeignKey(i => i.CompanyId); // تعریف کلید خارجی CompanyId در InvoiceModel



            // تنظیمات مربوط به KalaKedmatmodel
            modelBuilder.Entity<KalaKedmatModel>()
                .HasKey(c => c.KalaKedmatId); // تعریف کلید اصلی KalaKedmatId

            // Goods/services are unique by the pair Sstid and Vra, not by Sstid alone.
            modelBuilder.Entity<KalaKedmatModel>()
               .HasIndex(i => new { i.Sstid, i.Vra })
               .IsUnique(true);



            // تنظیمات مربوط به CustomerModel
            modelBuilder.Entity<CustomerModel>()
                .HasKey(c => c.CustomerId); // تعریف کلید اصلی CustomerId




            // پیکربندی ShippingGood به عنوان یک مجموعه (Owned Collection)
            modelBuilder.Entity<InvoiceModel>()
                .OwnsMany(i => i.Sg, sg =>
                {
                    // Sg entries are owned by the invoice: they are stored and deleted with it and
                    // have no DbSet of their own.
                    // A key of its own lets SQLite generate it; as part of the composite key
                    // with the owner it would be inserted as NULL.
                    sg.HasKey("Id");
                    sg.Property<string>("Sgid");
                    sg.Property<string>("Sgt");
                });
        }
    }

}

namespace ZENTAVIO.BuyerInfo
{
    // تعریف ساختار مدل داده‌های خروجی JSON
    public class BuyerInfoModel
    {
        // شماره اقتصادی
        public string AghtesadiNum { get; set; }

        // نام فروشگاه یا شرکت
        public string CoName { get; set; }

        // نام خریدار
        public string BuName { get; set; }

        // شماره موبایل
        public string Mobile { get; set; }

        // تاریخ خرید
        public string BuyDate { get; set; }

        // تاریخ پایان خدمات پشتیبانی
        public string ServiceDeadTime { get; set; }

        // وضعیت خدمات پشتیبانی 
        public string Service { get; set; }

        // تاریخ آخرین سرویس
        public string ServiceDate { get; set; }

        // تاریخ آخرین تغییرات
        public string ChangeDate { get; set; }

        // توضیحات
        public string Describe { get; set; }
    }
}

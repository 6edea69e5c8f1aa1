using System.Collections.Generic;

namespace ZENTAVIO.BuyerInfo
{
    public static partial class BuyersInfo
    {
        // The purchase list: nobody has bought, and nothing loads or adds buyers here.
        static BuyersInfo()
        {
            buyers = new List<BuyerInfoModel>();
        }
    }
}

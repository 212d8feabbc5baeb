/*
 * Extension methods that read a shop product's state packet to decide whether it can be bought or
 * shown, and to build its timer text. A temporarily open product takes priority, so its
 * open-remaining value is used even when a purchase wait also applies.
 */
using Assets.Script.Engine;
using UnityEngine;
using ServerLibrary;
using ServerLibrary.Packets;

namespace ServerLibrary.Packets
{
    // 상품의 상태 정보
    public static class ShopProductStateInfoExtension
    {
        public static bool CanBuyProduct(this ShopProductStateInfo info)
        {
            // Only the AVAILABLE state allows a purchase; every other purchase state returns
            // false.
            return info.PurchaseState == ShopProductPurchaseState.SHOP_PRODUCT_STATE_AVAILABLE;
        }

        public static bool CanDisplayProduct(this ShopProductStateInfo info)
        {
            return info.OpenState == ShopProductOpenState.SHOP_PRODUCT_OPEN_STATE_OPEN ||
                   info.OpenState == ShopProductOpenState.SHOP_PRODUCT_OPEN_STATE_OPEN_TEMPORARILY;
        }

        // 목표 시간을 구하는 함수
        public static int GetTargetTime(this ShopProductStateInfo info)
        {
            // Checked first, so a temporarily open product reports OpenRemainSec whatever its
            // purchase state.
            if (info.OpenState == ShopProductOpenState.SHOP_PRODUCT_OPEN_STATE_OPEN_TEMPORARILY)
            {
                return info.OpenRemainSec;
            }

            // 대기시간이 표시되는 두가지 중 아이템 구매 제한 대기에 대한 표시
            if (info.PurchaseState == ShopProductPurchaseState.SHOP_PRODUCT_STATE_WAITING_PURCHASE_COUNT_RESET ||
                info.PurchaseState == ShopProductPurchaseState.SHOP_PRODUCT_STATE_WAITING_COOL_TIME)
            {
                return info.NextAvailableRemainSec;
            }

            // 0 means no timer applies, as for an open, purchasable product.
            return 0;
        }

        public static string GetTargetTimeTxt(this ShopProductStateInfo productStateInfo, PurchaseType purchaseType)
        {
            if (productStateInfo.OpenState == ShopProductOpenState.SHOP_PRODUCT_OPEN_STATE_OPEN_TEMPORARILY)
            {
                // The value from GetTargetTime goes through Util.ConvertUnix2DateTime, so it is
                // treated as a Unix time, not a duration.
                System.DateTime targetTime = Util.ConvertUnix2DateTime(productStateInfo.GetTargetTime());
                return UIStringDatas.GetStringData(UIStringDatas.StringData.ShopProductAvailableForSaleUntilFormat, Util.GetString(targetTime, DateTimeFormatType.MonthDayHourMinute));
            }

            if (productStateInfo.PurchaseState == ShopProductPurchaseState.SHOP_PRODUCT_STATE_WAITING_PURCHASE_COUNT_RESET ||
                productStateInfo.PurchaseState == ShopProductPurchaseState.SHOP_PRODUCT_STATE_WAITING_COOL_TIME)
            {
                System.DateTime targetTime = Util.ConvertUnix2DateTime(productStateInfo.GetTargetTime());

                // The wait is shown as the gap between the target time and DateTime.Now. Free
                // products use their own format string.
                if (purchaseType == PurchaseType.Free)
                    return UIStringDatas.GetStringData(UIStringDatas.StringData.ShopProductAvailableForFreeAfterFormat, Util.MakeReadableDateTime(targetTime - System.DateTime.Now));
                else
                    return UIStringDatas.GetStringData(UIStringDatas.StringData.ShopProductAvailableForSaleAfterFormat, Util.MakeReadableDateTime(targetTime - System.DateTime.Now));
            }

            // Empty when no timer applies, matching the case where GetTargetTime returns 0.
            return string.Empty;
        }
    }
}

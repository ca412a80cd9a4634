/*
 * Parses the payment page reply into a tree of DTOs. The response holds page-level fields,
 * PaymentPageDto holds the page and its list of CostItem options, and LocalizedImagesUrlsDto holds
 * the image links. Each level is built through BaseJsonDto.ExtractInstance from MiniJSON
 * dictionaries. Optional fields fall back to defaults when their key is absent: strings become
 * empty, numbers -1 and objects null, while options must be present.
 */
using System.Collections;
using com.telrania.dice.legends.util;
using System.Collections.Generic;
using Facebook.MiniJSON;

namespace com.telrania.dice.legends.service.payments.dto
{
    /// <summary>
    /// Built by BaseJsonDto.ExtractResult, which sets ResultCode and passes the reply's result
    /// object to Extract.
    /// </summary>
    public class GetPaymentPageResponse : BaseJsonDto
    {
        public string PaymentPageHash { get; private set; }

        public PaymentPageDto PaymentPage { get; private set; }

        public long UserTier { get; private set; }

        public long PaymentPageType { get; private set; }

        public object AdditionalInfo { get; private set; }

        public override void Extract(object jsonData)
        {
            var document = jsonData as IDictionary<string, object>;

            object hashObj;
            // A key that is present with a null value still passes TryGetValue, and the string
            // cast then yields null rather than empty.
            PaymentPageHash = document.TryGetValue("paymentPageHash", out hashObj) ? (string) hashObj : string.Empty;

            object paymentPageObj;
            // A missing paymentPage leaves PaymentPage null.
            document.TryGetValue("paymentPage", out paymentPageObj);
            PaymentPage = paymentPageObj != null ? BaseJsonDto.ExtractInstance<PaymentPageDto>(paymentPageObj) : null;

            object userTierObj;
            UserTier = document.TryGetValue("userTier", out userTierObj) ? (long)userTierObj : -1;

            object paymentPageType;
            PaymentPageType = document.TryGetValue("paymentPageType", out paymentPageType)
                                       ? (long) paymentPageType
                                       : -1;

            object additionalInfo;
            // AdditionalInfo keeps the raw parsed value, whatever shape it has.
            AdditionalInfo = document.TryGetValue("additionalInfo", out additionalInfo) ? additionalInfo : null;
        }

        /// <summary>
        /// One payment page together with its purchasable options.
        /// </summary>
        public class PaymentPageDto : BaseJsonDto
        {
            public long PageId { get; private set; }

            public LocalizedImagesUrlsDto LocalizedImagesUrls { get; private set; }

            public long StatusChangeTs { get; private set; }

            public string Status { get; private set; }

            public double TierMultiplier { get; private set; }

            public IList<CostItem> Options { get; private set; }

            public override void Extract(object jsonData)
            {
                var document = jsonData as IDictionary<string, object>;

                object pageIdObj;
                PageId = document.TryGetValue("pageId", out pageIdObj) ? (long) pageIdObj : -1;

                object imagesObj;
                // When localizedImagesUrls is missing, imagesObj is null and
                // LocalizedImagesUrlsDto.Extract returns at once. A LocalizedImagesUrls object is
                // still created, but every URL on it stays null, not empty.
                document.TryGetValue("localizedImagesUrls", out imagesObj);
                LocalizedImagesUrls = BaseJsonDto.ExtractInstance<LocalizedImagesUrlsDto>(imagesObj);

                object statusChangeTs;
                StatusChangeTs = document.TryGetValue("statusChangeTs", out statusChangeTs)
                                         ? (long) statusChangeTs
                                         : -1;

                object statusObj;
                Status = document.TryGetValue("status", out statusObj) ? (string) statusObj : string.Empty;

                object tierMultiplierObj;
                TierMultiplier = document.TryGetValue("tierMultiplier", out tierMultiplierObj)
                                         ? System.Convert.ToDouble(tierMultiplierObj)
                                         : -1.0;

                // Unlike the other fields, options is read by indexer, so a page without it throws
                // KeyNotFoundException; an empty array gives an empty Options list.
                var itemsRes = (IList<object>)document["options"];
                Options = new List<CostItem>();
                foreach (var item in itemsRes)
                {
                    // Each option goes through CostItem.Extract, which also registers its SKU with
                    // OpenIAB.
                    var costItem = BaseJsonDto.ExtractInstance<CostItem>(item);
                    Options.Add(costItem);
                }
            }
        }

        /// <summary>
        /// Image links of the page; each missing key becomes an empty string.
        /// </summary>
        public class LocalizedImagesUrlsDto : BaseJsonDto
        {
            public string BuyButtonUrl { get; private set; }

            public string TierIconUrl { get; private set; }

            public string CloseButtonUrl { get; private set; }

            public string RadioButtonUrl { get; private set; }

            public string QuickBuyBackgroundUrl { get; private set; }

            public string BackgroundUrl { get; private set; }

            public string BoosterBoxUrl { get; private set; }

            public string Size { get; private set; }

            public override void Extract(object jsonData)
            {
                // Handles the case where PaymentPageDto passes null because localizedImagesUrls is
                // missing.
                if (null == jsonData)
                    return;

                var document = jsonData as IDictionary<string, object>;

                object buyButtonUrlObj;
                BuyButtonUrl = document.TryGetValue("buyButtonUrl", out buyButtonUrlObj)
                                       ? (string) buyButtonUrlObj
                                       : string.Empty;

                object tierIconUrlObj;
                TierIconUrl = document.TryGetValue("tierIconUrl", out tierIconUrlObj)
                                      ? (string) tierIconUrlObj
                                      : string.Empty;

                object closeButtonUrlObj;
                CloseButtonUrl = document.TryGetValue("closeButtonUrl", out closeButtonUrlObj)
                                         ? (string) closeButtonUrlObj
                                         : string.Empty;

                object radioButtonUrlObj;
                RadioButtonUrl = document.TryGetValue("radioButtonUrl", out radioButtonUrlObj)
                                         ? (string) radioButtonUrlObj
                                         : string.Empty;

                object quickBuyBackgroundUrlObj;
                QuickBuyBackgroundUrl = document.TryGetValue("quickBuyBackgroundUrl", out quickBuyBackgroundUrlObj)
                                                ? (string) quickBuyBackgroundUrlObj
                                                : string.Empty;

                object backgroundUrlObj;
                BackgroundUrl = document.TryGetValue("backgroundUrl", out backgroundUrlObj)
                                        ? (string) backgroundUrlObj
                                        : string.Empty;

                object boosterBoxUrlObj;
                BoosterBoxUrl = document.TryGetValue("boosterBoxUrl", out boosterBoxUrlObj)
                                        ? (string) boosterBoxUrlObj
                                        : string.Empty;

                object sizeObj;
                Size = document.TryGetValue("size", out sizeObj) ? (string) sizeObj : string.Empty;
            }
        }
    }
}

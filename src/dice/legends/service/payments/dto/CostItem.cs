/*
 * One purchasable option of a payment page, filled from its JSON object; parsing also registers
 * the option's store SKU with OpenIAB.
 */
using System.Collections;
using com.telrania.dice.legends.util;
using System;
using System.Collections.Generic;
using Facebook.MiniJSON;

namespace com.telrania.dice.legends.service.payments.dto
{
    public class CostItem : BaseJsonDto
    {
        public long OptionId { get; set; }

        public double Cost { get; set; }

        public double RealCost { get; set; }

        public long Amount { get; set; }

        public string Sku { get; set; }

        public bool DefaultOption { get; set; }

        public override void Extract(object jsonData)
        {
            var rootDict = jsonData as IDictionary<string, object>;

            OptionId = (long) rootDict["optionId"];
            // Cost may arrive as an integer or a fraction, so it is converted rather than cast.
            Cost = Convert.ToDouble(rootDict["cost"]);
            Amount = (long) rootDict["quantity"];
            DefaultOption = (bool) rootDict["defaultOption"];

            Sku = rootDict["mobileProductName"].ToString();
            
            // The same name is mapped for the Google and iOS stores; a mapping error is only
            // logged, so the item still loads.
            try
            {
                OnePF.OpenIAB.mapSku(Sku, OnePF.OpenIAB_Android.STORE_GOOGLE, Sku);
                OnePF.OpenIAB.mapSku(Sku, OnePF.OpenIAB_iOS.STORE, Sku);
            }
            catch (Exception e)
            {
                DlLogger.LogWarning(DlLogger.LogCategory.Payments, e);
            }
        }
    }
}

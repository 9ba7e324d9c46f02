/*
 * Pulls single fields out of store responses given as JSON text. Each Android and iOS extractor
 * parses the string, reads one key and casts the value to a string. Any exception during parsing,
 * lookup or the cast is logged with the raw input and turned into an empty string. The restore
 * check instead parses plain boolean text.
 */
using System;

using cyreno.Unity.Infrastructure.Core;
using BRIRENEX.Common.Serialization;
using BRIRENEX.Common.Serialization.Json;

namespace cyreno.Unity.Infrastructure.Purchasing {
    internal static class BillingResponseHelper {
        public static String AndroidExtractJson(String billingResponse) {
            try {
                JsonData responseObj = JsonSerializer.CreateDataObj(billingResponse);
                var json = (String)responseObj["json"];

                return json;
            } catch (Exception) {
                Logger.Log("Error occured during json extraction for Android platform: " + billingResponse);
                // Returning String.Empty rather than null lets callers pass the result on without
                // a null check; the failed input shows up only in the log.
                return String.Empty;
            }
        }

        public static String AndroidExtractReceipt(String jsonField) {
            try {
                JsonData jsonObj = JsonSerializer.CreateDataObj(jsonField);
                // Takes the signature field as the receipt. The Android callbacks pass the whole
                // raw response to this method.
                var receipt = (String)jsonObj["signature"];

                return receipt;
            } catch (Exception) {
                Logger.Log("Error occured during receipt extraction for Android platform: " + jsonField);
                return String.Empty;
            }
        }

        public static String AndroidExtractProductId(String jsonResponse) {
            try {
                JsonData jsonObj = JsonSerializer.CreateDataObj(jsonResponse);
                var productId = (String)jsonObj["productId"];

                return productId;
            } catch (Exception) {
                Logger.Log("Error occured during productId extraction for Android platform: " + jsonResponse);
                return String.Empty;
            }
        }

        public static Boolean AndrpodExtractIsTransactionRestored(String jsonResponse) {
            Boolean isTransactionRestored;
            // TryParse accepts true or false in any letter case, ignoring surrounding whitespace.
            // Anything else, including null, leaves the value false, so unparseable text counts as
            // a failed restore.
            Boolean.TryParse(jsonResponse, out isTransactionRestored);

            return isTransactionRestored;
        }

        /// <summary>
        /// The iOS response holds the receipt directly under the receipt key, whereas the Android
        /// path reads signature.
        /// </summary>
        public static String iOSExtractReceipt(String billingResponse) {
            try {
                JsonData jsonObj = JsonSerializer.CreateDataObj(billingResponse);
                var receipt = (String)jsonObj["receipt"];

                return receipt;
            } catch (Exception) {
                Logger.Log("Error occured during receipt extraction for iOS platform: " + billingResponse);
                return String.Empty;
            }
        }

        public static String iOSExtractProductId(String billingResponse) {
            try {
                JsonData jsonObj = JsonSerializer.CreateDataObj(billingResponse);
                var productId = (String)jsonObj["productId"];

                return productId;
            } catch (Exception) {
                Logger.Log("Error occured during productId extraction for iOS platform: " + billingResponse);
                return String.Empty;
            }
        }
    }
}

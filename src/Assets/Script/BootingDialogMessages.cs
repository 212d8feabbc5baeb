/*
 * Builds the body text of a boot-time download dialog from a query kind. Retry queries fill a
 * shared patch-error template with a numeric code. The carrier-data query uses its own message,
 * and any other value yields an empty string.
 */
using System;

namespace Assets.Script
{
    public static class BootingDialogMessages
    {
        public static String GetDownloadQueryString(BootingDownloadQuery query, String fileName)
        {
            String message = SystemMessage.Get(SystemMessage.Key.BootingDialog_PatchError);
            switch (query)
            {
                case BootingDownloadQuery.RetryForCrc:
                    // Codes 91 to 95 go into the template's format placeholder; for example, a CRC
                    // retry formats the template with 91.
                    return String.Format(message, 91);
                case BootingDownloadQuery.RetryForFileSizeMismatch:
                    return String.Format(message, 92);
                case BootingDownloadQuery.RetryForNoResponse:
                    return String.Format(message, 93);
                case BootingDownloadQuery.RetryForTimeOut:
                    return String.Format(message, 94);
                case BootingDownloadQuery.ReRetryForUnhandled:
                    return String.Format(message, 95);
                case BootingDownloadQuery.AllowCarrierData:
                    return SystemMessage.Get(SystemMessage.Key.BootingDialog_AllowCarrierData);
            }

            return String.Empty;
        }
    }
}

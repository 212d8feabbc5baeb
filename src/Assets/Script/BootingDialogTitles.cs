/*
 * Returns the shared boot-dialog title for each of the six listed download queries and an empty
 * string for any other value, so every retry and carrier-data dialog carries the same title.
 */
using System;

namespace Assets.Script
{
    public static class BootingDialogTitles
    {
        public static String GetDownloadQueryString(BootingDownloadQuery query)
        {
            switch (query)
            {
                case BootingDownloadQuery.RetryForCrc:
                case BootingDownloadQuery.RetryForFileSizeMismatch:
                case BootingDownloadQuery.RetryForNoResponse:
                case BootingDownloadQuery.RetryForTimeOut:
                case BootingDownloadQuery.ReRetryForUnhandled:
                case BootingDownloadQuery.AllowCarrierData:
                    return SystemMessage.Get(SystemMessage.Key.BootingDialog_Title);
            }

            return String.Empty;
        }
    }
}

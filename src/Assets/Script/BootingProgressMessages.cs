/*
 * Formats the patch error text for the boot progress screen by putting a numeric code into a
 * shared template. The listed error kinds get codes 90 to 94, and every other kind gets 95.
 */
using System;
using Assets.Script.Engine;

namespace Assets.Script
{
    public static class BootingProgressMessages
    {
        public static String GetPatchError(DownloadErrorType errorCode, String fileName)
        {
            String message = SystemMessage.Get(SystemMessage.Key.BootingProgress_PatchError);
            switch (errorCode)
            {
                case DownloadErrorType.NoFileInfo:
                    return String.Format(message, 90);
                case DownloadErrorType.CRC:
                    return String.Format(message, 91);
                case DownloadErrorType.FileSizeMismatch:
                    return String.Format(message, 92);
                case DownloadErrorType.NoResponse:
                    return String.Format(message, 93);
                case DownloadErrorType.Timeout:
                    return String.Format(message, 94);
                // Unhandled lands here, so it gets 95, the same code the dialog uses for
                // ReRetryForUnhandled.
                default:
                    return String.Format(message, 95);
            }
        }
    }
}

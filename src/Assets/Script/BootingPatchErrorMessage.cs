/*
 * Turns download error kinds into localized error-code text and into the dialog query used to ask
 * the user about retrying. The ErrorCodeString overloads look up message text. ErrorCodeToQuery
 * picks the query that BootingDialogMessages and BootingDialogTitles later turn into dialog body
 * and title.
 */
using System;
using Assets.Script.Engine;

namespace Assets.Script
{
    public static class BootingPatchErrorMessage
    {
        public static String ErrorCodeString(DownloadErrorType errorCode)
        {
            switch (errorCode)
            {
                case DownloadErrorType.NoFileInfo:
                    return SystemMessage.Get(SystemMessage.Key.PatchError_NoFileInfoErrorCode);
                case DownloadErrorType.CRC:
                    return SystemMessage.Get(SystemMessage.Key.PatchError_CrcErrorCode);
                case DownloadErrorType.FileSizeMismatch:
                    return SystemMessage.Get(SystemMessage.Key.PatchError_FileSizeMismatchErrorCode);
                case DownloadErrorType.NoResponse:
                    return SystemMessage.Get(SystemMessage.Key.PatchError_NoResponseErrorCode);
                case DownloadErrorType.Timeout:
                    return SystemMessage.Get(SystemMessage.Key.PatchError_TimeOutErrorCode);
                case DownloadErrorType.Unhandled:
                    return SystemMessage.Get(SystemMessage.Key.PatchError_UnhandledErrorCode);
                default:
                    // Any value outside the six listed kinds produces empty text rather than an
                    // exception.
                    return String.Empty;
            }
        }

        /// <summary>
        /// Only four error kinds get their own retry query; NoFileInfo, Unhandled and any other
        /// value all fall through to ReRetryForUnhandled.
        /// </summary>
        public static BootingDownloadQuery ErrorCodeToQuery(DownloadErrorType errorCode)
        {
            switch (errorCode)
            {
                case DownloadErrorType.CRC:
                    return BootingDownloadQuery.RetryForCrc;
                case DownloadErrorType.FileSizeMismatch:
                    return BootingDownloadQuery.RetryForFileSizeMismatch;
                case DownloadErrorType.NoResponse:
                    return BootingDownloadQuery.RetryForNoResponse;
                case DownloadErrorType.Timeout:
                    return BootingDownloadQuery.RetryForTimeOut;
            }

            return BootingDownloadQuery.ReRetryForUnhandled;
        }

        /// <summary>
        /// Boolean shortcut: true gives the CRC text, and false gives the unhandled text for every
        /// non-CRC failure.
        /// </summary>
        public static String ErrorCodeString(bool isCrcError)
        {
            return isCrcError ? SystemMessage.Get(SystemMessage.Key.PatchError_CrcErrorCode) : 
                                SystemMessage.Get(SystemMessage.Key.PatchError_UnhandledErrorCode);
        }
    }
}

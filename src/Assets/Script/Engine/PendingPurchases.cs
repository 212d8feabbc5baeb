/*
 * Keeps a record of each in-progress purchase in memory, keyed by product id, and mirrors the
 * whole set to a JSON file in the persistent data folder. The constructor loads that file, and
 * every Set or Remove changes the dictionary and then rewrites the file through Save. Save moves
 * the current file aside as a backup, writes the new JSON, and deletes the backup only after the
 * write succeeds. On an exception, Recover puts a readable backup back and reloads from it. An
 * empty dictionary deletes the file instead of writing one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using static UIStringDatas;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// One saved list element; on load its productId becomes the dictionary key.
/// </summary>
[Serializable]
public class PendingPurchaseData
{
    public string productId;
    public PurchaseResult purchaseResult;
    public string transactionId;

    /// <summary>
    /// PurchaseResult is always created here, so Set can assign Payload and Receipt without a null
    /// check.
    /// </summary>
    public PendingPurchaseData()
    {
        purchaseResult = new PurchaseResult();
    }

    public PendingPurchaseData(string productId)
        : this()
    {
        this.productId = productId;
    }
}

namespace Assets.Script.Engine
{
    public class PendingPurchases
    {
        private static readonly string DataPath = Application.persistentDataPath + "/PendingPurchaseData.dat";
        private static readonly string BackupDataPath = DataPath + ".bak";
        /// <summary>
        /// Length of the zero-filled Receipt written when a purchase starts: 10 * 1024 = 10240
        /// characters.
        /// </summary>
        private const int CapacityToReserve = 10 * 1024; // 10KB
        private Dictionary<string, PendingPurchaseData> pendingPurchases = new Dictionary<string, PendingPurchaseData>();

        /// <summary>
        /// Returns the live dictionary; edits made through it reach the file only at the next Set
        /// or Remove.
        /// </summary>
        public Dictionary<string, PendingPurchaseData> dictionary
        {
            get { return pendingPurchases; }
        }

        public PendingPurchases()
        {
            Load();
        }

        /// <summary>
        /// Replaces the in-memory contents only when the file exists; with no file the dictionary
        /// is left as it is. A JSON null leaves it empty, and for duplicate productIds the last
        /// entry wins.
        /// </summary>
        private void Load()
        {
            if (File.Exists(DataPath))
            {
                StreamReader r = new StreamReader(DataPath);
                string json = r.ReadToEnd();
                List<PendingPurchaseData> entries = JsonConvert.DeserializeObject<List<PendingPurchaseData>>(json);
                r.Close();

                pendingPurchases.Clear();

                if (entries != null)
                {
                    entries.ForEach(x => { pendingPurchases[x.productId] = x; });
                }

				Util.DevLogFormat("pending purchase load: {0}", json);
			}
        }

        private bool Save()
        {
            // With nothing pending, no file is kept at all.
            if (pendingPurchases.Count <= 0)
            {
                if (File.Exists(DataPath))
                {
                    File.Delete(DataPath);
                }

                return true;
            }

            try
            {
                // The last good file becomes the backup while the new one is written.
                if (File.Exists(DataPath))
                {
                    File.Move(DataPath, BackupDataPath);
                }

                string json = JsonConvert.SerializeObject(pendingPurchases.Values.ToList());
                StreamWriter w = new StreamWriter(DataPath);
                w.Write(json);
                w.Close();

				Util.DevLogFormat("pending purchase save: {0}", json);
			}
            catch (Exception e)
            {
				Util.DevLogFormat("Pending purchase saving exception: {0}", e);

                Recover();
				return false;
            }

            // Reached only after a successful write, so the backup is no longer needed.
            if (File.Exists(BackupDataPath))
            {
                File.Delete(BackupDataPath);
            }

            return true;
        }

        /// <summary>
        /// Promotes the backup to the main file only when it parses to a non-empty list, then
        /// reloads the dictionary from it, which drops in-memory changes made since that backup. A
        /// backup that fails to parse or is empty is deleted, and with no backup nothing happens.
        /// </summary>
        private void Recover()
        {
            if (File.Exists(BackupDataPath))
            {
                StreamReader r = new StreamReader(BackupDataPath);
                string json = r.ReadToEnd();
                r.Close();

                List<PendingPurchaseData> entries = null;

                try
                {
                    entries = JsonConvert.DeserializeObject<List<PendingPurchaseData>>(json);
                }
                catch (Exception)
                {
                    File.Delete(BackupDataPath);
                    return;
                }

				if (entries != null && entries.Count > 0)
                {
                    if (File.Exists(DataPath))
                    {
                        File.Delete(DataPath);
                    }

                    File.Move(BackupDataPath, DataPath);

                    Load();
                }
                else
                {
                    File.Delete(BackupDataPath);
                }
            }
        }

        /// <summary>
        /// An unknown id gets a fresh entry that is not added to the dictionary until Set stores
        /// it.
        /// </summary>
        public PendingPurchaseData Get(string productId)
        {
            PendingPurchaseData data;

            if (!pendingPurchases.TryGetValue(productId, out data))
            {
                data = new PendingPurchaseData(productId);
            }

            return data;
        }

		/// <summary>
		/// Append(0) appends the digit text of the int, so a length of 3 gives "000" and 0 gives an
		/// empty string.
		/// </summary>
		private string GetZeroPadding(int length)
		{
			StringBuilder sb = new StringBuilder(length);

            for (int i = 0; i < length; ++i)
            {
                sb.Append(0);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Starts a pending record: the existing or new entry gets the payload, a zero-filled
        /// Receipt and an empty transaction id. It is then stored and saved, and a failed save
        /// shows an error dialog and returns false. An existing entry is changed in place even when
        /// the save fails.
        /// </summary>
        public bool Set(string productId, long payload)
        {
            PendingPurchaseData pendingPurchaseData = Get(productId);

            pendingPurchaseData.purchaseResult.Payload = payload;
            pendingPurchaseData.purchaseResult.Receipt = GetZeroPadding(CapacityToReserve); // initialize
            pendingPurchaseData.transactionId = string.Empty;

            if (!Set(productId, pendingPurchaseData))
            {
                Purchaser.CreateErrorNoticeDialog(StringData.CashBuyErrorSavingFile);
                return false;
            }

            return true;
        }

        public bool Set(string productId, PendingPurchaseData data)
        {
            // Stored under the given productId, not data.productId.
            pendingPurchases[productId] = data;

            return Save();
        }

        public void Remove(string productId)
        {
            // Removing an unknown id still rewrites the file.
            pendingPurchases.Remove(productId);

            if (!Save())
            {
                Purchaser.CreateErrorNoticeDialog(StringData.CashBuyErrorSavingFile);
            }
        }
    }
}

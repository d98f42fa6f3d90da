/*
 * Callers pass each request through RegistAndGetCandidate: true means run it now, false means it
 * was folded into the single waiting entry for that type and key. When a run ends,
 * RemoveAndGetIsExistsWaitingCommand drops the running entry and reports whether a waiting entry
 * was also removed. Every read and write of the list happens under a lock on itemList. This
 * includes the timer sweep, which System.Timers.Timer raises on a thread-pool thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;

namespace Ingest.Device
{
  public class CommandPool : IDisposable
  {
    private static int poolIdCounter = 1;
		/// <summary>
		/// A running entry whose TimeStamp is over 10000 ms old is dropped on the next 2000 ms
		/// sweep, so at most about 12 s after that stamp.
		/// </summary>
		private static int timeoutMSec = 10000;
		private static double aliveCheckTimeoutMSec = 2000;
		private bool disposed;

    public CommandPool()
    {
      // The ID only tags log lines so that output from separate pools can be told apart.
      PoolID = poolIdCounter++;

      AliveCheckTimer = new System.Timers.Timer(aliveCheckTimeoutMSec);
      AliveCheckTimer.Elapsed += AliveCheckTimer_Elapsed;
      AliveCheckTimer.Start();
    }

    private int PoolID { get; set; }

    private List<CommandPoolItem> itemList = new List<CommandPoolItem>();
    private List<CommandPoolItem> ItemList
    {
      get { return this.itemList; }
      set { this.itemList = value; }
    }

    private System.Timers.Timer AliveCheckTimer { get; set; }

    public bool RegistAndGetCandidate(string type, string key = "")
    {
      lock (this.itemList)
      {
        // A match needs both Type and Key to be equal, so the default key "" is a separate key
        // from any other value.
        if (ItemList.FirstOrDefault(x => x.Type == type && x.Key == key && x.IsRunning) != null)
        {
          var waitingItem = ItemList.FirstOrDefault(x => x.Type == type && x.Key == key && !x.IsRunning);
          if (waitingItem != null)
          {
            // Duplicate requests collapse into the one waiting entry; only its timestamp changes,
            // and no second waiting entry is ever added.
            waitingItem.UpdateTimeStamp();
            Utility.Logger.WriteDebug("update waiting command [PoolID:{0}, {1}]", PoolID, waitingItem.ToString());
          }
          else
          {
            var item = new CommandPoolItem(type, key, false);
            ItemList.Add(item);
            Utility.Logger.WriteDebug("regist waiting command [PoolID:{0}, {1}]", PoolID, item.ToString());
          }

          return false;
        }

        var regItem = new CommandPoolItem(type, key, true);
        ItemList.Add(regItem);
        Utility.Logger.WriteDebug("regist running command [PoolID:{0}, {1}]", PoolID, regItem.ToString());

        return true;
      }
    }

    public bool RemoveAndGetIsExistsWaitingCommand(string type, string key)
    {
      lock (this.itemList)
      {
        // A missing running entry is not an error; the waiting entry is still checked and removed.
        var runnigItem = ItemList.FirstOrDefault(x => x.Type == type && x.Key == key && x.IsRunning);
        if (runnigItem != null)
        {
          Utility.Logger.WriteDebug("remove running command [PoolID:{0}, {1}]", PoolID, runnigItem.ToString());
          ItemList.Remove(runnigItem);
        }

        var waitingItem = ItemList.FirstOrDefault(x => x.Type == type && x.Key == key && !x.IsRunning);
        if (waitingItem != null)
        {
          Utility.Logger.WriteDebug("remove waiting command [PoolID:{0}, {1}]", PoolID, waitingItem.ToString());
          ItemList.Remove(waitingItem);
          return true;
        }

        return false;
      }
    }

    public void RemoveCommand(string type = null, string key = null)
    {
      lock (this.itemList)
      {
        // A null or empty type clears every entry. With a type given, an empty key matches all
        // keys of that type.
        if (string.IsNullOrEmpty(type))
        {
          Utility.Logger.WriteInfo("remove all command");
          this.itemList.Clear();
        }
        else
        {
          IEnumerable<CommandPoolItem> candidate = null;
          if (string.IsNullOrEmpty(key))
          {
            // ToList takes a snapshot so that removing from ItemList inside the loop does not
            // break the enumeration.
            candidate = this.ItemList.Where(x => x.Type == type).ToList();
          }
          else
          {
            candidate = this.ItemList.Where(x => x.Type == type && x.Key == key).ToList();
          }
          foreach (var cand in candidate)
          {
            Utility.Logger.WriteInfo("remove command [PoolID:{0}, {1}]", PoolID, cand.ToString());
            ItemList.Remove(cand);
          }
        }
      }
    }

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing) {
			if(disposed) {
				return;
			}

			// Only the timer is released; entries in the list are left as they are.
			if(disposing) {

				if(AliveCheckTimer != null) {
					AliveCheckTimer.Elapsed -= AliveCheckTimer_Elapsed;
					AliveCheckTimer.Dispose();
					AliveCheckTimer = null;
				}
			}

			disposed = true;
		}

		private void AliveCheckTimer_Elapsed(object sender, ElapsedEventArgs e)
    {
      lock (this.itemList)
      {
        // Waiting entries are never timed out on their own; they are removed only together with a
        // timed-out running entry.
        var targetItemList = ItemList.Where(x => x.IsRunning).ToList();

        foreach (var targetItem in targetItemList)
        {
          var to = DateTime.Now.AddMilliseconds(-timeoutMSec);

          if (targetItem.TimeStamp < to)
          {
            RemoverCommandByTimeout(targetItem);
          }
        }
      }
    }

    /// <summary>
    /// This runs with the lock already held by the sweep. It drops the running entry and any
    /// waiting entry for the same type and key.
    /// </summary>
    private void RemoverCommandByTimeout(CommandPoolItem targetItem)
    {
      foreach (var item in ItemList.Where(x => x.Type == targetItem.Type && x.Key == targetItem.Key).ToList())
      {
        Utility.Logger.WriteInfo("remove(timeout) command [PoolID:{0}, {1}]", PoolID, item.ToString());
        ItemList.Remove(item);
      }
    }
  }
}

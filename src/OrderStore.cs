/*
 * Keeps a list of order strings in PlayerPrefs under one key, joined with '&'. Each call that
 * reads or changes the list loads it from PlayerPrefs, and changes are written straight back
 * through saveOrder. Results go to the caller's DataHandler as a type (add, save or delete), a
 * status (0 for success, 1 for rejected), a message and the order concerned. An empty list removes
 * the key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class OrderStore
{
    private string m_sStoreKey = string.Empty;
    /// <summary>
    /// Zero means no limit.
    /// </summary>
    private int logDataLimit;

    public delegate void DataHandler(string type, int status, string message, string sOrderData);

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="sStoreKey">存取 key</param>
    /// <param name="dataLimit">上限</param>
    public OrderStore(string sStoreKey, int dataLimit = 0)
    {
        this.m_sStoreKey = sStoreKey;
        this.logDataLimit = dataLimit;
    }

    /// <summary>
    /// initArkOrderList
    /// init order list
    /// 如果 已經存再有順序的 OrderList  就load出來 沒有 我們就init出來讓外面加
    /// </summary>
    /// <returns></returns>
    public List<string> initArkOrderList()
    {
        // Never returns null: a missing or empty key yields a new empty list.
        List<String> OrderDataList = loadOrder();
        if (OrderDataList == null)
        {
            OrderDataList = new List<String>();
        }

        return OrderDataList;
    }

    // 增加一個開始前先偵測 local 是否還有訂單的方法
    public bool haveOrderStore()
    {
        string savedOrder = PlayerPrefs.GetString(m_sStoreKey);
        if (!string.IsNullOrEmpty(savedOrder))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// addOrder
    /// get OrderList   add Order  if (amount <= logDatalimit)==>saveOrder
    /// </summary>
    /// <param name="callbackFun"></param>
    /// <param name="sOrderData"></param>
    public void addOrder(DataHandler callbackFun, string sOrderData)
    {
        string dataType = "add";
        int storeStatus = -1;
        string message = string.Empty;
        List<String> OrderList = initArkOrderList();

        // At the limit the order is rejected with status 1 and nothing is written, for example
        // limit 5 with 5 stored orders. Otherwise the success callback comes from saveOrder with
        // type "save", not "add".
        if (logDataLimit != 0 && OrderList.Count >= logDataLimit)
        {
            storeStatus = 1;
            message = "OrderData has over the limit.";
            callbackFun(dataType, storeStatus, message, sOrderData);
        }
        else
        {
            OrderList.Add(sOrderData);
            saveOrder(callbackFun, OrderList, sOrderData);
        }
    }

    public Boolean HasThisOrder(string sOrderData)
    {
        List<String> OrderList = initArkOrderList();
        if(OrderList == null)
        {
            return false;
        }
        // Matches whole entries exactly.
        return OrderList.Contains(sOrderData);
    }

    /// <summary>
    /// saveOrder
    /// if(EmptyOrderlist)==>DeleteKey 
    ///  else 
    ///  PlayerPrefs.SetString(this.m_sStoreKey,toString.check)
    ///  
    ///  callbackFun(dataType, storeStatus, message);
    /// </summary>
    /// <param name="callbackFun"></param>
    /// <param name="orderDataList"></param>
    private void saveOrder(DataHandler callbackFun, List<string> orderDataList, string sOrderData)
    {
        string dataType = "save";
        int storeStatus = -1;
        string message = string.Empty;

        // An empty list deletes the key instead of storing an empty string, so haveOrderStore then
        // reports false.
        if (orderDataList == null || orderDataList.Count <= 0)
        {
            PlayerPrefs.DeleteKey(m_sStoreKey);
            storeStatus = 0;
            message = "All of Order are deleted.";
        }
        else
        {
            // Entries are joined with '&', so A, B and C become "A&B&C", and an order string that
            // itself contains '&' comes back from loadOrder as several entries.
            PlayerPrefs.SetString(m_sStoreKey, string.Join("&", orderDataList.ToArray()));
            storeStatus = 0;
            message = "OrderData is added/saved/deleted successfully.";
        }
        callbackFun(dataType, storeStatus, message, sOrderData);
    }

    /// <summary>
    /// loadOrder
    /// get PlayerPrefs  
    /// if(OrderData!=null)
    /// split to array  to List
    /// return back
    /// 不是空的就把我們存的 我們存時 看過去是 {A,B,C}
    ///  讀取時 會把他分離出來後 存 List回去 {A,B,C}
    /// </summary>
    /// <returns></returns>
    public List<String> loadOrder()
    {
        string savedOrder = PlayerPrefs.GetString(m_sStoreKey);

        if (!string.IsNullOrEmpty(savedOrder))
        {
            // Split reverses the join, so "A&B&C" loads as A, B, C in their stored order.
            List<String> savedOrderList = savedOrder.Split('&').ToList();
            return savedOrderList;
        }
        return null;
    }

    /// <summary>
    /// deleteOrder
    /// get OrderList 
    /// if(amount> deleteIndex)==>saveOrder();
    /// </summary>
    /// <param name="callbackFun"></param>
    /// <param name="deleteIndex"></param>
    public void deleteOrder(DataHandler callbackFun, int deleteIndex)
    {
        List<String> OrderDataList = initArkOrderList();
        string dataType = "delete";
        int storeStatus = -1;
        string message = string.Empty;
        // An index past the last entry is reported with status 1 and a null order, and the stored
        // list is left alone, for example index 3 with three orders.
        if (deleteIndex > OrderDataList.Count - 1)
        {
            storeStatus = 1;
            message = "deleteIndex Error!";
            callbackFun(dataType, storeStatus, message, null);
            return;
        }

        string sOrderData = OrderDataList[deleteIndex];
        OrderDataList.RemoveAt(deleteIndex);
        saveOrder(callbackFun, OrderDataList, sOrderData);
    }

    public void deleteFinalOrder(DataHandler callbackFun)
    {
        List<String> OrderDataList = initArkOrderList();
        string sOrderData = null;
        // On an empty list nothing is removed, the order passed on is null, and saveOrder deletes
        // the key with status 0.
        if (OrderDataList.Count > 0)
        {
            sOrderData = OrderDataList.ElementAt(OrderDataList.Count - 1);
            OrderDataList.RemoveAt(OrderDataList.Count - 1);
        }

        saveOrder(callbackFun, OrderDataList, sOrderData);
    }
}

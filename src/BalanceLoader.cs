/*
 * Holds the game's balance data in static fields: a book id, two dictionaries keyed by string, and
 * a shopLoad flag. LoadBalance registers OnLoadEnded with GBNHZinit. When that callback fires, it
 * runs OnBookLoaded, asks ShopController.Instance to load its shops, and then sets shopLoad.
 * OnDisable unregisters the callback, so LoadBalance has to be called again after a re-enable. Two
 * nested serializable row types each carry a name and ten price columns. Their Prices methods turn
 * those columns into the per-level price arrays that AbilitiesShop uses as level caps.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Linq;

public class BalanceLoader : MonoBehaviour
{
    private static BalanceLoader _instance;
    public static string bookId = "YOUR_SPREADSHEET_ID";
    /// <summary>
    /// Static, so the contents outlive any BalanceLoader instance until ClearDictionary empties
    /// them.
    /// </summary>
    public static Dictionary<string, AbilityItem> abilitiesShop = new Dictionary<string, AbilityItem>();
    public static Dictionary<string, StatsSh> statsShop = new Dictionary<string, StatsSh>();
    public static bool shopLoad = false;
    /// <summary>
    /// Found lazily with FindObjectOfType, which gives null when no BalanceLoader is in the scene.
    /// </summary>
    public static BalanceLoader Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = FindObjectOfType<BalanceLoader>();
            }
            return _instance;
        }
    }

    public void LoadBalance()
    {
        GBNHZinit.AddOnLoadListener(OnLoadEnded);
    }

    public void OnLoadEnded(bool loaded)
    {
        OnBookLoaded(bookId, true);
        ShopController.Instance.LoadShops();
        // shopLoad turns true only after LoadShops has returned.
        shopLoad = true;
    }

    private void OnBookLoaded(string id, bool loaded)
    {
    }

    public void ClearDictionary()
    {
        abilitiesShop.Clear();
        statsShop.Clear();
    }

    /// <summary>
    /// Pairs with the AddOnLoadListener call in LoadBalance, so a disabled loader stops receiving
    /// the load callback.
    /// </summary>
    void OnDisable()
    {
        GBNHZinit.RemoveOnLoadListener(OnLoadEnded);
    }

    [Serializable]
    public class AbilityItem
    {
        public string name;
        public int price1;
        public int price2;
        public int price3;
        public int price4;
        public int price5;
        public int price6;
        public int price7;
        public int price8;
        public int price9;
        public int price10;

        /// <summary>
        /// Collects prices in column order and stops at the first value that is zero or negative,
        /// ignoring later columns. For example, 100, 250, 0, 400 gives [100, 250], and a price1 of
        /// 0 gives an empty array. The array length is the number of levels AbilitiesShop lets the
        /// player buy.
        /// </summary>
        public int[] Prices()
        {
            List<int> list = new List<int>();
            if(price1 > 0)
            {
                list.Add(price1);
            }
            else
            {
                return list.ToArray();
            }
            if(price2 > 0)
            {
                list.Add(price2);
            }
            else
            {
                return list.ToArray();
            }
            if(price3 > 0)
            {
                list.Add(price3);
            }
            else
            {
                return list.ToArray();
            }
            if(price4 > 0)
            {
                list.Add(price4);
            }
            else
            {
                return list.ToArray();
            }
            if(price5 > 0)
            {
                list.Add(price5);
            }
            else
            {
                return list.ToArray();
            }
            if(price6 > 0)
            {
                list.Add(price6);
            }
            else
            {
                return list.ToArray();
            }
            if(price7 > 0)
            {
                list.Add(price7);
            }
            else
            {
                return list.ToArray();
            }
            if(price8 > 0)
            {
                list.Add(price8);
            }
            else
            {
                return list.ToArray();
            }
            if(price9 > 0)
            {
                list.Add(price9);
            }
            else
            {
                return list.ToArray();
            }
            if(price10 > 0)
            {
                list.Add(price10);
            }
            else
            {
                return list.ToArray();
            }
            // Reached only when all ten columns are positive, giving a ten-element array.
            return list.ToArray();
        }
    }

    [Serializable]
    public class StatsSh
    {
        public string name;
        public int price1;
        public int price2;
        public int price3;
        public int price4;
        public int price5;
        public int price6;
        public int price7;
        public int price8;
        public int price9;
        public int price10;

        /// <summary>
        /// Same rule as AbilityItem.Prices: the leading run of positive prices, cut at the first
        /// non-positive one. For example, 50, 80, 120, -1 gives [50, 80, 120].
        /// </summary>
        public int[] Prices()
        {
            List<int> list = new List<int>();
            if(price1 > 0)
            {
                list.Add(price1);
            }
            else
            {
                return list.ToArray();
            }
            if(price2 > 0)
            {
                list.Add(price2);
            }
            else
            {
                return list.ToArray();
            }
            if(price3 > 0)
            {
                list.Add(price3);
            }
            else
            {
                return list.ToArray();
            }
            if(price4 > 0)
            {
                list.Add(price4);
            }
            else
            {
                return list.ToArray();
            }
            if(price5 > 0)
            {
                list.Add(price5);
            }
            else
            {
                return list.ToArray();
            }
            if(price6 > 0)
            {
                list.Add(price6);
            }
            else
            {
                return list.ToArray();
            }
            if(price7 > 0)
            {
                list.Add(price7);
            }
            else
            {
                return list.ToArray();
            }
            if(price8 > 0)
            {
                list.Add(price8);
            }
            else
            {
                return list.ToArray();
            }
            if(price9 > 0)
            {
                list.Add(price9);
            }
            else
            {
                return list.ToArray();
            }
            if(price10 > 0)
            {
                list.Add(price10);
            }
            else
            {
                return list.ToArray();
            }
            return list.ToArray();
        }
    }
}

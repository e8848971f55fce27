/*
 * Builds the next enemy army from a cup value and keeps its difficulty multipliers. Each call to
 * LoadDataEnemy bumps a persisted load counter. Early loads take their cup from cupStatrter, and
 * later loads randomise it around mergeValue. The cup then sets the soldier count and the hp and
 * damage scale. Soldiers are added at level 1 into three Sol groups chosen by category chance.
 * Each group combines equal levels like a binary counter.
 */
using System.Collections.Generic;
using Dalsaza.Helper.Singleton;
using static Dalsaza.SpecialData;
using UnityEngine;
using Dalsaza.system.Currency;
using static Dalsaza.SpecialData.Language;
using BreakInfinity;
using System;

public class LevelEnemyEditor : MonoBehaviour
{
    public CurrencyManager.CurrencyNeeded priceChangeEnemy;
    public CurrencyManager.CurrencyNeeded mergeValue;
    public Sol sol_01, sol_02, sol_03;
    public int[] cupStatrter;
    /// <summary>
    /// Random offset range added to the cup after the starter values run out; x is inclusive and y
    /// exclusive.
    /// </summary>
    public Vector2Int teloranceCup = new Vector2Int(-100, 100);
    public MergeSoldierData[] datas;
    public float hp = 1, damage = 1;
    public int cup, count;

    [SerializeField] public int _indexEditorEnemy;
    
    [System.Serializable]
    public class Sol
    {
        public List<int> soldiers = new List<int>();

        /// <summary>
        /// Adding a level that already exists removes it and adds the next level instead,
        /// recursively. Five Add(1) calls give [1], [2], [2,1], [3], then [3,1], so the list holds
        /// distinct levels matching the bits of the count.
        /// </summary>
        public void Add(int _number)
        {
            bool _stop = false;
            for (int i = 0, length = soldiers.Count; i < length && !_stop; i++)
            {
                if(soldiers[i] == _number)
                {
                    soldiers.RemoveAt(i);
                    _stop = true;
                    Add(_number + 1);
                }
            }
            if(!_stop)
            {
                soldiers.Add(_number);
            }
        }
    }
    public MergeManager manager;
    void Awake()
    {

    }
    public void LoadDataEnemy()
    {
        DeleteGame();
        // The counter is read before the increment, so the first load uses cupStatrter[0] and
        // forces every soldier into sol_01 below.
        int _chek = PlayerPrefs.GetInt("Level_Stater", 0);
        PlayerPrefs.SetInt("Level_Stater", _chek + 1);

        if(_chek < cupStatrter.Length)
        {
            cup = (int)Mathf.Clamp(cupStatrter[_chek], 1, float.PositiveInfinity);
        }
        else
        {

            // The cup is never below a random floor from 20 to 99.
            cup = (int)Mathf.Clamp(mergeValue.nowValue.ToInt() + UnityEngine.Random.Range(teloranceCup.x, teloranceCup.y), UnityEngine.Random.Range(20, 100),float.PositiveInfinity);
        }
        // Integer division, so cup 250 with a count of 100 gives 2 soldiers; the result is at
        // least 1.
        count = (int)Mathf.Clamp(cup / mergeValue.count.ToInt(), 1, float.PositiveInfinity);

        // Log10(cup + 1000) - 2 is 1 at cup 0 and 2 at cup 9000. It is then scaled by a random
        // 0.70 to 1.29, and values under 1 are raised to 1 below.
        hp = ((float)Math.Log10(cup + 1000) - 2) * UnityEngine.Random.RandomRange(70, 130) / 100;
        damage = ((float)Math.Log10(cup + 1000) - 2) * UnityEngine.Random.RandomRange(70, 130) / 100;

        if (hp < 1) hp = 1;
        if (damage < 1) damage = 1;

        print("Cup=" + cup + " Count=" + count);
        sol_01 = new Sol();
        sol_02 = new Sol();
        sol_03 = new Sol();
        for (int i = 0; i < count; i++)
        {
            int pro = -1;
            // Walks the category chances until r goes negative. With chances 50, 30, 20 and r =
            // 60, r becomes 10 after category 0 and -20 after category 1, so pro is 1.
            int r = UnityEngine.Random.Range(0, 100);

            while (r >= 0)
            {
                pro++;
                r -= manager.category[pro].Chance;
            }
            pro = Mathf.Clamp(pro, 0, manager.category.Length);
            if (_chek == 0)
                sol_01.Add(1);
            else
            {
                switch (pro)
                {
                    case 0:
                        sol_01.Add(1);
                        break;
                    case 1:
                        sol_02.Add(1);
                        break;
                    case 2:
                        sol_03.Add(1);
                        break;
                }
            }
        }
        // count becomes the number of distinct merged levels, not the number of level-1 soldiers
        // added.
        count = sol_01.soldiers.Count + sol_02.soldiers.Count + sol_03.soldiers.Count;
    }
    public void DeleteGame()
    {
        for (int i = 0, length = transform.childCount; i < length; i++)
        {
            // DestroyImmediate removes the child at once, so index 0 always holds the next child;
            // the count is taken before the loop.
            DestroyImmediate(transform.GetChild(0).gameObject);
        }
        print("Delete");
    }
    /// <summary>
    /// Linear search by soldier type; null when no data matches.
    /// </summary>
    public MergeSoldierData GetData(Soldiers _type)
    {
        for (int i = 0, length = datas.Length; i < length; i++)
        {
            if (datas[i].character.Name == _type)
                return datas[i];
        }
        return null;
    }
}

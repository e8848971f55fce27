/*
 * Asset pairing a character prefab with base hp and damage, later multiplied in ItemMerge.Born.
 */
using static Dalsaza.SpecialData.Language;
using UnityEngine;
using BreakInfinity;
[CreateAssetMenu(menuName ="Castle/Merge/Soldier Data", fileName = "Soldier ")]
public class MergeSoldierData : ScriptableObject
{
    public Characater character;
    public BigDouble hp;
    public BigDouble damage;
}

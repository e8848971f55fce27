/*
 * Serializable pair of a product id and an icon sprite.
 */
using UnityEngine;

[System.Serializable]
public class Product
{
    public string id;
    public Sprite icon;
}

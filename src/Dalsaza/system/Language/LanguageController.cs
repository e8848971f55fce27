/*
 * Serves localized strings, fonts and text materials from the asset of the selected language.
 * LanguageController is the singleton entry point and forwards calls to LanguageMainData.
 * LanguageMainData keeps the language index in a saved number and resolves each enum key by
 * splitting its integer value into a category index and a word index. Each LanguageData holds one
 * language's font, materials and words.
 */
using Dalsaza.Helper.Singleton;
using Dalsaza.Tool.Number;
using GameAnalyticsSDK;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Dalsaza.system.Language
{
    public class LanguageController : Singleton<LanguageController>
    {

        public LanguageMainData data;

        /// <summary>
        /// Calls OnEnable directly so that the saved language index is loaded as soon as the
        /// singleton is set up.
        /// </summary>
        public new void Awake()
        {
            base.Awake();
            OnEnable();
        }
        public void OnEnable()
        {
            data.Init();
        }

        #region API

        public string GetString(Enum _data)
        {
            return data.GetString(_data);
        }
        /// <summary>
        /// Every key gets the same font, the one on the selected language asset.
        /// </summary>
        public TMP_FontAsset GetFont(Enum _data)
        {
            return data.nowData.font;
        }
        /// <summary>
        /// The key's integer value is used as a list position, so the MaterialLanguage enum order
        /// must match the materials list of every language.
        /// </summary>
        public Material GetMaterial(Enum _data)
        {
            return data.nowData.materials[_data.GetHashCode()].material;
        }

        #endregion

        internal void SetString(Enum _data, string _value)
        {
            data.SetString(_data,_value);
        }
    }
}



namespace Dalsaza.system.Language
{
    #region Data

    [CreateAssetMenu(menuName = "Dalsaza/Language/Data", fileName = "Language_")]
    public class LanguageData : ScriptableObject
    {
        public TMP_FontAsset font;

        public List<Font> materials;
        public List<Category> categories;

        [Serializable]
        public class Category
        {
            public string name;

            [NonReorderable]
            public List<Data> words;
        }

        [Serializable]
        public class Font
        {
            [HideInInspector]
            public string name;
            public Material material;
        }
    }

    [Serializable]
    public class Data
    {
        [HideInInspector]
        public string name;
        public string value;
    }
    #endregion

    [CreateAssetMenu(menuName = "Dalsaza/Language/Main Data", fileName = "Language_Config")]
    public class LanguageMainData : ScriptableObject
    {
        public string[] materials;

        public LanguageData[] datas;

        public Category[] categories;

        /// <summary>
        /// Saved under the name Language. Its value is the position in datas of the active
        /// language.
        /// </summary>
        public Number.SaveNumber index;
        public void Init()
        {
            index.Init("Language");
        }
        [Serializable]
        public class Category
        {
            public string name;
            [NonReorderable]
            public string[] words;
        }

        /// <summary>
        /// value, indexCategory and indexItem are scratch fields reused by every lookup.
        /// </summary>
        int value;
        /// <summary>
        /// Read on every lookup, so changing the saved index switches the language for the next
        /// call.
        /// </summary>
        public LanguageData nowData { get { return datas[(int)index.value]; } }
        int indexCategory;
        int indexItem;
        #region Get Word

        /// <summary>
        /// Enum values encode category × 1000 + word, so value 2015 reads word 15 of category 2.
        /// Underscores in the stored text come back as spaces.
        /// </summary>
        public string GetString(Enum _data)
        {
            value = _data.GetHashCode();
            indexCategory = value / 1000;
            indexItem = value % 1000;
            return nowData.categories[indexCategory].words[indexItem].value.Replace('_',' ');
        }

        /// <summary>
        /// Unlike GetString, this stores the value exactly as given, with no underscore
        /// replacement.
        /// </summary>
        public void SetString(Enum _data,string _value)
        {
            value = _data.GetHashCode();
            indexCategory = value / 1000;
            indexItem = value % 1000;
            nowData.categories[indexCategory].words[indexItem].value = _value;
        }
        #endregion

    }
}

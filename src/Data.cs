/*
 * Keeps the game's save as a list of key/value strings in memory, behind a lazily created
 * singleton. Ints and floats live in that list and reach storage only when Save compresses it into
 * a JSON blob: on WebGL the blob goes to the page through saveGameData, elsewhere into
 * PlayerPrefs. Strings bypass the list and go straight to PlayerPrefs. LoadLocal reads the
 * PlayerPrefs blob and LoadGameData takes one from outside; both replace the list and can load the
 * GamePlay scene.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;
using Dalsaza.Compress.String;
using Dalsaza.system.Currency;
using static Dalsaza.SpecialData;

public class Data : MonoBehaviour
{
    [System.Serializable]
    public class StringClass
    {
        public string key;
        public string value;
    }
    /// <summary>
    /// Save fills gem and saveData; score is never set by Save.
    /// </summary>
    public class DataServer
    {
        public int score;
        public int gem;
        public string saveData;
    }

    /// <summary>
    /// init makes the lookup and the local load run only on the first access to instance.
    /// </summary>
    public static bool init;
    public static Data _instance;
    /// <summary>
    /// Shared scratch slot for the result of Find.
    /// </summary>
    int index;
    public List<StringClass> Params = new List<StringClass>();

    [DllImport("__Internal", EntryPoint = "saveGameData")]
    private static extern void saveGameData(string str);

    public static Data instance
    {
        get
        {
            // The first access finds an existing Data, inactive ones included, or creates one,
            // then loads local data in the editor and on Android; only Android also loads the
            // GamePlay scene.
            if (!init)
            {
                init = true;
                _instance = FindObjectOfType<Data>(true);
                if (_instance == null)
                {
                    GameObject holder = new GameObject("Data");
                    _instance = holder.AddComponent<Data>();
                }
                if (Application.isEditor || Application.platform == RuntimePlatform.Android)
                    _instance.LoadLocal(Application.platform == RuntimePlatform.Android);
            }
            return _instance;
        }
    }

    public void OnEnable()
    {
        // Reading instance forces the first-access load before this component claims the
        // singleton.
        _ = instance;
        _instance = this;
    }
    private void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void SetString(string _key, string _Value)
    {
        PlayerPrefs.SetString(_key, _Value);
    }
    public string GetString(string _key, string _DefaultValue = "")
    {
        return PlayerPrefs.GetString(_key, _DefaultValue);
    }

    /// <summary>
    /// Updates the entry for the key or appends a new one; the value is kept as decimal text and
    /// stays in memory until Save.
    /// </summary>
    public void SetInt(string _key, int _Value)
    {
        index = Find(_key);
        if (index == -1)
            instance.Params.Add(new StringClass { key = _key, value = _Value.ToString() });
        else
            instance.Params[index].value = _Value.ToString();
    }
    public int GetInt(string _key, int _DefaultValue = 0)
    {
        index = Find(_key);
        if (index == -1)
            return _DefaultValue;
        return int.Parse(instance.Params[index].value);
    }

    public void SetFloat(string _key, float _Value)
    {
        index = Find(_key);
        if (index == -1)
            instance.Params.Add(new StringClass { key = _key, value = _Value.ToString(CultureInfo.InvariantCulture) });
        else
            instance.Params[index].value = _Value.ToString(CultureInfo.InvariantCulture);
    }
    public float GetFloat(string _key, float _DefaultValue = 0f)
    {
        index = Find(_key);
        if (index == -1)
            return _DefaultValue;
        // Written and read in the invariant culture, so a save reads the same under any locale.
        return float.Parse(instance.Params[index].value, CultureInfo.InvariantCulture);
    }

    [ContextMenu("Load Test")]
    public void LoadTest()
    {
        LoadGameData("{\"score\":0,\"gem\":1000,\"saveData\":\"\"}");
    }

    public void LoadLocal(bool _LoadScene)
    {
        // A missing save falls back to a blob with 1000 gems and no parameters.
        string raw = PlayerPrefs.GetString("Data", "");
        if (raw == "")
            raw = "{\"score\":0,\"gem\":1000,\"saveData\":\"\"}";

        DataServer server = JsonConvert.DeserializeObject<DataServer>(raw);
        // A payload that decompresses to "{}" clears the list; one that decompresses to an empty
        // string leaves the current list untouched.
        if (server.saveData != string.Empty)
        {
            string content = StringCompressor.DecompressString(server.saveData);
            if (content != string.Empty)
            {
                instance.Params = new List<StringClass>();
                if (content != "{}" && content != "")
                    instance.Params.AddRange(JsonConvert.DeserializeObject<List<StringClass>>(content));
            }
        }
        if (_LoadScene)
            StartCoroutine(LoadYourAsyncScene());
    }

    [ContextMenu("Save ")]
    public void Save()
    {
        print("---> Save Data");
        // Save subscribers (achievements) write their own data before the blob is made.
        Dalsaza.Tool.Event.EventManager.instance.CallSave();
        DataServer server = new DataServer();
        // The gem total is copied into the blob next to the parameters, truncated to int.
        server.gem = (int)CurrencyManager.Instance.CountCurrency(NameCurrency.Gem.ToString()).ToDouble();
        server.saveData = StringCompressor.CompressString(JsonConvert.SerializeObject(instance.Params));
        // On WebGL the blob is handed to the page and PlayerPrefs is not written.
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            saveGameData(JsonConvert.SerializeObject(server));
            return;
        }
        PlayerPrefs.SetString("Data", JsonConvert.SerializeObject(server));
    }

    /// <summary>
    /// Decodes an externally supplied blob the same way as LoadLocal, then always loads GamePlay.
    /// </summary>
    public void LoadGameData(string _data)
    {
        DataServer server = JsonConvert.DeserializeObject<DataServer>(_data);
        if (server.saveData != string.Empty)
        {
            string content = StringCompressor.DecompressString(server.saveData);
            if (content != string.Empty)
            {
                instance.Params = new List<StringClass>();
                if (content != "{}" && content != "")
                    instance.Params.AddRange(JsonConvert.DeserializeObject<List<StringClass>>(content));
            }
        }
        StartCoroutine(LoadYourAsyncScene());
    }

    /// <summary>
    /// Yields once per frame until the scene load completes.
    /// </summary>
    IEnumerator LoadYourAsyncScene()
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("GamePlay");
        while (!asyncLoad.isDone)
            yield return null;
    }

    /// <summary>
    /// Returns the index of the first entry with the key, or -1.
    /// </summary>
    public int Find(string _key)
    {
        for (int i = 0, len = instance.Params.Count; i < len; i++)
        {
            if (instance.Params[i].key == _key)
                return i;
        }
        return -1;
    }
}

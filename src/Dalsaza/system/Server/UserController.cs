/*
 * Signs the device in as a guest when no token is saved yet. The returned token is stored through
 * GameCenter.key, which also writes it to PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using Dalsaza.system.Server;
using Dalsaza.Tool.Request;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using static Dalsaza.system.Server.GameCenter;

namespace Dalsaza.system.Server
{
    public class UserController : MonoBehaviour
    {
        public const string url_Guest = "auth/login/guest";
        #region Variables
        
        #region UI
        [Header("-> UI")]
        public GameObject registerPanel;
        public Button bazarR_btn;
        public Button myketR_btn;

        #endregion
        #endregion

        #region Functions

        public void Init(){
            if(!IsRegister){
                StartCoroutine(Guest());
            }
        }
        IEnumerator Guest(){
            // GameCenter.loading stays true until the reply has been handled.
            loading = true;
            ConfigUSer body = new ConfigUSer();
            body.device_id = SystemInfo.deviceUniqueIdentifier;
            body.game_id = SpecialData.GameID;
            Post post = new Post();
            // No token exists yet, so the request goes out with an empty authorization value.
            yield return post.Send(GameCenter.url_Main+ url_Guest , JsonConvert.SerializeObject(body),"");
            Root json = JsonConvert.DeserializeObject<Root>(post.result);
            print(json.status);

            // On any other status no token is stored, so the next Init tries the sign-in again.
            if(json.status == "successful"){
                GameCenter.key = json.data.access_token;
            }
            loading = false;
        }
        #endregion
    }
}

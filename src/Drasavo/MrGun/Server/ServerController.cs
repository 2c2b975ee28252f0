/*
 * Runs the startup handshake with PlayFab and reports its progress to a loading screen through
 * three callbacks. Create applies the saved server configs and signs in with the device identifier
 * when the internet is up. It then starts UpdateState on the loading view, which polls the sign-in
 * status once a second and fires either the success or the error callback. A successful login
 * fetches title data, which is stored as JSON in Configs for LoadServerConfigs to apply on a later
 * Create. DownloadFile runs separately to fetch files such as the metadata file, which it encrypts
 * before writing to disk.
 */
using UnityEngine;
using System;
using System.Linq;
using System.IO;

using System.Text;
using System.Collections.Generic;
using System.Collections;
using Drasavo.MrGun.Utils;
using PlayFab;
using PlayFab.ClientModels;
using Drasavo.MrGun.Database;


namespace Drasavo.MrGun.Server {

	public class ServerController {

		private const string titleId = "YOUR_PLAYFAB_TITLE_ID";

        private string playFabID = string.Empty;

		static ServerController sharedInstance = null;

		private Action successCallback;

		private Action errorCallback;

        /// <summary>
        /// Receives the progress percentages 20, 40, 80 and 100. It is set to null once loading
        /// ends, so any progress reported after that is dropped.
        /// </summary>
        Action<float> updateCallback;

		private LoadingViewController loadingViewController;

        /// <summary>
        /// Set only from the "MetaDataFilePath" server config. When it is non-empty, a finished
        /// download saves it to the database.
        /// </summary>
        string metaFilePath;

        string platform;

        private UserAccountInfo userAccountInfo;
        
		/// <summary>
		/// This is the only status UpdateState reads to decide when loading ends.
		/// </summary>
		private ServerAPIStatus signInStatus;

        private ServerAPIStatus appDataStatus;
        private ServerAPIStatus userDataStatus;


        private ServerAPIStatus metaFileStatus;

        private ServerAPIStatus languageFileStatus;

		public  static ServerController SharedInstance {

			get {

				// Created on first access. After Destroy, the next access builds a new instance
				// with no callbacks, so Create must be called again.
				if (sharedInstance == null) {
					sharedInstance = new ServerController ();
				}

				return sharedInstance;
			}
		}

		public void Destroy() {
            sharedInstance = null;
		}

        private void SetupPlatform() {
            platform =  "AndroidGP";
        }

		/// <summary>
		/// The PlayFab settings must be in place before any PlayFab call. Saved configs are loaded
		/// before sign-in so the metadata path is already known. Without internet the status is set
		/// to Failed at once, so the first poll, one second later, reports the error.
		/// </summary>
		public void Create(Action successAction,Action errorAction , Action<float> updateAction, LoadingViewController loadingView) {
            
            SetupPlatform();

            loadingViewController = loadingView;
            successCallback = successAction;
            errorCallback = errorAction;
            updateCallback = updateAction;

            metaFilePath = string.Empty;

			PlayFabSettings.TitleId = titleId;
            PlayFabSettings.RequestType = WebRequestType.HttpWebRequest;
            // 10 * 1000 milliseconds gives each request ten seconds.
            PlayFabSettings.RequestTimeout = 10 * 1000;
            PlayFabSettings.RequestKeepAlive = true;
            PlayFabSettings.CompressApiData = true;

            LoadSavedServerConfigs();

            if (Utility.InternetAvailable()) 
            {                
                signInStatus = ServerAPIStatus.InProgress;
                SignInUser();
            } else 
            {
                signInStatus = ServerAPIStatus.Failed;
            }
            loadingViewController.StartCoroutine(UpdateState());
		}

        /// <summary>
        /// Applies the JSON last saved in Configs.ServerConfigs and does nothing when none is
        /// saved. Every value is turned into a string with ToString before LoadServerConfigs looks
        /// it up.
        /// </summary>
        void LoadSavedServerConfigs()
        {
            string configStr = Configs.ServerConfigs;
            if(string.IsNullOrEmpty(configStr))
            {
                return;
            }

            Dictionary<string, object> result = (Dictionary<string, object>)Utility.ParseJSON(configStr); 

            Dictionary<string, string> resultData = result.ToDictionary(k => k.Key, k => k.Value.ToString());

            LoadServerConfigs(resultData);

        }

        /// <summary>
        /// Copies each known key into Configs. Keys that are missing leave the current Configs
        /// values as they are.
        /// </summary>
        void LoadServerConfigs(Dictionary<string,string> resultData)
        {
            if (resultData.ContainsKey("AppRatingURLAndroid")) {
                Configs.AppRatingURL = resultData["AppRatingURLAndroid"];
            }

            if (resultData.ContainsKey("HeadshotConfigs")) {
                Configs.HeadshotConfigs = resultData["HeadshotConfigs"];
            }

            if (resultData.ContainsKey("AdsConfigs")) {
                Configs.AdsConfigs = resultData["AdsConfigs"];
            }

            if (resultData.ContainsKey("GunsUnlockPrice")) {
                Configs.GunsUnlockPriceConfigs = resultData["GunsUnlockPrice"];
            }

            if (resultData.ContainsKey("CharacterUnlockPrice")) {
                // int.Parse throws a FormatException if the stored value is not a whole number.
                Configs.CharacterUnlockPrice = int.Parse(resultData["CharacterUnlockPrice"]);
            }

            if (resultData.ContainsKey("MetaDataFilePath")) {
            Configs.MetadataFilePath = resultData["MetaDataFilePath"];
            metaFilePath = Configs.MetadataFilePath;

            }
        }

		/// <summary>
		/// Because CreateAccount is true, an unknown device identifier creates a new account
		/// instead of failing. The 20% progress is reported as soon as the request is sent, not
		/// when it returns.
		/// </summary>
		public void SignInUser() {

            LoginWithCustomIDRequest request = new LoginWithCustomIDRequest () {
                TitleId = titleId,
                CreateAccount = true,
                CustomId = SystemInfo.deviceUniqueIdentifier,
            };
            PlayFabClientAPI.LoginWithCustomID(request, LoginSuccessCallback, LoginErrorCallback);
			UpdateProgress(20.0f);
		}

        void UpdateProgress(float percentageCompleted) {
            if (updateCallback != null) {
                updateCallback(percentageCompleted);
            }
        }

		/// <summary>
		/// Marking sign-in as done lets UpdateState end loading at its next poll. The title data
		/// request then keeps running, so its result may arrive after loading has already ended.
		/// </summary>
		void LoginSuccessCallback(LoginResult result) {

			signInStatus = ServerAPIStatus.Completed;
            playFabID = result.PlayFabId;
			if(result.InfoResultPayload!=null) {
				userAccountInfo = result.InfoResultPayload.AccountInfo;
			}

            RequestTitleData();
            UpdateProgress(40.0f);

            userDataStatus = ServerAPIStatus.Completed;
		}

		/// <summary>
		/// Any login error ends loading through the error callback at the next poll.
		/// </summary>
		void LoginErrorCallback(PlayFabError error) {
			signInStatus = ServerAPIStatus.Failed;
		}

        void RequestTitleData()
        {
            GetTitleDataRequest request = new GetTitleDataRequest();
            appDataStatus = ServerAPIStatus.InProgress;
            PlayFabClientAPI.GetTitleData (request,RequestTitleDataSuccessCallback,RequestTitleDataErrorCallback);
        }

        /// <summary>
        /// Serializes the title data back to JSON and stores it. The values are not applied here;
        /// LoadSavedServerConfigs applies them when Create runs.
        /// </summary>
        void RequestTitleDataSuccessCallback(GetTitleDataResult result) {

            string data = Utility.ToJSON (result.Data);

            Configs.ServerConfigs = data;

        }
        

		/// <summary>
		/// Marks the data, meta file and language file steps as completed, so a failed fetch does
		/// not leave them in progress.
		/// </summary>
		void RequestTitleDataErrorCallback(PlayFabError error) {

            appDataStatus = ServerAPIStatus.Completed;
            metaFileStatus = ServerAPIStatus.Completed;
            languageFileStatus = ServerAPIStatus.Completed; 

        }

        void LoadingCompleted() {
            if (successCallback != null) {
                successCallback();
                updateCallback = null;
            }
        }

        void LoadingFailed() {
            if (errorCallback != null) {
                errorCallback();
                updateCallback = null;
            }
        }

        /// <summary>
        /// Polls once per second and checks Failed before Completed. The loop stops after either
        /// one, so exactly one of the two callbacks fires. While the status stays InProgress it
        /// keeps waiting, with no timeout of its own.
        /// </summary>
        IEnumerator UpdateState()
        {
            while (true) {

                yield return new WaitForSeconds(1.0f);

                if (signInStatus == ServerAPIStatus.Failed) {
                    UpdateProgress(100.0f);
                    LoadingFailed();
                    break;
                }

                if (signInStatus == ServerAPIStatus.Completed) {
                    UpdateProgress(100.0f);
                    LoadingCompleted();
                    break;
                }
            }
            
        }

        public void StartDownloadingMetaFile() {
            CoroutineRunner.sharedInstance().StartCoroutine(DownloadFile(Configs.MetadataFilePath, DataLoader.MetaLoader.GetPathForDownloadMeta()));
        }

        /// <summary>
        /// Waits one frame, then polls the request every half second until it is done. An error
        /// goes to FileDownloadingFailed and stops the coroutine. Otherwise the bytes are written
        /// to savePath, and a file whose path equals the meta loader's download path is first
        /// turned into ASCII text and passed through CryptoString.Encrypt.
        /// </summary>
        public IEnumerator DownloadFile(string link, string savePath)
        {
            yield return null;

            bool isMetaFile = DataLoader.MetaLoader.GetPathForDownloadMeta().Equals(savePath);
            {
                WWW unpackerWWW = new WWW(link);
                while (!unpackerWWW.isDone) {
                    yield return new WaitForSeconds(0.5f);
                }
                if (!string.IsNullOrEmpty(unpackerWWW.error)) {
                    FileDownloadingFailed(savePath, unpackerWWW.error);
                    yield break;
                }

                UpdateProgress(80.0f);

                byte[] encryptedBytes = unpackerWWW.bytes;
                if (isMetaFile)
                {
                    // ASCII decoding turns any byte above 127 into '?', so the metadata file is
                    // expected to be plain ASCII text.
                    string contents = Encoding.ASCII.GetString(unpackerWWW.bytes);
                    contents = ConfigurationLibrary.CryptoString.Encrypt(contents);
                    encryptedBytes = Encoding.ASCII.GetBytes(contents);
                }
                File.WriteAllBytes(savePath, encryptedBytes);

                if (!string.IsNullOrEmpty(metaFilePath))
                {
                    DatabaseManager.SetString("MetaDataFilePath", metaFilePath);
                }
            }
           
            FileDownloadingSuccessfull (savePath);

        }

		void FileDownloadingSuccessfull(string savePath) {
            
            string metaPath = DataLoader.MetaLoader.GetPathForDownloadMeta();
            if (string.Compare (savePath, metaPath) == 0) {
                metaFileStatus = ServerAPIStatus.Completed;
                Debug.Log ("RequestMetaFileDownload Success");
            } 
        }

        /// <summary>
        /// For the metadata path this sets metaFileStatus to Completed, just as a success does, so
        /// the step counts as finished either way.
        /// </summary>
        void FileDownloadingFailed(string savePath, string errorMsg) {

			string metaPath = DataLoader.MetaLoader.GetPathForDownloadMeta ();

            if (string.Compare (savePath, metaPath) == 0) {
                metaFileStatus = ServerAPIStatus.Completed;
            } 
        }

	}
}

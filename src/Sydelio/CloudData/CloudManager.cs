using Firebase;
using Firebase.Database;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Sydelio.CloudData
{
    public class CloudManager : MonoBehaviour
    {
        private const string DatabaseAndroid_URL = "https://game-database.example";

        private const string DatabaseIos_URL = "https://game-database.example";


        private DatabaseReference database;
        private CloudData cloudData;
		private IEnumerator waitForTimeout;
		private bool gotNewMessage;

        private string MessageChildPath
        {
            get
            {
                return string.Format("{0}/message", GameCenter.Instance.GetUserId());
            }
        }

        private string DataChildPath
        {
            get
            {
                return string.Format("{0}/Data/", GameCenter.Instance.GetUserId());
            }
        }

        public static CloudManager Instance
        {
            get;
            private set;
        }
        public static void Init()
        {
            if (Instance == null)
            {
                new GameObject("CloudManager").AddComponent<CloudManager>();
            }
        }
        private void Awake()
        {
            if (GameCenter.Instance == null)
            {
                gameObject.AddComponent<GameCenter>();
            }
            if (Instance == null)
            {
                Instance = this;
            }
            cloudData = new CloudData();
            DontDestroyOnLoad(gameObject);
            InitFirebaseApp();
        }

        void InitFirebaseApp()
        {
            FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
                var dependencyStatus = task.Result;
                if (dependencyStatus == Firebase.DependencyStatus.Available)
                {
                    SetFirebaseDatabaseUrl();
                    database = FirebaseDatabase.DefaultInstance.RootReference;             
                }
            });
        }

        private void SetFirebaseDatabaseUrl()
        {
#if UNITY_ANDROID
            Firebase.Unity.Editor.FirebaseEditorExtensions.SetEditorDatabaseUrl(Firebase.FirebaseApp.DefaultInstance, DatabaseAndroid_URL);
#elif UNITY_IOS
            Firebase.Unity.Editor.FirebaseEditorExtensions.SetEditorDatabaseUrl(Firebase.FirebaseApp.DefaultInstance, DatabaseIos_URL);
#endif
        }

        public void FetchNewMessage(Action callback)
        {
            DatabaseReference reference = database.Child(MessageChildPath);
            if (reference == null)
                return;

			reference.GetValueAsync().ContinueWith(task => {
				if (task.IsCompleted)
				{
					DataSnapshot snapShot = task.Result;
					if (snapShot != null && snapShot.Value != null)
					{
						PrefData.UnreadMail = snapShot.GetRawJsonValue ();

						if (callback != null)
							callback();

						UpdateChildValue (MessageChildPath, string.Empty);
					}
				}
			}, TaskScheduler.FromCurrentSynchronizationContext());
		}

		public void FetchOldCloudData(Action callback)
		{
			string url = "https://legacy-database.example/";

			Firebase.Unity.Editor.FirebaseEditorExtensions.SetEditorDatabaseUrl(Firebase.FirebaseApp.DefaultInstance, url);

			DatabaseReference database = Firebase.Database.FirebaseDatabase.DefaultInstance.RootReference;

			Debug.Log ("[Fetch Old User] Start Fetch Is Old User");

			DatabaseReference reference = database.Child(GameCenter.Instance.GetUserId());

			if (reference == null || GameCenter.Instance.GetUserId().Equals("1000") || !reference.Key.Equals(GameCenter.Instance.GetUserId()))
			{
				Debug.Log ("[Fetch Old User] No User Founded! Continue new User");
				
				if (callback != null)
					callback();
				
				return;
			}

			Debug.Log(string.Format("Start Get Old Cloud Async Database: {0}", reference.Key));

			bool timedOut = false;
			waitForTimeout = IEWaitToFetchUserData (() => {
				timedOut = true;
				if (callback != null)
					callback();
			});
			StartCoroutine (waitForTimeout);

			reference.GetValueAsync().ContinueWith(task => {
				if (timedOut)
					return;
				if (task.IsFaulted)
				{
					Debug.Log ("[Fetch Old User] Error: Faulted.");
					StopWaitTimeout ();

					if (callback != null)
						callback();
				}
				else if (task.IsCompleted)
				{
					StopWaitTimeout ();

					DataSnapshot snapShot = task.Result;
					if (snapShot != null && snapShot.Value != null)
					{
						GetDataReturn (snapShot.GetRawJsonValue(), callback);
					}
					else 
					{
						Debug.Log(string.Format("[Fetch Old User] Completed {0}: No data!", GameCenter.Instance.GetUserId()));
			
						if (callback != null)
							callback();
					}
				}
			}, TaskScheduler.FromCurrentSynchronizationContext());
		}


		void GetDataReturn(string userData, Action callback)
		{
			SetFirebaseDatabaseUrl();
			database = FirebaseDatabase.DefaultInstance.RootReference;   

			Debug.Log ("[Fetch Old User] Success. Start Get Data To Return");

			DatabaseReference reference = database.Child("_OldUserDataReturn");

			reference.GetValueAsync().ContinueWith(task => {
				if (task.IsCompleted && !task.IsFaulted && !task.IsCanceled)
				{
					DataSnapshot snapShot = task.Result;
					if (snapShot != null && snapShot.Value != null)
					{
						OldDataReturn returnData = JsonUtility.FromJson<OldDataReturn>(snapShot.GetRawJsonValue());
						ReturnDataForOldUser (userData, returnData, callback);
						return;
					}
				}
				if (callback != null)
					callback();
			}, TaskScheduler.FromCurrentSynchronizationContext());
		}

		public void ReturnDataForOldUser(string value, OldDataReturn returnData, Action callback)
		{
			OldCloudData cloudODs = JsonUtility.FromJson<OldCloudData>(value);

			if (cloudODs.Data == null)
			{
				UserData singleOD = JsonUtility.FromJson<UserData>(value);
				if (singleOD != null) {
					cloudODs.Data = new List<UserData> ();
					cloudODs.Data.Add (singleOD);
				}
			}

			if (cloudODs == null)
			{
				Debug.Log("[Return Old Data] No Cloud Data To Sync");

				if (callback != null)
					callback();

				return;
			}

			UserData tempData =  cloudODs.MaxVersion;
			if (tempData == null)
			{
				Debug.Log("[Return Old Data] No Data To Restore");

				if (callback != null)
					callback();

				return;
			}

			if (!tempData.PlayedTut) {
				if (callback != null)
					callback();
				return;
			}

			PrefData.PlayedTutorial = true;
			PrefData.NoAds = tempData.NoAds;

			int returnCoin = tempData.Coin;
			int returnGem = tempData.Gem;
			int returnSpell = 0;

			SMDetailSkinData myskins = JsonUtility.FromJson<SMDetailSkinData>(tempData.SKData);
			OwnedWeaponData myWeapons = JsonUtility.FromJson<OwnedWeaponData>(tempData.WData);

			if (!string.IsNullOrEmpty(tempData.OwnedPack))
			{
				string[] packs = tempData.OwnedPack.Split('-');
				if (packs != null && packs.Length > 0)
				{
					OwnedMaterialData myPackMaterial = JsonUtility.FromJson<OwnedMaterialData>(PrefData.OwnedMaterials);

					bool hasPack = false;

					foreach (string pack in packs) {
						if (!string.IsNullOrEmpty(pack))
						{
							PackReturn packreturn = returnData.PackReturn(pack);
							if (packreturn != null)
							{
								if (!hasPack)
									hasPack = true;
								
								myPackMaterial.AddItem(packreturn.MatID, packreturn.Quantity, SMScene.None);
								returnSpell += packreturn.WSpell;
							}
							else if (pack.Equals("halloween_pack_01"))
							{
								SMSkin returnSkin = (myskins != null && myskins.ListSkin != null) ? myskins.ListSkin.Find(s => s.Id == 12) : null;
								if (returnSkin != null)
									returnSkin.IsOwn = true;
							}
							else if (pack.Equals("xmas_pack_01"))
							{
								SMSkin returnSkin = (myskins != null && myskins.ListSkin != null) ? myskins.ListSkin.Find(s => s.Id == 14) : null;
								if (returnSkin != null)
									returnSkin.IsOwn = true;

								if (myWeapons != null && myWeapons.Weapons != null)
									myWeapons.Weapons.Add(new SMWeapon(22, 0, 1));
							}

							else if (pack.Equals("xmas_pack_02"))
							{
								SMSkin returnSkin = (myskins != null && myskins.ListSkin != null) ? myskins.ListSkin.Find(s => s.Id == 15) : null;
								if (returnSkin != null)
									returnSkin.IsOwn = true;

								if (myWeapons != null && myWeapons.Weapons != null)
									myWeapons.Weapons.Add(new SMWeapon(20, 0, 1));
							}

							else if (pack.Equals("xmas_pack_03"))
							{
								if (myWeapons != null && myWeapons.Weapons != null)
								{
									myWeapons.Weapons.Add(new SMWeapon(20, 0, 1));
									myWeapons.Weapons.Add(new SMWeapon(22, 0, 1));
								}
							}

							else if (pack.Equals("xmas_weapon_s21"))
							{
								if (myWeapons != null && myWeapons.Weapons != null)
									myWeapons.Weapons.Add(new SMWeapon(21, 0, 1));
								returnGem += 20;
							}
						}
					}

					if (hasPack)
						PrefData.OwnedMaterials = JsonUtility.ToJson(myPackMaterial);
				}
			}
		
			if (myskins != null && myskins.ListSkin != null && myskins.ListSkin.Count > 0)
			{
				foreach (var skin in myskins.ListSkin) {
					if (skin.IsOwn)
					{
						int[] sr = returnData.SkinReturn (skin.Id);
						if (sr != null) {
							returnCoin += sr [0];

							if (sr.Length == 2)
								returnGem += sr [1];
						}
					}
				}
			}
		
			if (myWeapons != null && myWeapons.Weapons != null && myWeapons.Weapons.Count > 0)
			{
				foreach (var item in myWeapons.Weapons) {
					returnSpell += returnData.WeaponReturn (item.n_Id, item.currentLevel);
				}
			}
				
			if (returnCoin > 0)
				PrefData.UpdateCoin (returnCoin);

			if (returnGem > 0)
				PrefData.UpdateGem (returnGem);

			if (returnSpell > 0)
				PrefData.UpdateSpellsSword (returnSpell, SMScene.None, true);
			
			Debug.Log("[Return Old Data] Get Data to return success");

			if (callback != null)
				callback();
		}

        public void FetchCloudData(Action success, Action failed)
        {
            Debug.Log("Start Fetch Cloud User");

            DatabaseReference reference = database.Child(GameCenter.Instance.GetUserId());
            if (reference == null || GameCenter.Instance.GetUserId().Equals("1000") || !reference.Key.Equals(GameCenter.Instance.GetUserId()))
            {
                Debug.Log("Fetch User: No User Founded! Set Default Data Version = 0");

                if (failed != null)
                    failed();

                return;
            }

            Debug.Log(string.Format("Start Get Cloud Async Database: {0}", reference.Key));

			bool timedOut = false;
			waitForTimeout = IEWaitToFetchUserData (() => {
				timedOut = true;
				if (failed != null)
					failed();
			});
			StartCoroutine (waitForTimeout);

            reference.GetValueAsync().ContinueWith(task => {
                if (timedOut)
                    return;
                if (task.IsFaulted)
                {
                    Debug.Log("Fetch User Error: Faulted.");
					StopWaitTimeout ();
					
                    if (failed != null)
                        failed();
                }
                else if (task.IsCompleted)
                {
					StopWaitTimeout ();

                    DataSnapshot snapShot = task.Result;
                    if (snapShot != null && snapShot.Value != null)
                    {
                        SyncCloudDataToLocal(snapShot.GetRawJsonValue(), success);
						if (gotNewMessage) {
							gotNewMessage = false;
							UpdateChildValue(string.Format("{0}/message", GameCenter.Instance.GetUserId()), string.Empty);
						}
                    }
                    else {
                        Debug.Log(string.Format("Fetch User Completed {0}: No data!", GameCenter.Instance.GetUserId()));
						PrefData.ResetAllData ();
						FetchOldCloudData (() => {
							if (failed != null)
								failed();
							SaveDataToCloud (false, true);
						});
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

		IEnumerator IEWaitToFetchUserData(Action timeoutCallback)
		{
			Debug.Log ("Fetch User Cloud DataSnapShot... Waiting!");
			float timeout = 20f;
			while (timeout > 0) {
				timeout -= Time.deltaTime;
				yield return null;
			}
			Debug.Log ("Fetch User Cloud DataSnapShot Failed: Timeout!");
		
			if (timeoutCallback != null)
				timeoutCallback ();
		}

		void StopWaitTimeout()
		{
			Debug.Log ("Fetch User Cloud DataSnapShot... Stop Waiting!");
			if (waitForTimeout != null)
				StopCoroutine (waitForTimeout);
		}


        private void SyncCloudDataToLocal(string value, Action callback)
        {
            Debug.Log(string.Format("Fetch User Data: {0}", value));

            cloudData = cloudData.FromJson(value);

			if (cloudData != null) {
			
				if (cloudData.message != null && cloudData.message.Data != null && cloudData.message.Data.Count > 0) {
					PrefData.UnreadMail = JsonUtility.ToJson (cloudData.message);
					Debug.Log (string.Format ("New Mailbox: {0} Message", cloudData.message.Data.Count));
					cloudData.message.Data.Clear ();
					gotNewMessage = true;
				}

				if (cloudData.Data == null) {
					OldCloudData cloudOD = JsonUtility.FromJson<OldCloudData> (value);
					if (cloudOD != null && cloudOD.Data != null && cloudOD.Data.Count >= 0) {
						cloudData.Data = new CloudData.DataVersion ();
						cloudData.Data.Version = new List<UserData> ();

						for (int i =0 ;i < cloudOD.Data.Count; i++)
							cloudData.Data.Version.Add (cloudOD.Data [i]);
					}
				}
			}
				
			if (cloudData == null || cloudData.Data == null ||cloudData.Data.Version == null || cloudData.Data.Version.Count == 0)
            {
                Debug.Log("Fetch User: No Cloud Data To Sync");

                if (callback != null)
                    callback();

                return;
            }

            UserData tempData = cloudData.MaxVersion;
            if (tempData == null)
            {
                Debug.Log("Fetch User: No Data To Restore");

                if (callback != null)
                    callback();

                return;
            }

            if (tempData.DVerion <= PrefData.DataVersion)
            {
                Debug.Log(string.Format("Fetch User: Data is Up to date! {0} - {1}", tempData.AppVersion, tempData.DVerion));
                

                if (callback != null)
                    callback();

                return;
            }

            LoadingIcon.Instance.Show();
            StartCoroutine(OnSyncCloudDataToLocal(tempData, callback));
        }

        IEnumerator OnSyncCloudDataToLocal(UserData tempData, Action callback)
        {
			Debug.Log(string.Format("Start Syncing Cloud Data To Local: DVersion {0}", tempData.DVerion));
			PrefData.SyncCloudToLocal(tempData);
			yield return new WaitForSeconds(0.5f);

            Debug.Log("Fetch User: Restore User Data Successfully");
			NotificationText.Instance.Show("Restore data successfully", NotificationText.NoticeType.Info);

			if (callback != null)
				callback();
		}


        public void SaveDataToCloud(bool notify = false, bool updateall = false)
        {
            if (!GameCenter.Instance.IsAuthencated())
            {
                Debug.Log("Save Data Failed! User is not authenticated!");
                return;
            }

            if (string.IsNullOrEmpty(Utilities.GetGameVersion(true)))
            {
                Debug.Log("Save Data Failed: Empty Data.");
                return;
            }

            cloudData.CleanOldVersion();

            if (cloudData.Data == null)
                cloudData.Data = new CloudData.DataVersion();

            if (cloudData.Data.Version == null)
                cloudData.Data.Version = new List<UserData>();

            UserData userData = PrefData.SaveLocalToCloud();

            cloudData.Data.Version.Add(userData);

            if (updateall)
            {
                string jsonAllVersion = cloudData.ToJson();

                Debug.Log(string.Format("Saved All Data: {0}", jsonAllVersion));
                UpdateChildValue(GameCenter.Instance.GetUserId(), jsonAllVersion);
            }
            else
            {
                string jsonValue = JsonUtility.ToJson(cloudData.Data);
                Debug.Log(string.Format("Saved Data Version: {0}", jsonValue));

                UpdateChildValue(DataChildPath, jsonValue);
            }

            if (!notify)
                return;

            if (!Utilities.IsNetworkAvailable())
            {
                Popup.Instance.ShowConfirmPopup(null, "Opps! No connection. Your data will be auto saved when the connection is ok.", false);
                return;
            }
			NotificationText.Instance.Show("Backup data successfully!", NotificationText.NoticeType.Info);

        }


        private void UpdateChildValue(string childID, string value)
        {
            database.Child(childID).SetRawJsonValueAsync(value);
        }

        public void Update()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }
    }
}

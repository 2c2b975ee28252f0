/*
 * Holds game settings that can be changed from a server and kept across sessions through
 * DatabaseManager. Each value property reads its stored key and falls back to a built-in default,
 * and its setter updates that default and writes the key. The write-only setters HeadshotConfigs,
 * AdsConfigs and GunsUnlockPriceConfigs take a text blob, turn it into a dictionary with
 * Utility.CustomStringtoDictionary and pass each recognised entry to the private setters.
 * ServerConfigs only stores the raw text under its own key.
 */
using System.Collections.Generic;
using System.Globalization;
using Drasavo.MrGun.Database;
using UnityEngine;

namespace Drasavo.MrGun.Utils
{
	/// <summary>
	/// Static only. The k fields are the fallbacks passed to DatabaseManager reads, so changing one
	/// alters a getter's result only while its key has never been stored.
	/// </summary>
	public class Configs {

        static string kAppRatingURL = "https://play.google.com/store/apps/details?id=com.example.shootinggame";
		static string kMetadataFilePath = "https://files.example/metaData.txt";

        static float kHeadshotDamageMultiplier = 2.0f;
        static float kHeadshotScoreMultiplier = 2.0f;

        static string kAdmobBannerID = "YOUR_ADMOB_BANNER_ID";
        static string kAdmobRewardedVideoID = "YOUR_ADMOB_REWARDED_VIDEO_ID";
        static string kAdmobNonRewardedVideoID = "YOUR_ADMOB_NON_REWARDED_VIDEO_ID";
        static int kVideoAdsReward = 40;
        static int kForceAdsDeathCount = 3;
        static bool kShowBanner = true;
        static int kKillsToShowRevive = 5;
        static string kAppLovinKey = "YOUR_APPLOVIN_SDK_KEY";

        static int kGunsPage1Price = 300;
        static int kGunsPage2Price = 500;
        static int kGunsPage3Price = 750;
        static int kCharacterUnlockPrice = 1000;

		/// <summary>
		/// Stores and returns the text as given; a key that was never written reads back as an
		/// empty string.
		/// </summary>
		public static string ServerConfigs {

			get {
				return DatabaseManager.GetString("ServerConfigs", string.Empty);
			} set {
				DatabaseManager.SetString("ServerConfigs", value);
			}
		}

	

		public static string AppRatingURL {
			get {
				return DatabaseManager.GetString ("AppRatingURLAndroid", kAppRatingURL);
			} set {
				// Null or empty input is ignored, so a blank server value never overwrites the
				// stored URL.
				if (!string.IsNullOrEmpty (value)) {
					kAppRatingURL = value;
					DatabaseManager.SetString ("AppRatingURLAndroid", value);
				}
			}
		}

		public static string MetadataFilePath {
			get {
				return DatabaseManager.GetString ("MetaDataFilePath", kMetadataFilePath);
			} set {
				// Same rule as AppRatingURL: blank input leaves the stored path alone.
				if (!string.IsNullOrEmpty (value)) {
					kMetadataFilePath = value;
					DatabaseManager.SetString ("MetaDataFilePath", value);
				}
			}
		}

		public static string HeadshotConfigs {
			set {
                if(string.IsNullOrEmpty(value)){
                    return;
                }
				// Both keys are indexed directly, so a blob lacking either throws
				// KeyNotFoundException; when only ScoreMultiplier is missing, DamageMultiplier has
				// already been saved.
				Dictionary<string, string> configs = Utility.CustomStringtoDictionary (value);
				// The server sends dotted decimals, so they are read the same in every locale.
				HeadshotDamageMultiplier = float.Parse (configs ["DamageMultiplier"], CultureInfo.InvariantCulture);
				HeadshotScoreMultiplier = float.Parse (configs ["ScoreMultiplier"], CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Defaults to 2.0 until HeadshotConfigs stores a value; the private setter leaves the blob
		/// parser as the only way to change it.
		/// </summary>
		public static float HeadshotDamageMultiplier {
			get {
				return DatabaseManager.GetFloat ("DamageMultiplier", kHeadshotDamageMultiplier);
			} private set {
				// Updating the k field as well keeps the fallback equal to the stored value for
				// the rest of this run.
				kHeadshotDamageMultiplier = value;
				DatabaseManager.SetFloat ("DamageMultiplier", value);
			}
		}

		public static float HeadshotScoreMultiplier {
			get {
				return DatabaseManager.GetFloat ("ScoreMultiplier", kHeadshotScoreMultiplier);
			} private set {
				kHeadshotScoreMultiplier = value;
				DatabaseManager.SetFloat ("ScoreMultiplier", value);
			}
		}

        /// <summary>
        /// Only keys present in the blob are applied, in the order below, so a partial blob keeps
        /// the earlier stored values for the rest.
        /// </summary>
        public static string AdsConfigs{
            set{
                if(string.IsNullOrEmpty(value)){
                    return;
                }
                Dictionary<string, string> configs = Utility.CustomStringtoDictionary (value);
                if (configs.ContainsKey ("AdmobBannerID")) {
                    AdmobBannerID = configs ["AdmobBannerID"];
                }
                if (configs.ContainsKey ("AdmobRewardedVideoID")) {
                    AdmobRewardedVideoID =  configs ["AdmobRewardedVideoID"];
                }
                if (configs.ContainsKey ("AdmobNonRewardedVideoID")) {
                    AdmobNonRewardedVideoID = configs ["AdmobNonRewardedVideoID"];
                }
              
                if (configs.ContainsKey ("VideoAdsReward")) {
						// int.Parse uses the current culture and throws on non-numeric text, which
						// ends the setter and skips every key after this one.
						VideoAdsReward = int.Parse (configs ["VideoAdsReward"]);
				}
                if (configs.ContainsKey ("ForceAdsDeathCount")) {
					ForceAdsDeathCount = int.Parse (configs ["ForceAdsDeathCount"]);
				}
                if (configs.ContainsKey ("ShowBanner")) {
						// Only the integer 1 turns the banner on; 0 or any other integer stores
						// false.
						ShowBanner = int.Parse (configs ["ShowBanner"]) == 1 ? true : false;
                }

                if(configs.ContainsKey("KillsToShowRevive")){
                    KillsToShowRevive = int.Parse(configs["KillsToShowRevive"]);
                }

                if(configs.ContainsKey("AppLovinKey")){
                    AppLovinKey = configs["AppLovinKey"];
                }
            }
        }

        public static string AdmobBannerID{
            get{
                return DatabaseManager.GetString("AdmobBannerID", kAdmobBannerID);
            }
            private set{
                kAdmobBannerID = value;
                DatabaseManager.SetString("AdmobBannerID", value);
            }
        }

		public static string AdmobRewardedVideoID {
			get {
				return DatabaseManager.GetString ("AdmobRewardedVideoID", kAdmobRewardedVideoID);
			}
			private set {
				kAdmobRewardedVideoID = value;
				DatabaseManager.SetString ("AdmobRewardedVideoID", value);
			}
		}

		public static string AdmobNonRewardedVideoID {
			get {
				return DatabaseManager.GetString ("AdmobNonRewardedVideoID", kAdmobNonRewardedVideoID);
			}
			private set {
				kAdmobNonRewardedVideoID = value;
				DatabaseManager.SetString ("AdmobNonRewardedVideoID", value);
			}
		}

        public static int VideoAdsReward{
            get{
                return DatabaseManager.GetInt("VideoAdsReward",kVideoAdsReward);
            }
            private set{
                kVideoAdsReward = value;
                DatabaseManager.SetInt("VideoAdsReward",value);
            }
        }

		public static int ForceAdsDeathCount {
			get {
				return DatabaseManager.GetInt ("ForceAdsDeathCount", kForceAdsDeathCount);
			}
			private set {
				kForceAdsDeathCount = value;
				DatabaseManager.SetInt ("ForceAdsDeathCount", value);
			}
		}

        /// <summary>
        /// Defaults to 5 and, like the other ad values, changes only through AdsConfigs.
        /// </summary>
        public static int KillsToShowRevive {
            get {
				return DatabaseManager.GetInt ("KillsToShowRevive", kKillsToShowRevive);
			}
			private set {
				kKillsToShowRevive = value;
				DatabaseManager.SetInt ("KillsToShowRevive", value);
			}
        }

		/// <summary>
		/// Kept through DatabaseManager.GetBool and SetBool; true until the ads blob sets
		/// ShowBanner.
		/// </summary>
		public static bool ShowBanner {
			get {
				return DatabaseManager.GetBool ("ShowBanner", kShowBanner);
			}
			private set {
				kShowBanner = value;
				DatabaseManager.SetBool ("ShowBanner", value);
			}
		}

        public static string AppLovinKey {
            get {
				return DatabaseManager.GetString ("AppLovinKey", kAppLovinKey);
			}
			private set {
				kAppLovinKey = value;
				DatabaseManager.SetString ("AppLovinKey", value);
			}
        }

        /// <summary>
        /// Applies only the page prices present; a non-numeric price throws and skips the pages
        /// after it.
        /// </summary>
        public static string GunsUnlockPriceConfigs {
			set {
                if(string.IsNullOrEmpty(value)){
                    return;
                }
				Dictionary<string, string> configs = Utility.CustomStringtoDictionary (value);
				if (configs.ContainsKey ("GunsPage1Price")) {
                    GunsPage1Price = int.Parse(configs["GunsPage1Price"]);
				}
                if (configs.ContainsKey ("GunsPage2Price")) {
                    GunsPage2Price = int.Parse(configs["GunsPage2Price"]);
				}
                if (configs.ContainsKey ("GunsPage3Price")) {
                    GunsPage3Price = int.Parse(configs["GunsPage3Price"]);
				}
			}
		}

		/// <summary>
		/// Page 1 defaults to 300, pages 2 and 3 to 500 and 750, each read from its own key.
		/// </summary>
		public static int GunsPage1Price {
			get {
				return DatabaseManager.GetInt ("GunsPage1Price", kGunsPage1Price);
			}
            private set {
				kGunsPage1Price = value;
				DatabaseManager.SetInt ("GunsPage1Price", value);
			}
		}

		public static int GunsPage2Price {
			get {
				return DatabaseManager.GetInt ("GunsPage2Price", kGunsPage2Price);
			}
			private set {
				kGunsPage2Price = value;
				DatabaseManager.SetInt ("GunsPage2Price", value);
			}
		}

		public static int GunsPage3Price {
			get {
				return DatabaseManager.GetInt ("GunsPage3Price", kGunsPage3Price);
			}
			private set {
				kGunsPage3Price = value;
				DatabaseManager.SetInt ("GunsPage3Price", value);
			}
		}

		/// <summary>
		/// Unlike the other prices its setter is public, so code outside this class can store a new
		/// value directly; none of the blob setters here sets it.
		/// </summary>
		public static int CharacterUnlockPrice {
			get {
				return DatabaseManager.GetInt ("CharacterUnlockPrice", kCharacterUnlockPrice);
			}
			set {
				kCharacterUnlockPrice = value;
				DatabaseManager.SetInt ("CharacterUnlockPrice", value);
			}
		}
	}
}

/*
 * Fetches one promotional entry from a remote endpoint and shows a news button with its picture
 * when the promoted app is not installed. Awake caches the button and the ad image and hides the
 * button. ShowIfNeeded(true) starts LoadAdsDetails, which parses the first JSON entry into a
 * GameAds, stores its store link and then starts LoadPicture. Only a finished picture download
 * makes the button visible, and OpenStore opens the stored link.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelfAdsManager : MonoBehaviour {

	public static SelfAdsManager instance;
	private Image imagePlane;

	private GameObject newsButton;
	private Text newsText;

	private GameAds selectedAds;
	private string selectedAdsUrl = string.Empty;

	private void Awake() {
		instance = this;
		newsButton = transform.Find("Main").Find("Button_NEWS").gameObject;
		newsText = newsButton.transform.Find("Text").GetComponent<Text>();

		imagePlane = transform.Find("AdsPanel").Find("AdsImage").GetComponent<Image>();

		newsButton.SetActive(false);
	}

	/// <summary>
	/// Passing false hides the button but does not stop a load already running, which can still
	/// show it when its picture arrives.
	/// </summary>
	public void ShowIfNeeded(bool isNeeded) {
		if(isNeeded) {
			StartCoroutine(LoadAdsDetails());
		} else {
			newsButton.SetActive(false);
		}
	}

	private IEnumerator LoadAdsDetails() {
		WWWForm form = new WWWForm();
		form.AddField("request", "send");
		form.AddField("data", "");

		Dictionary<string, string> headers = new Dictionary<string, string>();
		// Both requests send the same Basic authorization header: the fixed name and password
		// joined by a colon, then base64-encoded.
		string auth = "Basic " + System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("USERNAME"+":"+"PASSWORD"));
		headers.Add("Authorization", auth);

		byte[] rawData = form.data;
		string url = "https://promo.example/safetytour/promo_.html";
		WWW www = new WWW(url, rawData, headers);
		yield return www;

		// A transport error hides the button and leaves selectedAds unchanged.
		if(!string.IsNullOrEmpty(www.error)) {
			newsButton.SetActive(false);
		} else {
			JSONObject jsonObj = new JSONObject(www.text);

			// Only element 0 is read, and an empty array hides the button.
			if(jsonObj.Count>0) {
				GameAds a = new GameAds();
				a.bundleID = jsonObj[0]["bundleID"].str;
				a.img_Url_l = jsonObj[0]["img_Url_L"].str;
				a.img_Url_p = jsonObj[0]["img_Url_P"].str;
				a.GooglePlay_Url = jsonObj[0]["GooglePlay_Url"].str;
				a.GooglePlay_Mrk = jsonObj[0]["GooglePlay_Mrk"].str;
				a.Amazon_Url = jsonObj[0]["Amazon_Url"].str;
				a.Amazon_Mrk = jsonObj[0]["Amazon_Mrk"].str;
				a.iTunes_Url = jsonObj[0]["iTunes_Url"].str;
				a.iTunes_Mrk = jsonObj[0]["iTunes_Mrk"].str;
				a.WindowsStore_Url = jsonObj[0]["WindowsStore_Url"].str;
				a.WindowsStore_Mrk = jsonObj[0]["WindowsStore_Mrk"].str;
				a.tier = (int) jsonObj[0]["Tier"].n;
				// Defaults to the Google Play link. It switches to GooglePlay_Mrk only when the
				// Google store is installed and that field is not the empty string.
				a.appStoreUrl = a.GooglePlay_Url;
				if(MobileUtility.GoogleStoreInstalled() && a.GooglePlay_Mrk != string.Empty) a.appStoreUrl = a.GooglePlay_Mrk;

				selectedAds = a;
				// The link is stored before the installed check, so OpenStore can still use it
				// while the button stays hidden.
				selectedAdsUrl = selectedAds.appStoreUrl;
				if(!MobileUtility.IsAppInstalled(a.bundleID)) {
					StartCoroutine(LoadPicture(selectedAds.img_Url_l));
				} else {
					newsButton.SetActive(false);
				}
			}
			else newsButton.SetActive(false);
		}
	}

	private IEnumerator LoadPicture(string url) {
		WWWForm form = new WWWForm();
		form.AddField("request", "send");
		form.AddField("data", "");

		Dictionary<string, string> headers = new Dictionary<string, string>();
		string auth = "Basic " + System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("USERNAME"+":"+"PASSWORD"));
		headers.Add("Authorization", auth);

		byte[] rawData = form.data;
		WWW www = new WWW(url, rawData, headers);
		yield return www;

		// A failed image download leaves the button in whatever state it already had.
		if(!string.IsNullOrEmpty(www.error)) {
		} else {
			Texture2D texture = www.texture;
			// The pivot Vector2.zero anchors the sprite at its bottom-left corner.
			Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
			imagePlane.sprite = sprite;

			newsButton.SetActive(true);
		}
	}

	public void OpenStore() {
		if(selectedAdsUrl != string.Empty) Application.OpenURL(selectedAdsUrl);
	}

	[SerializeField]
	public class GameAds {
		public string bundleID, img_Url_l, img_Url_p;
		public string GooglePlay_Url, GooglePlay_Mrk;
		public string Amazon_Url, Amazon_Mrk;
		public string iTunes_Url, iTunes_Mrk;
		public string WindowsStore_Url, WindowsStore_Mrk;
		public string appStoreUrl;
		public int tier;
	}

}

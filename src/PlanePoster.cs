/*
 * Shows a rotating poster on this object's renderer, fetched over the web. GetAppIds downloads a
 * comma-separated ID list and picks one at random, and LoadImage downloads that ID's image in
 * landscape or portrait form. Update then drives faidInOut each frame: the material's _Blend eases
 * to 0 while _Texture2 is swapped in, then eases back up to 1. After a full fade-in it picks the
 * next ID and waits RefreshTime before loading again. Failed or offline requests set an error flag
 * that Update retries after connectionRefresTime, and a click opens the market page of the last
 * loaded ID.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

	
public class PlanePoster : MonoBehaviour
{
	public bool isClickable = true;
	public bool isConnectedToInternet;
	public bool isRefres = true;
	
	public bool isLandscape;
	/// <summary>
	/// The last downloaded ID list, from which each next poster is chosen at random.
	/// </summary>
	string[] Ids;
	int currentIndex;

	Texture2D texture;
	/// <summary>
	/// Current _Blend value, eased toward 0 while fading out and toward 1 while fading in.
	/// </summary>
	float fadeValue;
	bool isFadingOut;
	bool isChangingTexture;
	bool isStartChanging = false;
	public float RefreshTime = 10;
	float nextCheckTime;
	public string UserId = string.Empty;
	/// <summary>
	/// Set on each new download so that _Texture2 is assigned once per fade, not on every frame.
	/// </summary>
	bool isTextureChanged = true;
	
	string currentAppID = string.Empty;
	string nextAppID = string.Empty;

	public float connectionRefresTime = 10;
	bool isLoadingIDError = false;
	bool isLoadingImageError = false;
	float NextIDTry;
	float nextImageTry;

	bool isDownloadingImage = false;
	void Start(){
		isDownloadingImage = true;
		StartCoroutine (GetAppIds());
		
		nextCheckTime = 0;
	}
	
	
	void Update ()
	{
		// While an ID or image error is pending, Update only waits for the retry time, and normal
		// fading and refreshing are paused.
		if (isLoadingIDError) {
			if (NextIDTry < Time.time && isDownloadingImage) {
				StartCoroutine (GetAppIds());
				// Cleared after StartCoroutine, which has already run the attempt up to its first
				// yield, so the flag stays false until that attempt ends and sets it again; this
				// keeps one retry in flight.
				isDownloadingImage = false;
			}
			return;
		}
		if (isLoadingImageError) {
			if (nextImageTry < Time.time && isDownloadingImage) {
				StartCoroutine (LoadImage ());
				isDownloadingImage = false;
			}
			return;
		}	
		if (isChangingTexture) {
			faidInOut();
				}
		// isStartChanging is set only after a complete fade-in, so a new image is requested
		// RefreshTime seconds after the previous one finished showing.
		if (nextCheckTime < Time.time && isStartChanging) {
			StartCoroutine (LoadImage());
			isStartChanging = false;
				}
			}
		
	public IEnumerator GetAppIds ()
	{
		//If Internet connection is not available!
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			isLoadingIDError = true;
			NextIDTry = Time.time + connectionRefresTime;
			// The one-frame yield lets Update clear the gate first, so setting it on the next line
			// re-arms the next retry instead of being undone.
			yield return null;
			isDownloadingImage = true;
		} else {
			isDownloadingImage = true;
		
			string url = string.Format ("http://appname.android.poster.example/android/ad/appposter/appposter.pl?user_id={0}&app_id=gaga",UserId);

			//Get the App Ids
			WWW www = new WWW (url);
			yield return www;
			
			if (www.error == null) {
				//Id download successful!!
				isDownloadingImage = false;
				
				string Arguments = www.text;
				string[] separators = new string[]{","};
				// Empty entries are dropped; for example, a reply of "a,,b," splits into
				// {"a","b"}.
				Ids = Arguments.Split (separators, StringSplitOptions.RemoveEmptyEntries);
				
				if (Ids.Length != 0) {
					// With int bounds, Random.Range excludes the upper bound, so any index from 0
					// to Length-1 can come up.
					nextAppID = Ids [UnityEngine.Random.Range (0, Ids.Length)];
				} else {
					nextAppID = string.Empty;
				}
				
				// An empty list clears the error and starts no load, so the poster stays as it is
				// and no further ID request is made.
				if (nextAppID != string.Empty) {
					StartCoroutine (LoadImage());
				}
				isLoadingIDError = false;
			} else {
				isLoadingIDError = true;
				NextIDTry = Time.time + connectionRefresTime;
				isDownloadingImage = true;
			}
		}

	}
	
	public IEnumerator LoadImage(){
		//If Internet connection is not available!
		CheckForInternetConnectio ();
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			isChangingTexture = false;
			isLoadingImageError = true;
			nextImageTry = Time.time + connectionRefresTime;
			isStartChanging = false;
			yield return null;
			isDownloadingImage = true;
		} else {
			isDownloadingImage = true;
		
			string url;
			// isLandscape selects the _landscape image for the same ID.
			if (isLandscape) {
				url = string.Format ("http://appname.android.poster.example/android/ad/appposter/{0}_landscape.jpg", nextAppID);
			} else {
				url = string.Format ("http://appname.android.poster.example/android/ad/appposter/{0}.jpg", nextAppID);
			}
			print(url);
			
			WWW www = new WWW (url);
			yield return www;
			if (www.error == null) {
				isDownloadingImage = false;
				//Id download successful!!
				texture = www.texture;

				// Starts the two-phase fade: first out toward 0 with the new texture assigned,
				// then back in to 1.
				isChangingTexture = true;
				isTextureChanged = true;
				isFadingOut = true;
				
				faidInOut ();
				
				// The click target changes only once a new image has arrived, so a failed load
				// keeps the poster that is still shown.
				currentAppID = nextAppID;
				isLoadingImageError = false;
				
			} else {
				// On failure the fade and refresh stop, and Update retries this same image, not a
				// new ID, after connectionRefresTime.
				isChangingTexture = false;
				isLoadingImageError = true;
				nextImageTry = Time.time + connectionRefresTime;
				isStartChanging = false;
				isDownloadingImage = true;
			}
		}
	}

	public void faidInOut ()
	{
		if (isFadingOut) {
			if (!GetComponent<Renderer>().enabled) {
				GetComponent<Renderer>().enabled = true;
			}
			if(fadeValue > 1){
				fadeValue = 1;
			}
			// Each frame this moves 5*deltaTime of the remaining gap; at 60 fps that is about 8%,
			// so a value of 1 drops to about 0.917.
			fadeValue = Mathf.Lerp (fadeValue, 0, 5 * Time.deltaTime);
			GetComponent<Renderer>().material.SetFloat ("_Blend", fadeValue);
			if (isTextureChanged) {
				GetComponent<Renderer>().material.SetTexture ("_Texture2", texture);
				isTextureChanged = false;
			}
			if (fadeValue <= 0) {
				isFadingOut = false;
			}
		} else {
			if (!GetComponent<Renderer>().enabled) {
				GetComponent<Renderer>().enabled = true;
			}
			fadeValue = Mathf.Lerp (fadeValue, 1, 5 * Time.deltaTime);
			GetComponent<Renderer>().material.SetFloat ("_Blend", fadeValue);
			
			// Rounding to five decimals lets the eased value, which only approaches 1, count as
			// complete; for example, 0.999996 rounds to 1.
			if (Math.Round (fadeValue, 5) >= 1) {
				isChangingTexture = false;
				nextCheckTime = Time.time + RefreshTime;
				// Ids is only filled by a successful GetAppIds, which always comes before an
				// image load reaches here.
				currentIndex = UnityEngine.Random.Range (0, Ids.Length);
				nextAppID = Ids [currentIndex];
				isStartChanging = true;
				// With fadeValue at 0, the next poster's fade-out phase ends on its first call,
				// which assigns the texture, and the fade-in then rises from 0.
				fadeValue = 0f;
			}
		}
	}
	
	void OnMouseUp ()
	{
		if (isClickable && GetComponent<Renderer>().enabled) {
			// currentAppID is empty until an image has loaded, so an earlier click opens the
			// market URL with no ID.
			Application.OpenURL ("market://details?id=" + currentAppID);
		}
	}

	public void CheckForInternetConnectio ()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			isConnectedToInternet = true;
		}
	}
}


[Serializable]
public class UrlInfo{
	public string ImageUrl;
	public string LinkUrl;
}

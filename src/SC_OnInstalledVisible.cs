/*
 * Loads the profile picture for one row of installed friends, where the row's GameObject name is
 * its index into the engine's FBInstalledFriends list. Each enable waits 0.35 seconds and then
 * downloads the picture, but only if the row is still enabled. After a successful download the
 * texture is stored in the list and reused on later enables.
 */
using UnityEngine;
using System.Collections;

public class SC_OnInstalledVisible : MonoBehaviour
{

	private SC_ForInALine_GameEngine sc_ForInALine_GameEngine;
	private bool didDownload;
	private bool isVisible;

	void Start(){
		if(sc_ForInALine_GameEngine == null)
		{
			sc_ForInALine_GameEngine = GameObject.Find("SC_ForInALine_GameEngine").GetComponent<SC_ForInALine_GameEngine>();
		}
	}

	void OnBecameInvisible(){
	}

	void OnBecameVisible(){
	}

	void OnDisable(){
		isVisible = false;
	}

	void OnEnable (){
		isVisible = true;
		int index = 0;
		if(!didDownload)
		{
			// The delay also gives Start time to find the engine, since OnEnable runs before Start
			// on first activation; if OnDisable comes first, startDownload does nothing.
			Invoke ("startDownload", 0.35f);
		}
		else
		{
			if(int.TryParse(gameObject.name, out index))
			{
				gameObject.transform.FindChild ("PlayerProfilePic").gameObject.GetComponent<Renderer>().material.mainTexture = sc_ForInALine_GameEngine.FBInstalledFriends [index].Picture;
			}
		}
	}

	void startDownload(){
		int index = 0;
		if (isVisible)
		{
			if(int.TryParse(gameObject.name, out index))
			{
				StartCoroutine(DownloadPicture(sc_ForInALine_GameEngine.FBInstalledFriends [index].PictureURL));
			}

		}
	}


	IEnumerator DownloadPicture(string _Url){
		Debug.Log ("IEnumerator DownloadPicture " + gameObject.name);
		WWW w = new WWW (_Url);
		yield return w;
		// A failed download is neither shown nor kept, so the row tries again when shown.
		if (w.error != null)
			yield break;

		gameObject.transform.FindChild ("PlayerProfilePic").gameObject.GetComponent<Renderer>().material.mainTexture = w.texture;
		sc_ForInALine_GameEngine.FBInstalledFriends[int.Parse(gameObject.name)].Picture = w.texture;
		didDownload = true;
	}
}

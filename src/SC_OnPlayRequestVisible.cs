/*
 * Downloads the picture for one play-request row, whose GameObject name indexes FBRequestsToPlay.
 * Each enable schedules the download 0.35 seconds later, and it runs only while the row is still
 * enabled. After a success, re-enabling does nothing, and the texture set on the material is left
 * in place.
 */
using UnityEngine;
using System.Collections;

public class SC_OnPlayRequestVisible : MonoBehaviour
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
		if(!didDownload)
		{
			// The delay lets Start find the engine, since OnEnable runs before Start on first
			// activation.
			Invoke ("startDownload", 0.35f);
		}
	}

	void startDownload(){
		int index = 0;
		if (isVisible)
		{
			if(int.TryParse(gameObject.name, out index))
			{
				StartCoroutine(DownloadPicture(sc_ForInALine_GameEngine.FBRequestsToPlay [index].PictureURL));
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
		
		gameObject.transform.FindChild ("PlayerReqProfilePic").gameObject.GetComponent<Renderer>().material.mainTexture = w.texture;
		sc_ForInALine_GameEngine.FBRequestsToPlay[int.Parse(gameObject.name)].Picture = w.texture;
		didDownload = true;
	}
}

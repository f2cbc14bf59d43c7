/*
 * Fetches the picture for one invitable-friend row, whose GameObject name is its index into
 * FBInvitableFriends. Enabling schedules a download 0.35 seconds later, and it proceeds only if
 * the row is still enabled by then. Once a download succeeds, the texture is kept in the list and
 * reapplied from there whenever the row is enabled again.
 */
using UnityEngine;
using System.Collections;

public class SC_OnInviteVisible : MonoBehaviour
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
			// Waiting lets Start locate the engine first, because OnEnable precedes Start on first
			// activation.
			Invoke ("startDownload", 0.35f);
		}
		else
		{
			if(int.TryParse(gameObject.name, out index))
			{
				gameObject.transform.FindChild ("InviteablePlayerProfilePic").gameObject.GetComponent<Renderer>().material.mainTexture = sc_ForInALine_GameEngine.FBInvitableFriends [index].Picture;
			}
		}
	}

	void startDownload(){
		int index = 0;
		if (isVisible)
		{
			if(int.TryParse(gameObject.name, out index))
			{
				StartCoroutine(DownloadPicture(sc_ForInALine_GameEngine.FBInvitableFriends [index].PictureURL));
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
		
		gameObject.transform.FindChild ("InviteablePlayerProfilePic").gameObject.GetComponent<Renderer>().material.mainTexture = w.texture;
		sc_ForInALine_GameEngine.FBInvitableFriends[int.Parse(gameObject.name)].Picture = w.texture;
		didDownload = true;
	}
}

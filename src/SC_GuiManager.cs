/*
 * Sets up the game's display by deciding whether the device counts as a phone or a tablet, then
 * loading or finding the matching root object and stretching its width to the screen's aspect
 * ratio. Start picks the path from OverridePrefabRef and shouldInstantiate.
 * setValueForeInstantiate must run before Resize, because it sets the Head and ratioTarget values
 * that Resize reads. Afterwards the objects tagged UnityObjects are gathered into a name-keyed
 * dictionary and the static OnFinishedInitGameObjects event is raised. A notification flag lives
 * in a static field and is persisted in PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;


public class SC_GuiManager : MonoBehaviour {

    #region Properties

    [HideInInspector]
	public string prefabRef = string.Empty;
    /// <summary>
    /// Rebuilt on each InitFourInALineObjects call and keyed by GameObject name.
    /// </summary>
    public Dictionary<string, GameObject> unityObjects;

    
    private static bool isInstantiate = false;
    
	private bool isTablet;
    private string AnimationInitialName = string.Empty;
    private string AnimationInitialNumber = string.Empty;
    
    private bool shouldCallOnLevelWasLoaded;
    /// <summary>
    /// Target width to height ratio, set by setValueForeInstantiate; Resize divides by it, so it
    /// must be set first.
    /// </summary>
    private float ratioTarget;
    private float MyRation;
    /// <summary>
    /// Last X scale applied by Resize, also exposed through getResizefactor.
    /// </summary>
    private float mult;
	/// <summary>
	/// Name of the root object: first the Resources path, then the instantiated copy's name once
	/// "(Clone)" is appended.
	/// </summary>
	private string Head = string.Empty;

	private bool isOk = true;

    public enum FBWinState
    {
        Default,
        Invite,
        Play,
        Recieved
    }

    public delegate void FinishedInitGameObjectsHandler ();

	/// <summary>
	/// Raised at the end of InitFourInALineObjects, after unityObjects is filled; being static, it
	/// fires for every instance.
	/// </summary>
	public static event FinishedInitGameObjectsHandler OnFinishedInitGameObjects;

    #region OverrideVariables
    public DefinedVars.PlatformGenerations OverridePrefabRef = DefinedVars.PlatformGenerations.Default;
    public bool isOverrideToFacebook;
    public bool shouldInstantiate;
    // Base cordinates
    private float current_x_position = 1;
    /// <summary>
    /// Base scale passed to Resize; both values stay 1 unless a tablet path reads the root object's
    /// own scale.
    /// </summary>
    private float current_y_position = 1;
    #endregion

    #region game Notifications
    /// <summary>
    /// Shared by all instances; loaded from PlayerPrefs in Awake and written by SetNotifications.
    /// </summary>
    public static bool notifications;
    #endregion

    public string deviceToken = string.Empty;

    #endregion

    #region Property

    public bool isTabletDevice {
        get { return isTablet; }
    }

    public float getResizefactor {
        get { return mult; }
        set { mult = value; }
    }

    public string getAnimationInitalName {
        get { return AnimationInitialName; }
    }

    public string getAnimationInitalNumber {
        get { return AnimationInitialNumber; }
    }

    public bool IsOk {
        get { return isOk; }
    }

    public float GetcurrentYPos {
        get {
            return this.current_y_position;
        }
    }

    #endregion

	#region MonoDevelop

    /// <summary>
    /// With no override, a phone or tablet platform sets isTablet from the screen size; otherwise it
    /// is left as it already stands.
    /// Head must be set by setValueForeInstantiate before the prefab is loaded.
    /// </summary>
    public void InstantiateGame() {
        if (OverridePrefabRef == DefinedVars.PlatformGenerations.Default) {
            if (
            (Application.platform == RuntimePlatform.Android) ||
                (Application.platform == RuntimePlatform.IPhonePlayer) ||
                (iPhoneSettings.generation == iPhoneGeneration.iPad1Gen) ||
                (iPhoneSettings.generation == iPhoneGeneration.iPad2Gen) ||
                (iPhoneSettings.generation == iPhoneGeneration.iPad3Gen) ||
                (iPhoneSettings.generation == iPhoneGeneration.iPad4Gen) ||
                (iPhoneSettings.generation == iPhoneGeneration.iPadMini1Gen) ||
                (iPhoneSettings.generation == iPhoneGeneration.iPadMini2Gen)) {
                isTablet = IsTablet();
                Debug.Log("isTablet : " + isTablet);
            }
        } else {

            if (OverridePrefabRef == DefinedVars.PlatformGenerations.Mobile) {
                isTablet = false;
            } else {
                isTablet = true;
            }

        }

        // Sets Head and ratioTarget from isTablet, so the load below picks the Mobile or Tablet
        // prefab.
        setValueForeInstantiate(isTablet);


        GameObject g = Instantiate(Resources.Load(Head)) as GameObject;
        // Unity names an instantiated copy after its source plus "(Clone)", so Head must match
        // that name for GameObject.Find to reach the copy.
        Head += "(Clone)";
        if (isTablet) {
            current_x_position = GameObject.Find(Head).transform.localScale.x;
            current_y_position = GameObject.Find(Head).transform.localScale.y;
        }
        Resize(Head, current_x_position, current_y_position);


    }

    void OnEnable() {
    }

    void OnDisable() {
    }

    void Awake() {

        GetNotifications();
        Debug.Log("OverridePrefabRef: " + OverridePrefabRef + " shouldInstantiate" + shouldInstantiate);
    }

    void Start() {

        // With neither an override nor instantiation nothing is built and isOk turns false;
        // InitFourInALineObjects still runs below after every branch.
        if (OverridePrefabRef == DefinedVars.PlatformGenerations.Default && shouldInstantiate == false) {
            Debug.Log("Error");
            isOk = false;
        } else if (shouldInstantiate) {
            InstantiateGame();
        } else if (OverridePrefabRef != DefinedVars.PlatformGenerations.Default) {
            if (OverridePrefabRef == DefinedVars.PlatformGenerations.Mobile) {
                isTablet = false;
            } else {
                isTablet = true;
                current_x_position = GameObject.Find(OverridePrefabRef.ToString()).transform.localScale.x;
                current_y_position = GameObject.Find(OverridePrefabRef.ToString()).transform.localScale.y;
            }


            Debug.Log("IsTablet" + isTablet);

            setValueForeInstantiate(isTablet);

            // Scales the object named by Head, the one found above on a tablet.
            Resize(Head, current_x_position, current_y_position);

        }

        InitFourInALineObjects();
    }




    // Update is called once per frame
    void Update() {
    }

    public void Resize(string prefabName, float current_x, float current_y) {
        // The casts avoid integer division. Example: with ratioTarget 0.75 and current_x 1, a 1536
        // by 2048 screen gives 0.75 / 0.75 = 1, while a 1080 by 1920 screen gives 0.5625 / 0.75 =
        // 0.75.
        MyRation = (float)Screen.width / (float)Screen.height;
        getResizefactor = MyRation / ratioTarget * current_x;
        // Only X follows the aspect ratio; Y keeps current_y and Z is fixed at 1.
        GameObject.Find(Head).transform.localScale = new Vector3(getResizefactor, current_y, 1F);
        Debug.Log("ratioTarget" + ratioTarget +
                "ratioMy : " + MyRation
            + "getResizefactor : " + getResizefactor + " current_x " + current_x
        );

        Debug.Log(prefabRef + "/" + prefabRef + "Game");
    }

    public void InitFourInALineObjects() {
        // Tagged objects need distinct names, because Dictionary.Add throws on a duplicate key.
        GameObject[] unityObjects_temp = GameObject.FindGameObjectsWithTag("UnityObjects");
        unityObjects = new Dictionary<string, GameObject>();
        foreach (var tempUnityObject in unityObjects_temp) {
            // Hidden renderers are switched back on; objects without a Renderer are still
            // collected.
            if (tempUnityObject.GetComponent<Renderer>() != null &&
                tempUnityObject.GetComponent<Renderer>().enabled == false) {
                tempUnityObject.GetComponent<Renderer>().enabled = true;
            }

            unityObjects.Add(tempUnityObject.name, tempUnityObject);
        }

        if (OnFinishedInitGameObjects != null) {
            OnFinishedInitGameObjects.Invoke();
        }
    }


    #region game Notifications

    public void GetNotifications() {
        // The value is stored as bool.ToString text, and a missing key reads as an empty string,
        // which gives false.
        if (PlayerPrefs.GetString("Notifications") == "True") {
            notifications = true;
        } else {
            notifications = false;
        }
    }

    public void SetNotifications(bool _IsActive) {
        Debug.Log(_IsActive);
        notifications = _IsActive;
        PlayerPrefs.SetString("Notifications", _IsActive.ToString());
    }
    #endregion
    #endregion

	#region Functions

	#region IsTablet

	//	Check wheter if the device is a tablet or not.
	public bool IsTablet() {

        // Screen.dpi can be 0 when the platform does not report it, and the division then gives no
        // usable size, so such a device is not taken for a tablet.
        float screenWidth = Screen.width / Screen.dpi;

        // Sizes are in inches. Example: a 1536 by 2048 screen at 264 dpi measures about 5.82 by
        // 7.76 inches, a diagonal near 9.7, so it counts as a tablet.
        float screenHeight = Screen.height / Screen.dpi;

        // Pythagorean theorem.
        double size = Mathf.Sqrt(Mathf.Pow(screenWidth, 2) + Mathf.Pow(screenHeight, 2));
        Debug.Log("Screen.width" + Screen.width);
        Debug.Log("Screen.height" + Screen.height);
        Debug.Log("Screen.dpi" + Screen.dpi);
        Debug.Log("Screen.dpi" + Screen.dpi);
        Debug.Log("screenWidth" + screenWidth);
        Debug.Log("screenHeight" + screenHeight);
        Debug.Log("size" + size);
        // If the diagonal size of the screen is 6" or more, the device is a tablet
        if (size >= 6.0 && Screen.dpi > 0) {
            return true;
        } else {
            return false;
        }

    }
    #endregion

    /// <summary>
    /// Both branches set the same animation; the target width to height ratio and Head differ.
    /// </summary>
    void setValueForeInstantiate(bool isTablet) {
        Debug.Log("OverridePrefabRef" + OverridePrefabRef + "Is tablet" + isTablet);
        if (isTablet == false) {
            Debug.Log("NotTablet");
            ratioTarget = 0.5633803f;
            AnimationInitialNumber = "5";
            AnimationInitialName = "Anim_CoinToss";
            // Head takes the enum's name, which serves both as the Resources path and as the scene
            // object name.
            Head = DefinedVars.PlatformGenerations.Mobile.ToString();

        } else {
            ratioTarget = 0.75f;
            AnimationInitialNumber = "5";
            AnimationInitialName = "Anim_CoinToss";
            Head = DefinedVars.PlatformGenerations.Tablet.ToString();
        }


    }



    #endregion

}

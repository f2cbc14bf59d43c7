using UnityEngine;

/// <summary>
/// <para>Define webview dialog mode, or fast app switch? for more info see https://developers.facebook.com/blog/post/2013/03/20/introducing-fast-application-switch-by-facebook/
/// </para>
/// </summary>
namespace NativeDialogModes
{
	/// <summary>
	/// The values 0 and 1 may be passed across to native code, so their numbers should not change.
	/// </summary>
	public enum eModes
	{
		WEBVIEW_DIALOG_MODE = 0,
		FAST_APP_SWITCH_SHARE_DIALOG = 1
	}
}

using UnityEngine;
using MIRORIA;
using MIRORIA.Net;

/// <summary>
/// Invite screen shell: the close button and a single ListItem_Invite row holding the rewards,
/// the invite code and the invite buttons. The row's Twitter and Facebook buttons come back here
/// through DidTap.
/// </summary>
public class Screen_Invite : MCView
{
	public GameObject ListItem_Invite;
	public UIList UIListRoot;
	public GameObject Dialog_SNS;

	public static Screen_Invite SharedInstance;

	override protected void OnDestroy()
	{
		base.OnDestroy();
	}

	void Awake()
	{
		if (SharedInstance != null) {
			Destroy(SharedInstance);
		}
		SharedInstance = this;
	}

	public void Init()
	{
		InitInternalButton();

		var item = UIListRoot.CreateItem(ListItem_Invite).GetComponent<ListItem_Invite>();
		item.Init();
		UIListRoot.Reposition(true, true);

		Buttons["CloseButton"].target = gameObject;
		Buttons["CloseButton"].functionName = "DidTapCloseButton";

		AnimationFade.SharedInstance.In();
	}

	/// <summary>
	/// A logged-out service only starts its login; once logged in, the invite message is edited in
	/// the post dialog and sent, and the screen is rebuilt from fresh player data.
	/// </summary>
	public void DidTap(SNSBase sns)
	{
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			return;
		}

		if (!sns.IsLogin) {
			sns.Login();
			return;
		}

		var dialog = MCUIManager.CreateChild(gameObject, Dialog_SNS);
		dialog.GetComponent<Dialog_SNS>().Init(sns, sns.DefaultInviteMessage, (msg) => {
			var req = sns.TweetRequest(msg);
			req.Connect((res) => {
				if (res.IsError) {
					return;
				}
				Scene_Invite.SceneRequest((bSuccess) => {
					if (!bSuccess) {
						return;
					}
					Scene_Invite.SharedInstance.ScreenSNS();
				});
			});
		});
	}

	void DidTapCloseButton()
	{
		SceneManager.SharedInstance.GoToScene("Scene_Option", null, false);
	}
}
